/*
 * Runs the game from text commands. Start makes the folders under the given path, points the
 * StandInSettings paths at them, installs Scenes.Build as the scene's level builder and loads the
 * first level through Run. Run passes one line to Execute. It turns any exception into a single
 * "TypeName: message" line and appends every Debug message logged during the command as a "log: "
 * line. The level, call and mouse commands advance the scene by one FRAME, wait advances it by
 * repeated FRAME steps, and type and toggle only set values. The show and inspect commands only
 * read the scene, printing the active hierarchy with widget state or the public fields of an
 * object's components.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The typed commands that stand in for the mouse: level, call, type, toggle, mouse, wait, show
    /// and inspect. Each returns what it prints, with what the game logged meanwhile.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// One simulated frame at 60 frames a second. For example, "wait 1" steps about 60 frames,
        /// and the exact count depends on float rounding in the loop.
        /// </summary>
        public const float FRAME = 1f / 60f;
        /// <summary>How many levels of fields inspect shows.</summary>
        public const int INSPECT_DEPTH = 5;

        /// <summary>Lays out the folder, points the stand-ins at it and loads the level.</summary>
        public static string Start(string folder, int level)
        {
            // The scene is reset before the paths and the builder are set, so the level loaded at
            // the end is built with these settings.
            Scene.Reset();
            // CreateDirectory also returns an existing folder, so reusing a folder keeps its saved
            // files, and FullName makes each setting an absolute path.
            StandInSettings.PersistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "persistent")).FullName;
            StandInSettings.DataPath = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;
            // Workshop installs are read from the same folder as the game data.
            StandInSettings.WorkshopInstallFolder = StandInSettings.DataPath;
            StandInSettings.WorkshopFolder = Directory.CreateDirectory(Path.Combine(folder, "workshop")).FullName;
            // This must be set before the level command below, which loads through
            // Application.LoadLevel.
            Scene.levelBuilder = Scenes.Build;
            return Run("level " + level);
        }

        public static string Run(string line)
        {
            int logged = UnityEngine.Debug.messages.Count;
            StringBuilder output = new StringBuilder();
            try
            {
                Execute(line.Trim(), output);
            }
            catch (Exception e)
            {
                // Call reaches methods through MethodInfo.Invoke, which wraps their exceptions, so
                // the inner exception is unwrapped to report the real error.
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // Newlines are flattened so each error stays on one output line.
                output.AppendLine(e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
            }
            // This runs after both success and failure, so logs written before an exception are
            // still shown.
            foreach (string message in UnityEngine.Debug.messages.Skip(logged)) output.AppendLine("log: " + message);
            return output.ToString();
        }

        static void Execute(string line, StringBuilder output)
        {
            // Blank lines and lines starting with "#" do nothing and print nothing.
            if (line.Length == 0 || line.StartsWith("#")) return;
            // Runs of spaces count as one separator. A missing argument raises
            // IndexOutOfRangeException, which Run reports as an error line.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "level":
                    Application.LoadLevel(int.Parse(words[1]));
                    Scene.RunFrame(FRAME);
                    break;
                case "call":
                    Call(words[1], words[2], words.Length > 3 ? words[3] : null);
                    Scene.RunFrame(FRAME);
                    break;
                case "type":
                    // The text is everything after the path with the outer spaces trimmed, so
                    // "type Form/Name hello  world" sets "hello  world" with both inner spaces
                    // kept.
                    Find(words[1]).GetComponent<UIInput>().value = line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim();
                    break;
                case "toggle":
                    // Only the word "on" switches the toggle on; any other word switches it off.
                    Find(words[1]).GetComponentInChildren<UIToggle>().value = words[2] == "on";
                    break;
                case "mouse":
                    // The optional fourth word gives the button state: "down" is true, any other
                    // word is false, and no word passes null.
                    Input.SetMouse(Number(words[1]), Number(words[2]), words.Length > 3 ? words[3] == "down" : (bool?)null);
                    Scene.RunFrame(FRAME);
                    break;
                case "wait":
                    // The argument is in seconds, and whole frames are stepped until their total
                    // reaches it; "wait 0" steps none.
                    for (float t = 0; t < Number(words[1]); t += FRAME) Scene.RunFrame(FRAME);
                    break;
                case "show":
                    if (words.Length > 1) Show(Find(words[1]), 0, output);
                    else foreach (GameObject root in Scene.Roots.ToArray()) Show(root, 0, output);
                    break;
                case "inspect":
                    // Each component's type name is printed unindented, with its fields one level
                    // below.
                    foreach (Component c in Find(words[1]).GetComponents())
                    {
                        output.AppendLine(c.GetType().Name);
                        Inspect(c, 1, output);
                    }
                    break;
                default:
                    throw new ArgumentException("unknown command '" + words[0] + "'");
            }
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under every system locale.
        /// </summary>
        static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Unlike Scene.Find, this throws on a missing object, so each command reports a bad path
        /// by name.
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject go = Scene.Find(path);
            if (go == null) throw new ArgumentException("no object at '" + path + "'");
            return go;
        }

        /// <summary>Runs the method of the component that has it, as an NGUI button or a collider's mouse event would.</summary>
        static void Call(string path, string method, string argPath)
        {
            // Components are tried in GetComponents order, and only the first one whose type has
            // an instance method of that name, public or not, is invoked.
            GameObject go = Find(path);
            foreach (Component c in go.GetComponents())
            {
                MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                // A method with parameters gets exactly one argument: the object at argPath, or
                // null when no path was given.
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { argPath == null ? null : Find(argPath) };
                m.Invoke(c, args);
                return;
            }
            // This is reached only when no component of the object has a method by that name.
            throw new ArgumentException("no component on '" + path + "' has " + method);
        }

        static void Show(GameObject go, int depth, StringBuilder output)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!go.activeSelf) return;
            // Each level of depth indents two spaces, so a grandchild of a root starts with four
            // spaces.
            StringBuilder line = new StringBuilder(new string(' ', depth * 2) + go.name);
            foreach (Component c in go.GetComponents())
            {
                // A disabled behaviour adds nothing to the line, so a hidden widget does not show.
                if (c is Behaviour b && !b.enabled) continue;
                if (c is UILabel label) line.Append("  label \"" + Escape(label.text) + "\"");
                if (c is UIInput input) line.Append("  input \"" + Escape(input.value) + "\"");
                if (c is UIToggle toggle) line.Append("  toggle " + (toggle.value ? "on" : "off"));
                if (c is UISprite sprite) line.Append("  sprite \"" + sprite.spriteName + "\" " + sprite.color);
                if (c is UITexture texture) line.Append("  texture " + (texture.mainTexture == null ? "none" : texture.mainTexture.name) + " " + texture.color);
                if (c is UISlider slider) line.Append("  slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                if (c is HUDText hud) foreach (HUDText.Entry e in hud.Shown) line.Append("  hud \"" + Escape(e.text) + "\" " + e.color);
            }
            output.AppendLine(line.ToString());
            // The children are copied to an array first and then printed depth first, one level
            // deeper.
            foreach (Transform child in Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).ToArray()) Show(child.gameObject, depth + 1, output);
        }

        /// <summary>
        /// Null prints as empty, and newlines are escaped so each object stays on one line.
        /// </summary>
        static string Escape(string text) { return (text ?? "").Replace("\n", "\\n"); }

        static void Inspect(object target, int depth, StringBuilder output)
        {
            // Only public instance fields are listed; properties and private fields are not shown.
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Describe(f.Name, f.GetValue(target), depth, output);
            }
        }

        static void Describe(string name, object value, int depth, StringBuilder output)
        {
            string indent = new string(' ', depth * 2);
            // A Unity object is printed as its path rather than expanded, which keeps scene
            // references from recursing through the hierarchy.
            if (value is UnityEngine.Object o)
            {
                output.AppendLine(indent + name + " = " + (o == null ? "null" : PathOf(o)));
            }
            else if (value is IList list && !(value is string))
            {
                output.AppendLine(indent + name + " = [" + list.Count + "]");
                // A list prints its count and then its items, named by index, until INSPECT_DEPTH;
                // at depth 5 only the count is printed.
                if (depth < INSPECT_DEPTH) for (int i = 0; i < list.Count; i++) Describe(i.ToString(), list[i], depth + 1, output);
            }
            else if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum
                || value is Vector3 || value is Quaternion || value is Color || depth >= INSPECT_DEPTH)
            {
                // Strings are quoted and escaped, and other values go through Convert.ToString
                // with the invariant culture, so decimals print with a dot.
                output.AppendLine(indent + name + " = " + (value is string ? "\"" + Escape((string)value) + "\"" : Convert.ToString(value, CultureInfo.InvariantCulture) ?? "null"));
            }
            else
            {
                // Any other object gets a heading line, with its public fields printed one level
                // deeper.
                output.AppendLine(indent + name + ":");
                Inspect(value, depth + 1, output);
            }
        }

        static string PathOf(UnityEngine.Object o)
        {
            // Only GameObjects and Components have a place in the hierarchy, so any other Unity
            // object is shown by its name.
            if (!(o is GameObject) && !(o is Component)) return o.name;
            Transform t = o is GameObject go ? go.transform : ((Component)o).transform;
            string path = t.name;
            // The path is built by walking up the parents, so an array item prints as
            // "SteamWorkshopManager/panels/0".
            for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return path;
        }
    }
}
