// The host's part of what Unity does: sets everything up, loads the first scene, and runs the input
// commands (press, down, up, axis, wait, load, show, get) that the example reads from stdin and the tests send.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace PowerlessHeroes.Example
{
    public static class Host
    {
        /// <summary>A fresh start: assets, prefabs and build list made anew, the data files read from dataPath, that scene loaded.</summary>
        public static void Start(string scene, string dataPath)
        {
            Engine.Reset();
            Application.dataPath = dataPath;
            Resources.Clear();
            Prefabs.Load();
            GameAssets.Load();
            Scenes.Register();
            SceneManager.LoadNow(string.IsNullOrEmpty(scene) ? Scenes.BuildList[0] : scene);
        }

        /// <summary>Runs one input command; what it prints goes to output.</summary>
        public static void Run(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "press": Input.SetButton(ButtonName(rest), true); Engine.Step(); Input.SetButton(ButtonName(rest), false); break;
                case "down": Input.SetButton(ButtonName(rest), true); break;
                case "up": Input.SetButton(ButtonName(rest), false); break;
                case "axis":
                    int last = rest.LastIndexOf(' ');
                    Input.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1), CultureInfo.InvariantCulture));
                    break;
                case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "load": SceneManager.LoadNow(rest); break;
                case "show": Show(output); break;
                case "get": Get(rest, output); break;
                default: output.WriteLine($"unknown command: {line}"); break;
            }
        }

        /// <summary>A KeyCode name (no space, e.g. Return) is a key; anything else is a button or "mouse N".</summary>
        static string ButtonName(string name) => !name.Contains(' ') && Enum.TryParse(name, out KeyCode key) ? "key " + key : name;

        static void Show(TextWriter output)
        {
            output.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
            foreach (var t in Object.FindObjectsOfType<TMPro.TMP_Text>().Where(t => t.enabled))
                output.WriteLine($"  {t.gameObject.name}: {t.text.Replace("\n", " | ")}");
            foreach (var t in Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => t.enabled))
                output.WriteLine($"  {t.gameObject.name}: {t.text.Replace("\n", " | ")}");
        }

        static void Get(string what, TextWriter output)
        {
            int dot = what.LastIndexOf('.');
            string typeName = what.Substring(0, dot), field = what.Substring(dot + 1);
            foreach (Component c in Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == typeName))
            {
                object value;
                try { value = Build.Get(c, field); }
                catch (MissingFieldException) { value = c.GetType().GetProperty(field)?.GetValue(c); }
                output.WriteLine($"{c.gameObject.name}: {Format(value)}");
            }
        }

        static string Format(object v) => v switch
        {
            null => "null",
            string s => s,
            Transform t => t ? t.position.ToString() : "null",
            Object o => o ? o.name : "null",
            IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => v.ToString(),
        };
    }
}
