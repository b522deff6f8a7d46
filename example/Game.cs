// The host's part: loads the scene, steps frames at 60 a second and delivers the player's commands
// (click, hold, release, escape, wait, show). The example and the tests play through it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
    public const float frame = 1f / 60;

    public Transform root;

    public static Game Load()
    {
        Game game = new Game();
        Engine.Load(() => game.root = Scene.Build());
        return game;
    }

    /// <summary>Runs one command line and returns what it prints (empty for none).</summary>
    public string Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "": return "";
            case "click": return Click(argument);
            case "hold": return Pointer(true);
            case "release": return Pointer(false);
            case "escape": Escape(); return "";
            case "show": return Show();
            case "wait":
                float seconds;
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait takes seconds, such as: wait 2.5";
                Wait(seconds);
                return "";
            default: return "unknown command: " + words[0] + " (click PATH, hold, release, escape, wait SECONDS, show)";
        }
    }

    public Transform Find(string path)
    {
        Transform found = root;
        foreach (string name in path.Split('/'))
        {
            if (found == null) break;
            found = found.FindChild(name);
        }
        return found;
    }

    /// <summary>Presses a Button, as a tap would: only when it is active and interactable, not covered by
    /// an active TextLocked in its row, and not off screen (x at or beyond the coffee offer's -400 and 400).</summary>
    public string Click(string path)
    {
        Transform target = Find(path);
        Button button = target == null ? null : target.GetComponent<Button>();
        if (button == null) return "no button at " + path;
        Transform locked = target.parent.FindChild("TextLocked");
        if (!target.gameObject.activeInHierarchy || !button.interactable || (locked != null && locked.gameObject.activeSelf)
            || System.Math.Abs(target.position.x) >= 400) return path + " can't be pressed";
        button.onClick.Invoke();
        return "";
    }

    /// <summary>Press or lift on Canvas/PanelTap, which the scene wires to GameplayManager.</summary>
    public string Pointer(bool down)
    {
        if (!Find("Canvas/PanelTap").gameObject.activeInHierarchy) return "Canvas/PanelTap can't be pressed";
        GameplayManager gameplay = Find("GameManager").GetComponent<GameplayManager>();
        if (down) gameplay.PointerDownListener();
        else gameplay.PointerUpListener();
        return "";
    }

    /// <summary>Holds Escape for one frame.</summary>
    public void Escape()
    {
        Input.held.Add(KeyCode.Escape);
        Engine.Step(frame);
        Input.held.Remove(KeyCode.Escape);
    }

    public void Wait(float seconds)
    {
        for (int i = 0, frames = (int)System.Math.Round(seconds / frame); i < frames && !Engine.quit; i++)
        {
            Engine.Step(frame);
        }
    }

    /// <summary>Every active Text under Canvas as PATH: text, then where the tutorial pointer stands.</summary>
    public string Show()
    {
        List<string> lines = new List<string>();
        Texts(Find("Canvas"), "Canvas", lines);
        Transform pointer = Find("GameManager").GetComponent<TutorialManager>().GetPointer();
        if (pointer != null && pointer.gameObject.activeInHierarchy) lines.Add("pointer: " + Path(pointer.parent));
        return string.Join("\n", lines);
    }

    public string Path(Transform transform)
    {
        return transform.parent == root ? transform.name : Path(transform.parent) + "/" + transform.name;
    }

    static void Texts(Transform transform, string path, List<string> lines)
    {
        if (!transform.gameObject.activeSelf) return;
        Text text = transform.GetComponent<Text>();
        if (text != null) lines.Add(path + ": " + text.text.Replace("\n", " | "));
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            Texts(child, path + "/" + child.name, lines);
        }
    }
}
