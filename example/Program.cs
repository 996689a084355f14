/*
 * Each name=value argument is written by reflection into the static field of Global with that
 * name, and then the scene is built. Commands are read one line at a time from standard input.
 * Each command goes to an InGameScene helper, a manager method or an engine key press. After every
 * command the loop checks Engine.LoadedScene: LobbyScene ends the program, InGameScene rebuilds
 * the scene, and anything else prints the current state.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts InGameScene with the lobby's choices given as name=value arguments (Global's fields),
/// then runs it on commands read a line at a time from standard input.
/// </summary>
public static class Program
{
    const string Help = "commands: frames N | press gas|fire | release gas|fire | trigger TAG | collide TAG | tag | pause | unpause | back | replay | main";

    public static void Main(string[] args)
    {
        foreach (var arg in args)
        {
            // The split stops after the first '=', so "a=b=c" sets a to "b=c". An argument without
            // '=' is reported as unknown.
            var setting = arg.Split('=', 2);
            var field = typeof(Global).GetField(setting[0]);
            if (field == null || setting.Length < 2)
            {
                Console.WriteLine("unknown setting: " + arg);
                continue;
            }
            // The invariant culture makes "game_speed=1.5" parse as 1.5 on every locale. A value
            // that does not convert throws and ends the program.
            field.SetValue(null, Convert.ChangeType(setting[1], field.FieldType, CultureInfo.InvariantCulture));
        }

        var manager = Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, and a blank line is skipped without echoing
            // anything.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + string.Join(" ", words));
            // "press gas" picks GB and "press fire" picks GB2. Any other second word gives null,
            // so the press or release falls through to the unknown-command branch.
            var button = words.Length > 1 && words[1] == "gas" ? manager.GB : words.Length > 1 && words[1] == "fire" ? manager.GB2 : null;
            switch (words[0])
            {
                // "frames" with a missing or non-numeric count also falls through to the
                // unknown-command branch.
                case "frames" when words.Length > 1 && int.TryParse(words[1], out var count):
                    InGameScene.Frames(count);
                    break;
                case "press" when button != null:
                    InGameScene.Press(button);
                    break;
                case "release" when button != null:
                    InGameScene.Release(button);
                    break;
                // This case has to stay above the plain trigger and collide cases, because the
                // switch takes the first case that matches. While timeScale is 0 no contact is
                // sent.
                case "trigger" or "collide" when Time.timeScale == 0f:
                    Console.WriteLine("time is stopped: no contact reaches the player");
                    break;
                case "trigger" when words.Length > 1:
                    InGameScene.Trigger(manager, words[1]);
                    break;
                case "collide" when words.Length > 1:
                    InGameScene.Collide(manager, words[1]);
                    break;
                // When the button is disabled this case matches first and CharChange is not
                // called.
                case "tag" when !manager.TagBtn.GetComponent<Button>().interactable:
                    Console.WriteLine("the tag button is disabled");
                    break;
                case "tag":
                    manager.CharChange(2);
                    break;
                case "pause":
                    manager.Pause();
                    break;
                case "unpause":
                    manager.UnPause();
                    break;
                case "back":
                    // The key counts as down only during the next frame, so one frame is run
                    // straight away for Update to see it.
                    Engine.PressKey(KeyCode.Escape);
                    Engine.Frame();
                    break;
                case "replay":
                    manager.Replay();
                    break;
                case "main":
                    manager.MainGo();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line.Trim() + " (" + Help + ")");
                    break;
            }

            // LoadLevel has already cleared the engine's objects and pending Invokes. Resetting
            // LoadedScene to null lets the next replay be noticed again.
            if (Engine.LoadedScene == "LobbyScene")
            {
                return;
            }
            if (Engine.LoadedScene == "InGameScene")
            {
                Engine.LoadedScene = null;
                manager = Start();
            }
            else
            {
                Show(manager);
            }
        }
    }

    static IngameManager Start()
    {
        var manager = InGameScene.Load();
        // FindChild only searches direct children, which is why StageTxt and HellTxt sit right
        // under Sub_GUI.
        var label = manager.Sub_GUI.transform.FindChild("StageTxt").GetComponent<Text>().text;
        var hell = manager.Sub_GUI.transform.FindChild("HellTxt").gameObject.active ? ", HellTxt shown" : "";
        // A manager with no music clip prints "none".
        Console.WriteLine($"InGameScene: stage {label}{hell}, music {manager.Bgm.clip?.name ?? "none"}, tag items {Global.u_item01}, coin items {Global.u_item02}");
        Show(manager);
        return manager;
    }

    static void Show(IngameManager manager)
    {
        // The active panels are listed in this fixed order, and "-" is printed when none of them
        // is up.
        var up = new[] { manager.Pause_GUI, manager.FinishGUI, manager.Final_GUI, manager.FeverGUI }.Where(o => o.active).Select(o => o.name);
        Console.WriteLine($"score {manager.Text_score.text} | gold {manager.Text_Gold.text} | {manager.Text_Meter.text}"
            + $" | bar1 {Bar(manager.healthBarSlider1)} | bar2 {Bar(manager.healthBarSlider2)} | tag items {manager.item3_count.text}"
            + $" | up: {string.Join(", ", up.DefaultIfEmpty("-"))}");
        if (manager.FinishGUI.active)
        {
            // The banner reads "clear" when the clear child is active and "gameover" otherwise.
            Console.WriteLine("banner: " + (manager.FinishGUI.transform.FindChild("clear").gameObject.active ? "clear" : "gameover"));
        }
        if (manager.Final_GUI.active)
        {
            var canvas = manager.Final_GUI.transform.FindChild("Canvas");
            var newRecord = canvas.FindChild("newrecord").gameObject.active ? " | new record" : "";
            Console.WriteLine($"result: {canvas.FindChild("stageTxt").GetComponent<Text>().text} | score {canvas.FindChild("score").GetComponent<Text>().text}"
                + $" | coins {canvas.FindChild("CoinTxt").GetComponent<Text>().text} | grade {canvas.FindChild("grade").GetComponent<Image>().sprite?.name}{newRecord}");
        }
    }

    /// <summary>
    /// A value of 2.5 on a bar of 10 prints "2.5/10". Only the value is formatted with the
    /// invariant culture; the maximum uses the current one.
    /// </summary>
    static string Bar(Slider bar) => bar.value.ToString("0.0", CultureInfo.InvariantCulture) + "/" + bar.maxValue;
}
