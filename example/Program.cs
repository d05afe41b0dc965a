// The start: loads the scene "main", runs frames of 1/50 s through the stand-in engine, turns each typed
// command into what the player's hands do, and prints what the player would see.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Runs the game from a text console: the constructor loads and starts the scene, Do turns one
/// command into input and frames, and Show describes the scene after it.
/// </summary>
public class Game
{
    /// <summary>
    /// Each frame advances game time by 0.02 s, so "run 50" plays one second.
    /// </summary>
    public const float FrameTime = 0.02f;
    public const string Commands = "commands: run N | axis V | drag DX | esc | click Script.Method | toggle Script I | scroll P";

    public Game(string prefsFile = null)
    {
        PlayerPrefs.Open(prefsFile);
        Engine.AddScene("main", MainScene.Build);
        Engine.Start("main");
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Looks a script up by class name in MainScene.Scripts; a class Build never added throws
    /// KeyNotFoundException.
    /// </summary>
    public static T Get<T>() where T : MonoBehaviour => (T)MainScene.Scripts[typeof(T).Name];

    public string Do(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm; a blank line would leave no
        // word[0], which is why Main answers it before calling Do.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        MonoBehaviour script;
        int sounds = 0, sparks = 0;
        switch (word[0])
        {
            case "run":
                AudioSource sound = Get<bollMove>().bollAudio;
                ParticleSystem blue = Blue;
                for (int i = int.Parse(word[1]); i > 0; i--)
                {
                    // Counts starts, not frames: a play counts when it was not playing before the
                    // frame and is after it; isPlaying stays true 0.3 s (15 frames) after Play, so
                    // a new play within that time adds nothing.
                    bool heard = sound.isPlaying, seen = blue.isPlaying;
                    Engine.Frame(FrameTime);
                    sounds += !heard && sound.isPlaying ? 1 : 0;
                    sparks += !seen && blue.isPlaying ? 1 : 0;
                }
                break;
            case "axis":
                // The value stays until the next axis command; like run, this command runs no
                // extra frame.
                Input.axes["Horizontal"] = float.Parse(word[1]);
                break;
            case "drag":
                // One touch moving DX in x; it is cleared after the next frame below, so a drag
                // lasts one frame.
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(float.Parse(word[1]), 0) } };
                break;
            case "esc":
                Input.Press(KeyCode.Escape);
                break;
            case "click":
                // Script is a class name from MainScene.Scripts and Method a public method with no
                // parameters; an exception thrown inside it reaches Main wrapped, and Main prints
                // the inner one.
                string[] call = word[1].Split('.');
                script = MainScene.Scripts[call[0]];
                script.GetType().GetMethod(call[1]).Invoke(script, null);
                break;
            case "toggle":
                script = MainScene.Scripts[word[1]];
                // Read by reflection, so any script with a public bollImage field of GameObjects
                // can be named, such as bollMatrielChange or bollMatrielChange2.
                var images = (GameObject[])script.GetType().GetField("bollImage").GetValue(script);
                Toggle toggle = images[int.Parse(word[2])].GetComponent<Toggle>();
                // A disabled toggle is left alone, as a player could not press it.
                if (toggle.enabled)
                {
                    // isOn is set before BollChoose runs, so the script sees the chosen toggle as
                    // on.
                    toggle.isOn = true;
                    script.GetType().GetMethod("BollChoose").Invoke(script, null);
                }
                break;
            case "scroll":
                GameObject pages = Get<ScrollList>().gameObject;
                // Begin-drag handlers run, then the position is set, then end-drag handlers, in
                // the order a swipe would call them.
                pages.GetComponents<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(new PointerEventData()));
                pages.GetComponent<ScrollRect>().horizontalNormalizedPosition = float.Parse(word[1]);
                pages.GetComponents<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(new PointerEventData()));
                break;
            default:
                return Commands;
        }
        // The hands act within one frame, as the engine's input and UI events do.
        if (word[0] != "run" && word[0] != "axis")
        {
            Engine.Frame(FrameTime);
            Input.touches = new Touch[0];
        }
        return (sounds + sparks > 0 ? $"bounce sound x{sounds}, Blue particles x{sparks}\n" : "") + Show();
    }

    /// <summary>
    /// GameObject.Find only finds objects active in the hierarchy, so this needs Blue and gaizi to
    /// be shown.
    /// </summary>
    static ParticleSystem Blue => GameObject.Find("Blue").GetComponent<ParticleSystem>();

    // What a player sees: the panels and texts that show, the moving menu parts, the skins, the tower.
    public string Show()
    {
        var ui = Get<GamePasue>().GetComponentsInChildren<RectTransform>().Select(t => t.gameObject).Where(g => g.activeInHierarchy).ToList();
        // A panel is an object with no Text, Image, Toggle or script; since every script is a
        // MonoBehaviour, the canvas, which carries GamePasue, is not listed.
        string panels = string.Join(" ", ui.Where(g => !g.GetComponents<Behaviour>().Any(b => b is Text || b is Image || b is Toggle || b is MonoBehaviour)).Select(g => g.name));
        string texts = string.Join(" | ", ui.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "").Select(t => t.name + " " + t.text));
        string shown = $"ui: {panels}\ntext: {texts}\n";
        if (Get<ScrollList>().gameObject.activeInHierarchy)
        {
            string page = string.Concat(Get<ScrollList>().toggles.Select(t => t.isOn ? "X" : "o"));
            shown += $"menu: pages {Get<ScrollList>().GetComponent<ScrollRect>().horizontalNormalizedPosition:0.00} [{page}] | title {Get<TextEffect>().text.sizeDelta.x:0} wide | gift {Get<libaoEffect>().libao.localEulerAngles.z:0}°\n";
        }
        foreach (var (name, images) in new[] { ("bollMatrielChange", Get<bollMatrielChange>().bollImage), ("bollMatrielChange2", Get<bollMatrielChange2>().bollImage) })
        {
            if (images[0].activeInHierarchy)
            {
                // X for the toggle that is on, o for one that can be picked, - for a disabled one.
                shown += name + " skins: " + string.Concat(images.Select(i => i.GetComponent<Toggle>()).Select(t => t.isOn ? "X" : t.enabled ? "o" : "-")) + "\n";
            }
        }
        wuxian level = Get<wuxian>();
        if (level.levelUI.activeInHierarchy)
        {
            shown += $"level: slider {level.levelslider.value:0.00} | banner at x {level.levelstext.anchoredPosition3D.x:0} | sky {level.skybox.GetTexture("_MainTex")?.name} {level.skybox.GetColor("_EmisColor")} | band {level.banmaterial.GetColor("_InnerColor")}\n";
        }
        bollMove move = Get<bollMove>();
        string popups = string.Join(" ", move.gaizi.GetComponentsInChildren<TextMesh>().Select(t => t.text));
        GameObject skin = move.boll.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.tag == "boll");
        // Destroyed layers compare equal to null, so the count covers only live ones.
        return shown + $"ball y {move.boll.transform.position.y:0.00} | turn {move.laycreat.zhuzi.transform.localEulerAngles.y:0}° | layers {move.laycreat.layfatherList.Count(l => l != null)} | below {Below(move)}"
            + (popups != "" ? $" | popups {popups}" : "") + $"\nskin {skin?.name} | effect {Blue.main.startColor} | camera y {move.camera.position.y:0.00}";
    }

    // The next layer down, a mark for each 22° turn (one physics step at speed 10 with axis 1), the first
    // under the ball now: '.' a gap it falls through, '#' a tile, 'R' red, 'Y' yellow, 'G' green.
    public static string Below(bollMove move)
    {
        Vector3 ball = move.boll.transform.position;
        // The highest live layer whose centre is more than 0.25 below the ball and that still has
        // an enabled collider: with the ball at y 1.0, a layer at 0.8 is passed over and one at
        // 0.5 taken.
        GameObject lay = move.laycreat.layfatherList.Where(l => l != null && l.transform.position.y < ball.y - 0.25f
            && l.GetComponentsInChildren<Collider>().Any(c => c.enabled)).OrderByDescending(l => l.transform.position.y).FirstOrDefault();
        if (lay == null)
        {
            return "nothing";
        }
        // 16 marks of 22° span 352°, just short of a full turn.
        var marks = new char[16];
        for (int m = 0; m < 16; m++)
        {
            marks[m] = '.';
            // Only a tile within 30° of the mark's direction can fill it; of several, the nearest
            // wins.
            float nearest = 30;
            foreach (Transform tile in lay.transform)
            {
                // The difference of angles is folded into 0 to 180 degrees: a tile at -170° with
                // the ball at 170° and m = 0 gives (-340 % 360 + 540) % 360 - 180 = 20.
                float d = Math.Abs(((Angle(tile.position) - m * 22 - Angle(ball)) % 360 + 540) % 360 - 180);
                if (tile.tag != "cube2" && d < nearest && tile.GetComponent<Collider>().enabled)
                {
                    nearest = d;
                    string art = tile.GetComponent<MeshRenderer>().material.name;
                    // StartsWith, not equality, because reading a renderer's material gives a copy
                    // named like "red (Instance)".
                    marks[m] = art.StartsWith("red") ? 'R' : art.StartsWith("yellow") ? 'Y' : art.StartsWith("green") ? 'G' : '#';
                }
            }
        }
        return new string(marks);
    }

    static float Angle(Vector3 p) => MathF.Atan2(p.z, p.x) / Mathf.Deg2Rad;

    static void Main()
    {
        var game = new Game("prefs.txt");
        Console.WriteLine(Commands);
        Console.WriteLine(game.Show());
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(line.Trim() == "" ? Commands : game.Do(line));
            }
            catch (Exception e)
            {
                // Invoked methods throw a wrapping exception, so the inner one's message is
                // printed when there is one.
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
        }
        Console.WriteLine(Application.isPlaying ? "end of input" : "the game quits");
    }
}
