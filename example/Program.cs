// The example host: plays the game from commands typed on standard input, one a line (see README).
// The first argument names the PlayerPrefs file (default: playerprefs.txt in the current folder).
using System;
using UnityEngine;

PlayerPrefs.Open(args.Length > 0 ? args[0] : "playerprefs.txt");
Application.bundleIdentifier = "com.example.singer";
Game game = Game.Load();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    string output = game.Do(line);
    if (output != "") Console.WriteLine(output);
}
