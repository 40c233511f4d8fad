// The example does the engine's part and no more: it builds the scenes (Scenes.cs), runs the frame
// loop at 60 frames a second of game time, feeds the pads and keyboard from standard input, and
// prints, with its game time, each scene that loads, each Debug line and every change a player
// would see once it has held for a tenth of a second.
//
// Input, a line each: "<second> <pad 1-4> <button> [<seconds held>]" or "<second> key Space".
// Without a time held, the button is released on the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;

static class Program
{
    /// <summary>
    /// One frame of game time; Step is always given this, so game time grows by 1/60 s a frame.
    /// </summary>
    const float FrameTime = 1 / 60f;
    /// <summary>
    /// A state must stay the same for this long before Watch prints it, so anything that lasts
    /// under six frames is never printed.
    /// </summary>
    const float Settle = 0.1f;
    /// <summary>
    /// The run goes on this many seconds past the latest input time; with no input at all it lasts
    /// 15 s.
    /// </summary>
    const double Tail = 15;

    /// <summary>
    /// Actions waiting for their game time; a press adds its own release here while the loop is
    /// running.
    /// </summary>
    static readonly List<(double time, Action act)> inputs = new List<(double, Action)>();
    /// <summary>
    /// Keyed by a GameObject or Component: the last state seen, the time it was first seen, and the
    /// last state printed (null when none).
    /// </summary>
    static readonly Dictionary<object, (string seen, float since, string shown)> states = new Dictionary<object, (string, float, string)>();
    static readonly Dictionary<Component, Vector3> lastFrame = new Dictionary<Component, Vector3>();

