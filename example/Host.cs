// The host's part of what Unity does: sets everything up, loads the first scene, and runs the input
// commands (press, down, up, axis, mouse, wait, load, show, get, set) that the example reads from stdin and the tests send.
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
        /// <summary>A fresh start: assets, prefabs and build list made anew, the data files read from dataPath, that scene
        /// loaded with that many controller players (1..n) in the shared RoundGlobalType.</summary>
        public static void Start(string scene, string dataPath, int players = 1)
        {
            Engine.Reset();
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.NumberFormat.CurrencySymbol = "$"; // the machine's locale, as on the US machines the game was made on
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = culture;
            Application.dataPath = dataPath;
            Resources.Clear();
            Prefabs.Load();
            GameAssets.Load();
            GameAssets.Round.playerCount = players;
            Enemies.Load();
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
                case "mouse":
                    string[] xy = rest.Split(' ');
                    Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                    break;
                case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "load": SceneManager.LoadNow(rest); break;
                case "show": Show(output); break;
                case "get": Get(rest, output); break;
                case "set": Set(rest); break;
                default: output.WriteLine($"unknown command: {line}"); break;
            }
        }

        /// <summary>A KeyCode name (no space, e.g. Return) is a key; anything else is a button or "mouse N".</summary>
        static string ButtonName(string name) => !name.Contains(' ') && Enum.TryParse(name, out KeyCode key) ? "key " + key : name;

        static void Show(TextWriter output)
        {
            output.WriteLine($"scene: {SceneManager.GetActiveScene().name}");
            var texts = Object.FindObjectsOfType<TMPro.TMP_Text>().Select(t => (t.enabled, t.gameObject, t.text))
                .Concat(Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => (t.enabled, t.gameObject, t.text)));
            foreach (var (enabled, holder, text) in texts)
                if (enabled && holder.GetComponentInParent<Canvas>()?.enabled != false) // a hidden canvas shows nothing
                    output.WriteLine($"  {holder.name}: {text.Replace("\n", " | ")}");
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

        /// <summary>What Unity's inspector does while playing: sets a number, flag or text field of every active component of that type.</summary>
        static void Set(string what)
        {
            int space = what.IndexOf(' '), dot = what.LastIndexOf('.', space);
            string typeName = what.Substring(0, dot), field = what.Substring(dot + 1, space - dot - 1), text = what.Substring(space + 1);
            foreach (Component c in Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == typeName))
                Build.Set(c, field, Convert.ChangeType(text, Build.Get(c, field)?.GetType() ?? typeof(string), CultureInfo.InvariantCulture));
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
