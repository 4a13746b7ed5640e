// The host: plays the Unity player's part. It builds the scenes in code (scene_*.cs), runs
// frames and turns input commands into what Unity would hand the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class host
{
    // Starts the game: the main scene is built, woken and run for its first frame.
    public static void start()
    {
        // Tweens are killed and Engine.reset runs before any scene is registered or built, so
        // calling start a second time does not carry tweens over from the first run.
        DOTween.KillAll();
        Engine.reset();
        // The builder table is cleared and then refilled on each start. Its keys are the scene
        // names that SceneManager.build looks up: "main", plus "PLAY1" to "PLAY6".
        SceneManager.builders.Clear();
        SceneManager.builders["main"] = scene_main.build;
        for (int i = 1; i <= 6; i++)
        {
            // In a C# for loop every iteration shares one variable i. The copy n gives each lambda
            // its own number; without it, every PLAY scene would be built with 7, the value i has
            // once the loop ends.
            int n = i;
            SceneManager.builders["PLAY" + n] = () => scene_play.build(n);
        }
        // The main scene is built and then given one frame, so the game is running before the
        // first command is read.
        SceneManager.build("main");
        Engine.tick();
    }

    static CultureInfo inv => CultureInfo.InvariantCulture;
    /// <summary>
    /// Numbers are parsed with the invariant culture, so "0.5" always means a half. "0,5" throws a
    /// FormatException, which command reports as bad input.
    /// </summary>
    static float num(string s) => float.Parse(s, inv);

    // One input command; what it shows is printed. Bad input prints a line and is ignored.
    public static void command(string line)
    {
        // The line is split into at most two pieces. "click Canvas/LOGIN/DO/but_login" gives the
        // verb "click" and the path as one string. Blank lines and lines starting with # are
        // skipped.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || parts[0].StartsWith("#")) return;
        string verb = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        // Commands that take a whole path use rest. The others pick their values from args by
        // index, and a missing value throws IndexOutOfRangeException.
        var args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (verb)
            {
                // wait, stick and show return early, so command does not tick afterwards: wait
                // runs its own frames, stick ticks after its release, and show changes nothing.
                case "wait": Engine.run(num(args[0])); return;
                case "click": click(need(rest)); break;
                // Every word after the method name is joined back with single spaces. "call a
                // Comp.m hello world" passes the one argument "hello world".
                case "call": call(need(args[0]), args[1], args.Length > 2 ? string.Join(" ", args.Skip(2)) : null); break;
                case "enter": touch(need(rest), "OnTriggerEnter", false); break;
                case "exit": touch(need(rest), "OnTriggerExit", false); break;
                case "land": touch(need(rest), "OnCollisionEnter", true); break;
                case "leave": touch(need(rest), "OnCollisionExit", true); break;
                case "swipe": swipe(num(args[0]), num(args[1])); break;
                case "stick": stick(num(args[0]), num(args[1]), num(args[2])); return;
                case "key": Input.press(Enum.Parse<KeyCode>(args[0], true)); break;
                // The text is everything after the path and the space that follows it. For "type
                // a/b hi there", args[0] is "a/b" (length 3) and Substring(4) is "hi there". A
                // bare path types "".
                case "type": type(need(args[0]), rest.Length > args[0].Length ? rest.Substring(args[0].Length + 1) : ""); break;
                // Any word other than "on" switches the toggle off. The value is set inside game,
                // so a throwing listener is logged instead of ending the command.
                case "toggle": { var t = need(args[0]).GetComponent<Toggle>(); bool on = args[1] == "on"; game(() => t.isOn = on); break; }
                case "slide": { var sl = need(args[0]).GetComponent<Slider>(); float v = num(args[1]); game(() => sl.value = v); break; }
                case "show": Console.WriteLine(show(need(rest))); return;
                default: Console.WriteLine("unknown command: " + verb); return;
            }
        }
        catch (hosterror e) { Console.WriteLine(e.Message); return; }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            // This catches a missing argument, an unparseable number, an unknown key name from
            // Enum.Parse, and a path whose object lacks the component. Each is reported and the
            // line is skipped without a tick.
            Console.WriteLine("bad input: " + line + " (" + e.Message + ")");
            return;
        }
        // Every command that reaches this point has acted on the game, so one frame runs to let
        // the scripts react.
        Engine.tick();
    }

    /// <summary>
    /// Thrown only for input the host rejects itself; command prints just its message.
    /// </summary>
    class hosterror : Exception { public hosterror(string m) : base(m) { } }

    // A scene path of object names a/b/c, inactive objects included; name#N is the Nth child
    // of that name (clones share one).
    public static GameObject find(string path)
    {
        // Leading and trailing slashes are trimmed, so "/Canvas/LOGIN/" finds the same object as
        // "Canvas/LOGIN".
        var names = path.Trim('/').Split('/');
        // Every root with the first name is tried in turn. When roots share a name, the first one
        // under which the whole path resolves wins.
        foreach (var root in Engine.all.Where(g => g.transform.parent == null && g.name == names[0]))
        {
            var t = root.transform;
            foreach (var n in names.Skip(1).Select(n => n.Split('#')))
                t = t?.Cast<Transform>().Where(c => c.name == n[0]).Skip(n.Length > 1 ? int.Parse(n[1]) - 1 : 0).FirstOrDefault();
            if (t != null) return t.gameObject;
        }
        return null;
    }

    static GameObject need(string path) => find(path) ?? throw new hosterror("no object at " + path);

    /// <summary>
    /// The controller is looked up again on every use, on the PROCESSOR root that scene_main
    /// builds.
    /// </summary>
    public static playercontroller playercontroller => find("PROCESSOR").GetComponent<playercontroller>();

    // A handler that throws is logged and the others go on, as Unity's event system does.
    static void each<T>(GameObject go, Action<T> a) { foreach (var c in go.GetComponents<T>().ToList()) game(() => a(c)); }
    /// <summary>
    /// The exception is logged through Debug.LogException and swallowed, so the command and the
    /// frame after it still run.
    /// </summary>
    static void game(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

    /// <summary>
    /// Both positions are the same point, as for a press that has not moved.
    /// </summary>
    static PointerEventData pointer(Vector2 at) => new PointerEventData { position = at, pressPosition = at };

    static void click(GameObject go)
    {
        // An inactive object is refused before any handler runs.
        if (!go.activeInHierarchy) throw new hosterror(go.name + " is not active");
        // The press is placed at the object's world position. The order below is down,
        // OnMouseDown, up, OnMouseUp, then click.
        var e = pointer(go.transform.position);
        each<IPointerDownHandler>(go, h => h.OnPointerDown(e));
        foreach (var c in go.GetComponents<MonoBehaviour>().ToList()) Engine.send(c, "OnMouseDown");
        each<IPointerUpHandler>(go, h => h.OnPointerUp(e));
        foreach (var c in go.GetComponents<MonoBehaviour>().ToList()) Engine.send(c, "OnMouseUp");
        each<IPointerClickHandler>(go, h => h.OnPointerClick(e));
    }

    // What a UI button bound to a public method does: Unity calls it by reflection.
    static void call(GameObject go, string target, string arg)
    {
        // The split is at the last dot: "LOGIN.CallLogin" gives the component type name "LOGIN"
        // and the method "CallLogin". The type is matched by its short name on the first component
        // found.
        var dot = target.LastIndexOf('.');
        if (dot < 0) throw new hosterror("call needs Component.method");
        var c = go.GetComponents<Component>().FirstOrDefault(x => x.GetType().Name == target.Substring(0, dot))
            ?? throw new hosterror("no " + target.Substring(0, dot) + " on " + go.name);
        var name = target.Substring(dot + 1);
        // The method is matched by name and parameter count only: no argument needs zero
        // parameters, an argument needs exactly one. When overloads share a count, the first one
        // found is used.
        var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1))
            ?? throw new hosterror("no public method " + target + (arg == null ? "()" : "(arg)"));
        object[] values = arg == null ? new object[0] : new[] { convert(arg, m.GetParameters()[0].ParameterType) };
        // A method that throws arrives wrapped in TargetInvocationException. Its inner exception
        // is logged, as a throwing handler would be, and the command still ticks.
        try { m.Invoke(c, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
    }

    static object convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        // Only "true", "on" and "1" give true, compared case-sensitively; "True" gives false.
        if (t == typeof(bool)) return s == "true" || s == "on" || s == "1";
        // A GameObject parameter takes a scene path, resolved as find resolves it.
        if (t == typeof(GameObject)) return need(s);
        // Other types go through Convert.ChangeType with the invariant culture, for example "3" to
        // int or "0.5" to float.
        return Convert.ChangeType(s, t, inv);
    }

    static Collider playercollider()
    {
        // The player is used if it is set, and otherwise the first monster.
        var player = playercontroller.player ?? playercontroller.monsters[0];
        return player.GetComponent<Collider>();
    }

    // The player walks into a trigger or bumps into a body: both sides hear of it, as in Unity.
    static void touch(GameObject go, string message, bool collision)
    {
        if (!go.activeInHierarchy) throw new hosterror(go.name + " is not active");
        var own = playercollider();
        // An object without a collider gets a BoxCollider, so the player's scripts have a collider
        // to receive.
        var other = go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
        // Trigger messages pass the other side's Collider itself; collision messages pass a
        // Collision built from it. The player's scripts then get the same kind of message about
        // the object.
        foreach (var c in go.GetComponents<MonoBehaviour>().ToList())
            Engine.send(c, message, collision ? new Collision(own) : (object)own);
        foreach (var c in own.gameObject.GetComponents<MonoBehaviour>().ToList())
            Engine.send(c, message, collision ? new Collision(other) : (object)other);
    }

    static void swipe(float dx, float dy)
    {
        var field = playercontroller.Touchfield;
        Vector2 at = field.transform.position;
        // The press lands at the touch field's centre, and one drag moves it by dx and dy.
        field.OnPointerDown(pointer(at));
        field.OnDrag(pointer(at + new Vector2(dx, dy)));
    }

    static void stick(float x, float y, float seconds)
    {
        var stick = playercontroller.LeftJoystick;
        // The stick is held x and y away from its centre for the given seconds of frames, then
        // released. A final tick lets the scripts see the release.
        var at = pointer((Vector2)stick.transform.position + new Vector2(x, y));
        each<IPointerDownHandler>(stick.gameObject, h => h.OnPointerDown(at));
        Engine.run(seconds);
        each<IPointerUpHandler>(stick.gameObject, h => h.OnPointerUp(at));
        Engine.tick();
    }

    static void type(GameObject go, string text)
    {
        var tmp = go.GetComponent<TMP_InputField>();
        // A TMP field is cleared and then fed one character at a time through type. A legacy
        // InputField has its whole text set at once.
        if (tmp != null) { tmp.text = ""; foreach (var ch in text) tmp.type(ch); return; }
        var field = go.GetComponent<InputField>() ?? throw new hosterror("no input field at " + go.name);
        field.text = text;
    }

    public static string show(GameObject go)
    {
        // The first line gives the path, whether the object is active, and its world position.
        // Then every component in the subtree, inactive ones included, that has text, a toggle
        // state or a slider value gets a line.
        var lines = new List<string> { $"{path(go)}: {(go.activeInHierarchy ? "active" : "inactive")} at {go.transform.position}" };
        foreach (var t in go.GetComponentsInChildren<Component>(true))
        {
            // Components with nothing to show give null. They, and empty texts, are skipped.
            string text = t switch { TMP_Text x => x.text, Text x => x.text, InputField x => x.text, TMP_InputField x => x.text, Toggle x => x.isOn ? "on" : "off", Slider x => x.value.ToString(inv), _ => null };
            // Line breaks become spaces, so each component stays on one output line.
            if (!string.IsNullOrEmpty(text)) lines.Add($"  {path(t.gameObject)}{(t.gameObject.activeInHierarchy ? "" : " (inactive)")}: {text.Replace("\n", " ")}");
        }
        return string.Join("\n", lines);
    }

    static string path(GameObject go)
    {
        if (go.transform.parent == null) return go.name;
        // This is the inverse of find: #N is added only when siblings share the name. The third of
        // three "clone" children prints as "parent/clone#3", which can be pasted back into a
        // command.
        var same = go.transform.parent.Cast<Transform>().Where(c => c.name == go.name).ToList();
        return path(go.transform.parent.gameObject) + "/" + go.name + (same.Count > 1 ? "#" + (same.IndexOf(go.transform) + 1) : "");
    }
}