    static void Main(string[] args)
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Lines starting with # and lines of fewer than three words are skipped; any other
            // line that fails to parse throws from Read.
            if (words.Length >= 3 && !line.StartsWith("#"))
                Read(words);
        }
        double end = inputs.Select(i => i.time).DefaultIfEmpty(0).Max() + Tail;

        // Set before the first Load, so that even the first scene line carries its game time.
        Engine.Print = text => Console.WriteLine($"{Time.time,7:0.00}  {text}");
        Scenes.Register();
        Load(args.Length > 0 ? args[0] : "MainMenu");
        while (!Engine.HasQuit && Time.timeAsDouble < end)
        {
            // The snapshot lets actions add to inputs while they run; the 1e-6 absorbs rounding in
            // the summed frame times, so an input fires on the first pass where game time has
            // reached it.
            foreach (var input in inputs.Where(i => i.time <= Time.timeAsDouble + 1e-6).ToList())
            {
                inputs.Remove(input);
                input.act();
            }
            // The name changes across Step only when a pending load ran at the end of the frame;
            // Load(null) then resets the watch without loading again.
            string scene = Engine.Scene;
            Engine.Step(FrameTime);
            if (Engine.Scene != scene)
                Load(null);
            Watch(false);
        }
        Engine.Print(Engine.HasQuit ? "The game quits" : "The run ends");
    }

    static void Read(string[] words)
    {
        double time = double.Parse(words[0], CultureInfo.InvariantCulture);
        if (words[1] == "key")
        {
            var key = Enum.Parse<KeyCode>(words[2], true);
            inputs.Add((time, () => { Engine.Print("key " + key); Input.PressKey(key); }));
            return;
        }
        var pad = (XboxController)int.Parse(words[1]);
        // Button and key names ignore case, so "a" reads as A.
        var button = Enum.Parse<XboxButton>(words[2], true);
        double held = words.Length > 3 ? double.Parse(words[3], CultureInfo.InvariantCulture) : 0;
        inputs.Add((time, () =>
        {
            Engine.Print($"pad {words[1]} presses {button}" + (held > 0 ? $" for {held} s" : ""));
            XCI.SetButton(pad, button, true);
            // The release waits at least half a frame, so the button is down for at least one
            // Step: a tap at 2 s is queued for about 2.0083 s and is released on the next pass,
            // 1/60 s later.
            inputs.Add((Math.Max(time + held, Time.timeAsDouble + FrameTime / 2), () => XCI.SetButton(pad, button, false)));
        }));
    }

    static void Load(string name)
    {
        if (name != null)
            Engine.Load(name);
        // The old scene's objects are gone, so their states go with them.
        states.Clear();
        Engine.Print("Scene " + Engine.Scene + " loads");
        Watch(true);
    }

    static void Watch(bool loaded)
    {
        foreach (var g in Engine.Objects.ToList())
            foreach (var (key, state) in States(g))
            {
                // A key seen for the first time counts as already printed when it is white, still,
                // or shown in a freshly loaded scene or on a non-clone; anything else, such as a
                // clone appearing, starts unprinted.
                if (!states.TryGetValue(key, out var s))
                    s = (state, Time.time, state == "#FFF" || state == "still" || state == "shown" && (loaded || !g.name.EndsWith("(Clone)")) ? state : null);
                else if (s.seen != state)
                    s = (state, Time.time, s.shown);
                // A changed state restarts the timer but keeps the printed one, so a change that
                // reverts within 0.1 s never prints; the 1e-4 covers float time, so a change seen
                // at 1.00 prints six frames later, at about 1.10.
                if (s.shown != s.seen && Time.time - s.since >= Settle - 1e-4)
                {
                    Engine.Print(Path(g.transform) + ": " + state);
                    s.shown = state;
                }
                states[key] = s;
            }
    }

    static IEnumerable<(object, string)> States(GameObject g)
    {
        yield return (g, g.activeSelf ? "shown" : "hidden");
        foreach (var c in g.GetComponents<Component>())
        {
            // Components with no readable state give null and are not watched, nor are sliders
            // with a maximum of 1 or less or unplayed animations; adding 0 to a rounded position
            // turns -0 into 0, so -0.3 prints as 0.
            string state = c switch
            {
                Text t => Words(t.text, t),
                TextMeshProUGUI t => Words(t.text, t),
                Image i => i.enabled ? Paint(i.color) : "image off",
                SpriteRenderer r => Paint(r.color),
                Slider s when s.maxValue > 1 => s.value.ToString("0"),
                Animation a when a.timesPlayed > 0 => $"animation played {a.timesPlayed} times",
                ObjectLerper l => Moving(l, l.transform.position) ? "slides" : $"at ({Math.Round(l.transform.position.x) + 0}, {Math.Round(l.transform.position.y) + 0})",
                ObjectWobbler w => Moving(w, w.transform.localScale) ? "wobbles" : "still",
                _ => null
            };
            if (state != null)
                yield return (c, state);
        }
    }

    static bool Moving(Component c, Vector3 now)
    {
        // The first look at a component has nothing to compare against, so it reads as not moving.
        bool moved = lastFrame.TryGetValue(c, out var last) && !last.Equals(now);
        lastFrame[c] = now;
        return moved;
    }

    /// <summary>
    /// Alpha under 0.05 reads as faded out, under 0.95 it is shown to one decimal, and higher adds
    /// nothing.
    /// </summary>
    static string Words(string text, Graphic g) =>
        $"\"{text}\"" + (g.alpha < 0.05f ? " (faded out)" : g.alpha < 0.95f ? $" (alpha {g.alpha:0.0})" : "");

    static string Paint(Color c) =>
        c.a < 0.05f ? "clear" : "#" + Hex(c.r) + Hex(c.g) + Hex(c.b) + (c.a < 0.95f ? $" alpha {c.a:0.0}" : "");

    /// <summary>
    /// Each channel is rounded to one of four steps, 0, 1/3, 2/3 and 1, shown as 0, 5, A and F; a
    /// channel of 0.5 gives 1.5, which Math.Round takes to 2, so A.
    /// </summary>
    static char Hex(float v) => "05AF"[(int)Math.Round(Mathf.Clamp01(v) * 3)];

    /// <summary>
    /// Joins the names from the root down with slashes, for example "Win screen/Green wins".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
