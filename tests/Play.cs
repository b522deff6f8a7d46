using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the scene that the example host plays, from empty PlayerPrefs, with the stand-ins at
/// their defaults and the log captured. The login's HTTP GET goes to a closed port on this machine.
/// </summary>
public abstract class Play : IDisposable
{
    protected Game game;
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Console.SetOut(log);
        PlayerPrefs.Open(null);
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        FB.cancel = false;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ClosedPort());
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Engine.errors);
    }

    /// <summary>A new game; with tutorialDone, restarted once the tutorial flag is saved.</summary>
    protected void Start(bool tutorialDone = true)
    {
        game = Game.Load();
        if (tutorialDone)
        {
            PlayerPrefsX.SetBool("tutorial", true);
            game = Game.Load();
        }
        game.Wait(0.5f);
    }

    protected void Click(string path)
    {
        Assert.Equal("", game.Click(path));
    }

    protected string Text(string path)
    {
        return game.Find(path).GetComponent<Text>().text;
    }

    protected bool Active(string path)
    {
        return game.Find(path).gameObject.activeInHierarchy;
    }

    protected GlobalVariable Global { get { return GlobalVariable.instance; } }

    protected static string Row(int panel, int row)
    {
        return "Canvas/PanelMenuDetail/" + panel + "/Scroll View/Viewport/Content/" + row + "/";
    }

    /// <summary>Opens the genre picker and picks a genre, which starts the countdown.</summary>
    protected void Concert(int genre = 1)
    {
        Click("Canvas/PanelConcert/ButtonConcert");
        Click("Canvas/PanelGenre/ContentGenre/" + genre);
    }

    /// <summary>The seconds that a "-m:ss" label shows.</summary>
    protected static int Seconds(string label)
    {
        string[] parts = label.TrimStart('-').Split(':');
        return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
    }

    protected static int ClosedPort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
