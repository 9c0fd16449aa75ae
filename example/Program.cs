/*
 * Runs a console-driven session over the engine that Host and SceneBuilder supply. Main starts a
 * scene, then hands each input line to Execute until a quit command or the end of input. Execute
 * turns commands into Host frame steps and ExecuteEvents pointer events. Click and drag find their
 * targets with GameObject.Find and aim at each target's world position projected through
 * Camera.main. Show turns the active hierarchy into indented text. Start must run before any
 * command, since Find, ScreenPoint and Show all read the scene it builds.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Does Unity's part: builds the scene, runs frames and turns typed commands into input.
    /// Usage: Example [game|ads] [save folder]
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "game";
            // Without a second argument the save folder is "save" under the current directory, and
            // Start points persistentDataPath there.
            Start(scene, args.Length > 1 ? args[1] : Path.Combine(Directory.GetCurrentDirectory(), "save"));
            Console.WriteLine($"Scene '{scene}' started. Commands: wait SECONDS, click PATH, drag PATH PATH, show [PATH], quit");
            string line;
            // A null line (end of input) leaves the loop the same way quit does, so Host.Quit runs
            // in both cases.
            while ((line = Console.ReadLine()) != null)
            {
                if (!Execute(line, Console.Out))
                    break;
            }

            Host.Quit();
        }

        /// <summary>
        /// A fresh engine with both scenes registered and one loaded, its first frame run.
        /// </summary>
        public static void Start(string scene, string saveFolder)
        {
            // Reset comes first so a second Start begins from an empty engine; LoadScene only
            // knows the names RegisterScenes adds.
            Host.Reset();
            Application.persistentDataPath = saveFolder;
            SceneBuilder.RegisterScenes();
            SceneManager.LoadScene(scene);
            Host.Frame();
        }

        /// <summary>
        /// Runs one command; false on quit.
        /// </summary>
        public static bool Execute(string line, TextWriter output)
        {
            // A split count of 2 keeps everything after the command word whole, so "drag A B"
            // gives "drag" and "A B", and a click path may contain spaces.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // Parsing is culture-invariant, so "wait 1.5" means 1.5 seconds; a missing or
                    // malformed number makes float.Parse throw out of Execute.
                    Host.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "click":
                    var clicked = Find(rest, output);
                    if (clicked == null) break;
                    // Only the click event is sent, with no pointer down or up, and then one frame
                    // runs so its effects show.
                    ExecuteEvents.Execute(clicked, new PointerEventData { position = ScreenPoint(clicked) }, ExecuteEvents.pointerClickHandler);
                    Host.Frame();
                    break;
                case "drag":
                    string[] paths = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    // With the wrong number of paths neither is looked up; a path that is not
                    // found prints its own message before the usage line.
                    var from = paths.Length == 2 ? Find(paths[0], output) : null;
                    var to = paths.Length == 2 ? Find(paths[1], output) : null;
                    if (from == null || to == null)
                    {
                        output.WriteLine("usage: drag PATH PATH");
                        break;
                    }
                    // The drop point is the target's screen position, but every drag event goes to
                    // the source object.
                    Drag(from, ScreenPoint(to));
                    break;
                case "show":
                    output.Write(Show(rest));
                    break;
                default:
                    output.WriteLine($"unknown command: {words[0]}");
                    break;
            }

            return true;
        }

        /// <summary>
        /// Begin, drag and end drag from one object to a screen point, a frame between each.
        /// </summary>
        public static void Drag(GameObject from, Vector2 to)
        {
            // One PointerEventData is reused, so the drag and end-drag handlers see the position
            // moved to the drop point.
            var data = new PointerEventData { position = ScreenPoint(from) };
            ExecuteEvents.Execute(from, data, ExecuteEvents.beginDragHandler);
            Host.Frame();
            data.position = to;
            ExecuteEvents.Execute(from, data, ExecuteEvents.dragHandler);
            Host.Frame();
            ExecuteEvents.Execute(from, data, ExecuteEvents.endDragHandler);
            Host.Frame();
        }

        public static Vector2 ScreenPoint(GameObject target)
        {
            // The depth returned by WorldToScreenPoint is dropped when the Vector3 converts to
            // Vector2.
            return Camera.main.WorldToScreenPoint(target.transform.position);
        }

        public static GameObject Find(string path, TextWriter output)
        {
            // GameObject.Find returns only active objects, hence the wording of the message.
            var found = GameObject.Find(path);
            if (found == null)
                output.WriteLine($"no active object at '{path}'");
            return found;
        }

        /// <summary>
        /// Each active object under the path (every root when empty), indented, with its texts, sprite
        /// names and the clips that play.
        /// </summary>
        public static string Show(string path)
        {
            var text = new StringBuilder();
            if (path.Length == 0)
            {
                // Roots whose own active flag is off are skipped, together with everything under
                // them.
                foreach (var root in Host.Roots.Where(x => x.activeSelf))
                    Show(root.transform, 0, text);
            }
            else if (GameObject.Find(path) is GameObject found)
            {
                Show(found.transform, 0, text);
            }
            else
            {
                text.AppendLine($"no active object at '{path}'");
            }

            return text.ToString();
        }

        private static void Show(Transform item, int depth, StringBuilder text)
        {
            // An inactive object hides its whole subtree, because the recursion stops here.
            if (!item.gameObject.activeSelf) return;
            // Two spaces per level, so an object at depth 2 is indented four spaces; texts follow
            // in quotes, sprite names in brackets and playing clips in parentheses.
            text.Append(' ', depth * 2).Append(item.name);
            foreach (var textMesh in item.GetComponents<TextMesh>()) text.Append($" \"{textMesh.text}\"");
            foreach (var uiText in item.GetComponents<UnityEngine.UI.Text>()) text.Append($" \"{uiText.text}\"");
            foreach (var tmp in item.GetComponents<TMPro.TextMeshPro>()) text.Append($" \"{tmp.text}\"");
            foreach (var sprite in item.GetComponents<SpriteRenderer>())
                if (sprite.sprite != null) text.Append($" [{sprite.sprite.name}]");
            foreach (var image in item.GetComponents<UnityEngine.UI.Image>())
                if (image.sprite != null) text.Append($" [{image.sprite.name}]");
            foreach (var source in item.GetComponents<AudioSource>())
                if (source.isPlaying) text.Append($" ({source.clip.name})");
            text.AppendLine();
            for (int i = 0; i < item.childCount; i++)
                Show(item.GetChild(i), depth + 1, text);
        }
    }
}
