// Stands in for the Unity engine's screen and input: a text console over the current scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The screen lists every active object holding a Text, Button, Toggle, Scrollbar or Slider, one a
    /// line in hierarchy order: "[N] " for a control, its unique path (siblings sharing a name get "#k"),
    /// "&lt;button&gt;", "&lt;toggle on|off&gt;", "&lt;scrollbar V&gt;" or "&lt;slider V (MIN..MAX)&gt;", " (off)" when not
    /// interactable, and ": text" (line breaks shown as \n). Commands: click N|PATH, set N|PATH VALUE,
    /// wait SECONDS, show, quit. click and set then run Settle simulated seconds and return the screen.
    /// </summary>
    public sealed class TextConsole
    {
        public const float Settle = 0.5f;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        readonly List<GameObject> numbered = new List<GameObject>();

        /// <summary>True after quit or Application.Quit.</summary>
        public bool Done { get; private set; }

        /// <summary>Runs Settle seconds, prints the screen, then runs commands until quit, Application.Quit or end of input.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            Host.RunSeconds(Settle);
            output.Write(Screen());
            string line;
            while (!Done && (line = input.ReadLine()) != null)
            {
                output.Write(Execute(line));
                output.Flush();
            }
        }

        /// <summary>Runs one command line and returns what it prints.</summary>
        public string Execute(string line)
        {
            var w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            string arg = w.Length > 1 ? w[1].Trim() : "";
            switch (w[0])
            {
                case "quit": Done = true; return "";
                case "show": return Screen();
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, Inv, out var s) || s < 0) return "usage: wait SECONDS\n";
                    Host.RunSeconds(s);
                    return After();
                case "click":
                    return Act(arg, "button or toggle", g => g.GetComponent<Button>() ?? (Selectable)g.GetComponent<Toggle>(),
                        c => { if (c is Button b) b.onClick.Invoke(); else ((Toggle)c).isOn = !((Toggle)c).isOn; });
                case "set":
                {
                    int sp = arg.LastIndexOf(' ');
                    if (sp < 0 || !float.TryParse(arg.Substring(sp + 1), NumberStyles.Float, Inv, out var v)) return "usage: set N|PATH VALUE\n";
                    return Act(arg.Substring(0, sp).Trim(), "scrollbar or slider", g => g.GetComponent<Scrollbar>() ?? (Selectable)g.GetComponent<Slider>(),
                        c => { if (c is Scrollbar bar) bar.value = v; else ((Slider)c).value = v; });
                }
                default:
                    return $"unknown command: {w[0]} (click N|PATH, set N|PATH VALUE, wait SECONDS, show, quit)\n";
            }
        }

        string After()
        {
            if (Application.quit) { Done = true; return ""; }
            return Screen();
        }

        // A user can only use an active, interactable control; then the game runs Settle seconds.
        string Act(string arg, string kind, Func<GameObject, Selectable> get, Action<Selectable> act)
        {
            GameObject g = int.TryParse(arg, out var n) && n >= 1 && n <= numbered.Count ? numbered[n - 1] : Host.Find(arg);
            if (!g) return $"{arg}: no such control on the screen\n";
            var c = get(g);
            if (c is null) return $"{arg}: not a {kind}\n";
            if (!g.activeInHierarchy || !c.interactable) return $"{arg}: refused, {(g.activeInHierarchy ? "not interactable" : "inactive")}\n";
            try { act(c); }
            catch (Exception e) { Host.Log(e); }
            Host.RunSeconds(Settle);
            return After();
        }

        /// <summary>The screen as text; numbers the controls for click N / set N.</summary>
        public string Screen()
        {
            numbered.Clear();
            var sb = new StringBuilder();
            var tops = Host.roots.ConvertAll<Transform>(r => r.tr);
            foreach (var r in tops) Walk(r, Host.Segment(r, tops), sb);
            return sb.Append('\n').ToString();
        }

        void Walk(Transform tr, string path, StringBuilder sb)
        {
            var g = tr.gameObject;
            if (!g.activeSelf) return;
            var text = g.GetComponent<Text>();
            var sel = g.GetComponent<Selectable>();
            string kind = sel switch
            {
                Button _ => "button",
                Toggle t => "toggle " + (t.isOn ? "on" : "off"),
                Scrollbar s => "scrollbar " + s.value.ToString("0.###", Inv),
                Slider s => $"slider {s.value.ToString("0.###", Inv)} ({s.minValue.ToString("0.###", Inv)}..{s.maxValue.ToString("0.###", Inv)})",
                _ => null,
            };
            if (kind != null || !(text is null))
            {
                if (kind != null) { numbered.Add(g); sb.Append('[').Append(numbered.Count).Append("] "); }
                sb.Append(path);
                if (kind != null) sb.Append(" <").Append(kind).Append('>').Append(sel.interactable ? "" : " (off)");
                if (!(text is null)) sb.Append(": ").Append(text.text?.Replace("\n", "\\n"));
                sb.Append('\n');
            }
            foreach (var k in tr.kids.ToArray()) Walk(k, path + "/" + Host.Segment(k, tr.kids), sb);
        }
    }
}
