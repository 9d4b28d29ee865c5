// The typed commands of the start: a player's input, and `show` for what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Commands {
    const string Help = @"commands:
  help                          this list
  wait <seconds>                run frames for that much game time
  click <object name>           click that active button (and run 0.1 s)
  select <object name>          select it in the EventSystem
  key <key name> [seconds]      press a key for one frame, or hold it
  type <object name> <text>     set an input field's text
  set <object name> <value>     set a slider's value or a dropdown's index
  joystick connect|disconnect   plug a virtual controller in or out
  room <name> <map> <mode> <minutes> <players>/<max>   open another player's room, e.g. room Friends Suburbs Pacifist 5 2/4
  show                          the scene, the game state, every visible text and the
                                sprite of every visible image (name: [sprite])
  quit                          end the program";

    readonly TextWriter output;

    public Commands(TextWriter output) { this.output = output; }

    /// <summary>Runs one command line; what it prints goes to the output.</summary>
    public void Execute(string line) {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0]) {
            case "help": output.WriteLine(Help); return;
            case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
            case "show": show(); return;
            case "quit": Engine.QuitRequested = true; return;
            case "click": act(rest, go => Widgets.Click(go), "nothing to click"); return;
            case "select":
                act(rest, Widgets.Select, "");
                return;
            case "type": {
                int space = rest.IndexOf(' ');
                string name = space < 0 ? rest : rest.Substring(0, space), text = space < 0 ? "" : rest.Substring(space + 1).Trim();
                act(name, go => Widgets.Set(go, text.Trim('"')), "no input field");
                return;
            }
            case "set": {
                var (name, value) = split(rest);
                act(name, go => Widgets.Set(go, value), "no slider or dropdown");
                return;
            }
            case "key": {
                var (name, seconds) = split(rest);
                Keyboard.Press(Keyboard.Parse(name), seconds == "" ? 0 : float.Parse(seconds, CultureInfo.InvariantCulture));
                Engine.Frame();
                return;
            }
            case "joystick":
                if (rest == "connect") Joystick.Connect(); else Joystick.Disconnect();
                Engine.Frame();
                return;
            case "room": Lobby.OpenRoom(rest, output); return;
            default: output.WriteLine("unknown command: " + parts[0] + " (try help)"); return;
        }
    }

    static (string, string) split(string s) {
        int space = s.LastIndexOf(' ');
        return space < 0 ? (s, "") : (s.Substring(0, space).Trim(), s.Substring(space + 1).Trim());
    }

    void act(string name, Func<GameObject, bool> action, string failure) {
        var go = Widgets.Find(name);
        if (go == null) { output.WriteLine("no object named " + name); return; }
        if (!action(go) && failure != "") output.WriteLine(failure + ": " + name);
        Engine.Run(0.1f); // a click takes a moment: what it opens has begun to show
    }

    void show() {
        output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        if (GameStateHandler.script != null) output.WriteLine("state: " + GameStateHandler.script.currentState);
        var multiplayer = UnityEngine.Object.FindObjectOfType<MultiplayerController>();
        if (multiplayer != null && multiplayer.state != null) output.WriteLine("state: " + multiplayer.state.current);
        foreach (var (name, text) in Widgets.VisibleTexts()) output.WriteLine(name + ": " + text.Replace("\n", " "));
    }
}
