// The example's command driver (the engine's part, not the game's): builds the scene, runs frames, and takes the
// player's input from typed commands, one a line; at the end of input it saves PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DigitalRubyShared;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Entry point. It runs either one command taken from the arguments, or an interactive session
    /// fed by standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Reads --prefs and --seed pairs from anywhere in the arguments. Every other argument is
        /// joined with spaces into one command, which runs once without calling Start and returns 0
        /// without saving prefs. So in that path the two flags have no effect. Example: "--seed 7
        /// show" runs "show" alone. With no leftover arguments, it starts the scene, executes each
        /// line of standard input, then saves PlayerPrefs.
        /// </summary>
        public static int Main(string[] args)
        {
            string prefs = null;
            int seed = 1;
            List<string> rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                // A flag takes the next argument only when one exists. A trailing --prefs or
                // --seed with nothing after it falls to the else branch and becomes part of the
                // command text.
                if (args[i] == "--prefs" && i + 1 < args.Length)
                {
                    prefs = args[++i];
                }
                else if (args[i] == "--seed" && i + 1 < args.Length)
                {
                    // Parsed with the invariant culture, so "1.5" or "x" throws FormatException
                    // out of Main.
                    seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else
                {
                    rest.Add(args[i]);
                }
            }
            // Set before any command runs, so every driver message goes to the console.
            Driver.Out = Console.Out;
            if (rest.Count > 0)
            {
                Driver.Execute(string.Join(" ", rest));
                return 0;
            }
            Driver.Start(prefs, seed);
            string line;
            // ReadLine returns null at end of input, which ends the loop and leads to the save
            // below.
            while ((line = Console.In.ReadLine()) != null)
            {
                Driver.Execute(line);
            }
            PlayerPrefs.Save();
            return 0;
        }
    }

    /// <summary>
    /// Turns one-line text commands into simulated touches, button presses and printouts against
    /// the live scene. Objects are addressed by name paths joined with '/', rebuilt from the active
    /// hierarchy on every lookup.
    /// </summary>
    public static class Driver
    {
        /// <summary>
        /// Destination of every message the driver writes, including "no object" and "unknown
        /// command" reports.
        /// </summary>
        public static TextWriter Out = Console.Out;
        /// <summary>
        /// Last point pressed by tap or drag, reused by hold. It starts at the screen centre, (621,
        /// 1104) for the 1242 x 2208 scene.
        /// </summary>
        private static Vector2 lastTouch = new Vector2(Scene.WIDTH / 2, Scene.HEIGHT / 2);

        /// <summary>
        /// Starts afresh: prefs from the given file (none when null), the seed, then the scene.
        /// </summary>
        public static SytaVex.Game Start(string prefs, int seed)
        {
            // Reset runs before prefs and seed are applied, and all three happen before
            // Scene.Build builds anything.
            Engine.Reset();
            // Matches the size every canvas is built at, so pixel coordinates given to tap and
            // drag are in the same units as the UI layout.
            Screen.SetResolution((int)Scene.WIDTH, (int)Scene.HEIGHT, true);
            PlayerPrefs.Open(prefs);
            // Seeding before the build means the same seed gives the same UnityEngine.Random
            // sequence from the build onward.
            UnityEngine.Random.InitState(seed);
            return Scene.Build();
        }

        public static void Execute(string line)
        {
            // Splitting drops empty pieces, so runs of spaces act as one separator. rest is every
            // word after the command, rejoined with single spaces and used as an object path.
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#"))
            {
                return;
            }
            string rest = string.Join(" ", a.Skip(1));
            switch (a[0])
            {
                case "wait":
                    // Runs the engine for the given time with the touch state left as it is.
                    Engine.Run(F(a[1]));
                    break;
                case "tap":
                    // Exactly two words after tap, with the first a number, mean screen
                    // coordinates. Anything else is an object path. Example: "tap 600 900" presses
                    // (600, 900), while "tap bPlay" presses the screen point of the last active
                    // object whose path ends in bPlay.
                    if (a.Length == 3 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
                    {
                        Tap(new Vector2(x, F(a[2])));
                    }
                    else if (Find(rest) is GameObject target)
                    {
                        // Find has already printed "no object" when nothing matches, so a missing
                        // target is just skipped.
                        Tap(ScreenPoint(target));
                    }
                    break;
                case "hold":
                    // Presses at lastTouch and keeps it down while the engine runs, then releases
                    // with one more frame.
                    Input.SetTouch(lastTouch);
                    Engine.Run(F(a[1]));
                    Release();
                    break;
                case "drag":
                    // Arguments are x1 y1 x2 y2 seconds, in that order.
                    Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), F(a[5]));
                    break;
                case "click":
                    // A trailing integer picks the nth match, so "click bGo 2" presses the second
                    // active object whose path ends in bGo. Otherwise the whole rest, spaces
                    // included, is the path.
                    if (a.Length == 3 && int.TryParse(a[2], out int n))
                    {
                        Click(a[1], n);
                    }
                    else
                    {
                        Click(rest);
                    }
                    break;
                case "type":
                    // The first word is the path. The remaining words become the text, rejoined
                    // with single spaces, so repeated spaces inside the text collapse to one.
                    TypeText(a[1], string.Join(" ", a.Skip(2)));
                    break;
                case "show":
                    Show();
                    break;
                case "tree":
                    if (Find(rest) is GameObject root)
                    {
                        Tree(root.transform, 0);
                    }
                    break;
                case "grid":
                    // Column and row counts go through float parsing and are truncated, so "3.9"
                    // gives 3.
                    Grid(F(a[1]), F(a[2]), (int)F(a[3]), (int)F(a[4]));
                    break;
                default:
                    Out.WriteLine("unknown command: " + a[0]);
                    break;
            }
        }

        private static float F(string s)
        {
            // The invariant culture makes '.' the decimal separator whatever the machine's locale.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A tap is one frame with the touch down followed by Release's frame with it up, two
        /// frames in all. The point is kept for later holds.
        /// </summary>
        private static void Tap(Vector2 position)
        {
            lastTouch = position;
            Input.SetTouch(position);
            Engine.Frame();
            Release();
        }

        private static void Release()
        {
            // The touch is lifted and one frame runs, so scripts see the release before the next
            // command.
            Input.ReleaseTouch();
            Engine.Frame();
        }

        private static void Drag(Vector2 from, Vector2 to, float seconds)
        {
            lastTouch = from;
            Input.SetTouch(from);
            Engine.Frame();
            // Rounded step count, at least 1. If FrameTime were 1/60, 0.5 seconds gives 30 steps,
            // each moving 1/30 of the way. Zero seconds still gives one step that jumps straight
            // to the end point. Math.Round rounds halves to even.
            int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 1; i <= frames; i++)
            {
                // On the last step i equals frames, so the touch lands exactly on the end point
                // before the release.
                Input.SetTouch(from + (to - from) * (i / (float)frames));
                Engine.Frame();
            }
            Release();
        }

        /// <summary>
        /// Presses the last active, interactable button on the path, or the button of the nth active match (1 is the first).
        /// </summary>
        private static void Click(string path, int n = 0)
        {
            // With n, the nth match is taken whether or not it has an interactable Button, and is
            // rejected below if not. Without n, objects with no Button or a non-interactable one
            // are skipped, and the last remaining one wins.
            Button button = n > 0
                ? FindAll(path).Skip(n - 1).FirstOrDefault()?.GetComponent<Button>()
                : FindAll(path).Select(g => g.GetComponent<Button>()).LastOrDefault(b => b != null && b.interactable);
            // This covers no match, a match without a Button, and a disabled button. The message
            // repeats n only when one was given.
            if (button == null || !button.interactable)
            {
                Out.WriteLine("no button " + path + (n > 0 ? " " + n : ""));
                return;
            }
            // Listeners are invoked directly, not through a touch, so the button's screen position
            // and anything drawn over it do not matter. One frame follows so their effects run.
            button.onClick.Invoke();
            Engine.Frame();
        }

        private static void TypeText(string path, string text)
        {
            // The last active object on the path that carries an InputField wins.
            InputField field = FindAll(path).Select(g => g.GetComponent<InputField>()).LastOrDefault(f => f != null);
            if (field == null)
            {
                Out.WriteLine("no input field " + path);
                return;
            }
            // The text is set, then onEndEdit fires with it as if the player had finished editing,
            // then a frame runs.
            field.text = text;
            field.onEndEdit.Invoke(text);
            Engine.Frame();
        }

        private static void Show()
        {
            // Walk order is parent before children and siblings in order. An object carrying both
            // a Text and a Button prints two lines.
            foreach (KeyValuePair<string, GameObject> o in Active())
            {
                Text text = o.Value.GetComponent<Text>();
                if (text != null && text.isActiveAndEnabled)
                {
                    // Only "\n" is flattened, so each text stays on one output line.
                    Out.WriteLine("text " + o.Key + ": " + text.text.Replace("\n", " "));
                }
                Button button = o.Value.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled)
                {
                    Out.WriteLine("button " + o.Key + (button.interactable ? "" : " (not interactable)"));
                }
            }
        }

        /// <summary>
        /// Prints the whole subtree, inactive parts included, indented two spaces per level, with
        /// world positions to two decimals. " inactive" marks only objects switched off themselves.
        /// An active child under an inactive parent shows no mark. The root itself must be active,
        /// since Find only returns active objects.
        /// </summary>
        private static void Tree(Transform t, int depth)
        {
            Vector3 p = t.position;
            Out.WriteLine(new string(' ', depth * 2) + t.name + " (" + p.x.ToString("F2", CultureInfo.InvariantCulture) + ", "
                + p.y.ToString("F2", CultureInfo.InvariantCulture) + ", " + p.z.ToString("F2", CultureInfo.InvariantCulture) + ")"
                + (t.gameObject.activeSelf ? "" : " inactive"));
            foreach (Transform child in t)
            {
                Tree(child, depth + 1);
            }
        }

        /// <summary>
        /// Runs DemoScriptDynamicGrid on a width x height rect with a 10 pixel spacing and prints the cell size.
        /// </summary>
        private static void Grid(float width, float height, int columns, int rows)
        {
            GameObject go = new GameObject("grid", typeof(RectTransform));
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            GridLayoutGroup grid = go.AddComponent<GridLayoutGroup>();
            grid.spacing = new Vector2(10, 10);
            DemoScriptDynamicGrid script = go.AddComponent<DemoScriptDynamicGrid>();
            script.Columns = columns;
            script.Rows = rows;
            // One frame lets DemoScriptDynamicGrid act before the grid's cellSize is read and
            // printed.
            Engine.Frame();
            Out.WriteLine("cell size " + grid.cellSize.x.ToString(CultureInfo.InvariantCulture) + " x " + grid.cellSize.y.ToString(CultureInfo.InvariantCulture));
            // The object exists only for this one measurement.
            UnityEngine.Object.Destroy(go);
        }

        /// <summary>
        /// The screen point of an object: a UI element's centre, or where the camera sees a 3D object's box.
        /// </summary>
        public static Vector2 ScreenPoint(GameObject go)
        {
            if (go.transform is RectTransform)
            {
                // A UI element's world position is used as is, which treats it as already in
                // screen pixels.
                return go.transform.position;
            }
            BoxCollider box = go.GetComponent<BoxCollider>();
            // The box centre is local, so it is rotated by the object's rotation before being
            // added to the position. Scale is not applied. Objects without a BoxCollider use their
            // own position.
            Vector3 p = go.transform.position + (box != null ? go.transform.rotation * box.center : Vector3.zero);
            // Projected through Camera.main. The projection's depth is dropped by the conversion
            // to Vector2.
            return Camera.main.WorldToScreenPoint(p);
        }

        /// <summary>
        /// The last active object whose path ends with the given one.
        /// </summary>
        public static GameObject Find(string path)
        {
            // When the same name occurs in several places, the match found latest in walk order
            // wins. A notice is printed and null returned when nothing matches.
            GameObject go = FindAll(path).LastOrDefault();
            if (go == null)
            {
                Out.WriteLine("no object " + path);
            }
            return go;
        }

        private static IEnumerable<GameObject> FindAll(string path)
        {
            // Matches whole trailing name segments. "bGo" matches ".../content/bGo" but not
            // ".../bGo2", and "buttons/bPlay" matches any path ending in those two names. Results
            // keep walk order.
            return Active().Where(o => o.Key == path || o.Key.EndsWith("/" + path)).Select(o => o.Value);
        }

        private static IEnumerable<KeyValuePair<string, GameObject>> Active()
        {
            // Rebuilt on every call, so each lookup sees the hierarchy as it is at that moment.
            List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
            foreach (GameObject root in Engine.RootObjects)
            {
                Walk(root.transform, "", list);
            }
            return list;
        }

        private static void Walk(Transform t, string prefix, List<KeyValuePair<string, GameObject>> list)
        {
            // Stopping here keeps inactive objects and their whole subtrees out of every path.
            // That includes the inactive Prefabs holder Scene builds, so prefabs never match a
            // lookup.
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            // Root paths have no leading slash, e.g. sceneGame/canvas/menu/buttons/bPlay.
            string path = prefix + t.name;
            list.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
            foreach (Transform child in t)
            {
                Walk(child, path + "/", list);
            }
        }
    }
}
