// Stand-in for the phone the game runs on: the console device. It reads a player's commands, one a
// line, runs the frames, and prints what the screen shows. See README for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsoleDevice
    {
        static bool focused = true;
        static GameObject pressed;

        /// <summary>Starts the first scene, then plays the commands until quit or the end of input.</summary>
        public static void Run(string firstScene, Assembly game, TextReader input, TextWriter output)
        {
            Start(firstScene, game, output);
            string line;
            while ((line = input.ReadLine()) != null && Play(line)) { }
            Quit();
        }

        public static void Start(string firstScene, Assembly game, TextWriter output)
        {
            Engine.Out = output;
            Engine.RegisterAssembly(game);
            Engine.StartScene(firstScene);
        }

        /// <summary>Plays one line of input; false once the player quits.</summary>
        public static bool Play(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            line = line.Trim();
            if (line.Length == 0) return true;
            Engine.Out.WriteLine("> " + line);
            if (line == "quit") return false;
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
            return true;
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.Out.Flush();
        }

        static void Command(string line)
        {
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (verb)
            {
                case "wait":
                    if (focused) Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "click":
                    var g = Target(arg);
                    if (g == null) return;
                    var data = new PointerEventData { position = ScreenPoint(g), pointerPress = g };
                    ExecuteEvents.Execute<IPointerDownHandler>(g, h => h.OnPointerDown(data));
                    ExecuteEvents.Execute<IPointerUpHandler>(g, h => h.OnPointerUp(data));
                    var b = g.GetComponent<Button>();
                    if (b != null && !b.interactable) Engine.Out.WriteLine("[device] " + arg + " is not interactable");
                    ExecuteEvents.Execute<IPointerClickHandler>(g, h => h.OnPointerClick(data));
                    break;
                case "press":
                    pressed = Target(arg);
                    if (pressed != null)
                        ExecuteEvents.Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(new PointerEventData { position = ScreenPoint(pressed), pointerPress = pressed }));
                    break;
                case "release":
                    var r = Target(arg);
                    if (r != null)
                        ExecuteEvents.Execute<IPointerUpHandler>(r, h => h.OnPointerUp(new PointerEventData { position = ScreenPoint(r), pointerPress = r }));
                    pressed = null;
                    break;
                case "touch":
                case "drag":
                    var p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.pointer = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0);
                    if (verb == "touch") Input.held = true;
                    break;
                case "lift":
                    Input.held = false;
                    break;
                case "focus":
                    focused = arg != "off";
                    Engine.Broadcast("OnApplicationPause", !focused);
                    Engine.Broadcast("OnApplicationFocus", focused);
                    break;
                case "action":
                    if (!LunarConsolePlugin.LunarConsole.Run(arg)) Engine.Out.WriteLine("[device] no action " + arg);
                    break;
                case "screen":
                    Engine.Out.Write(Screen(arg));
                    break;
                default:
                    Engine.Out.WriteLine("[device] unknown command " + verb);
                    break;
            }
        }

        static Vector2 ScreenPoint(GameObject g)
        {
            var cam = Camera.main;
            Vector3 w = g.transform.position;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(w) : new Vector2(w.x + UnityEngine.Screen.width / 2f, w.y + UnityEngine.Screen.height / 2f);
        }

        /// <summary>The active object at a path that the screen command prints, else null and an error line.</summary>
        static GameObject Target(string path)
        {
            var g = Find(path);
            if (g == null) Engine.Out.WriteLine("[device] no active object at " + path);
            return g;
        }

        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var r in Engine.Roots)
            {
                var g = Find(r.transform, parts, 0);
                if (g != null) return g;
            }
            return null;
        }

        static GameObject Find(Transform t, string[] parts, int i)
        {
            if (t.gameObject.name != parts[i] || !t.gameObject.activeSelf || t.destroyed) return null;
            if (i == parts.Length - 1) return t.gameObject;
            foreach (var c in t.children.ToArray())
            {
                var g = Find(c, parts, i + 1);
                if (g != null) return g;
            }
            return null;
        }

        /// <summary>One line for each active object: its path, its world position and what it shows.</summary>
        public static string Screen(string path = "")
        {
            var sb = new StringBuilder();
            if (path.Length > 0)
            {
                var g = Target(path);
                if (g != null) Describe(g.transform, path, sb);
            }
            else
                foreach (var r in Engine.Roots)
                    if (r.activeSelf) Describe(r.transform, r.name, sb);
            return sb.ToString();
        }

        static void Describe(Transform t, string path, StringBuilder sb)
        {
            Vector3 p = t.position;
            sb.Append(path).Append(" (").Append(Math.Round(p.x) + 0.0).Append(", ").Append(Math.Round(p.y) + 0.0).Append(')');
            foreach (var c in t.gameObject.components)
            {
                if (c.destroyed || (c is Behaviour be && !be.enabled)) continue;
                switch (c)
                {
                    case Text x: sb.Append(" Text \"").Append(x.text.Replace("\n", "\\n").Replace("\r", "")).Append('"'); break;
                    case Button x: sb.Append(x.interactable ? " Button" : " Button(disabled)"); break;
                    case Image x: sb.Append(" Image fill=").Append(x.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case AudioSource x:
                        sb.Append(" Audio ").Append(x.clip != null ? x.clip.name : "-").Append(" vol=").Append(x.volume.ToString("0.##", CultureInfo.InvariantCulture))
                          .Append(x.isPlaying ? " playing" : " stopped");
                        break;
                }
            }
            sb.Append('\n');
            foreach (var c in t.children.ToArray())
                if (c.gameObject.activeSelf && !c.destroyed) Describe(c, path + "/" + c.gameObject.name, sb);
        }
    }
}
