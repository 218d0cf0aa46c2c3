// The start: does the host's part of the engine and no more. It loads scene 0, then reads one command a line
// (scene, click, type, drag, wait, show; see README) and runs one frame after each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Set once the scene builders are registered, so later Start calls skip Register.
    /// </summary>
    static bool registered;

    /// <summary>
    /// Reading stops when standard input ends. Each command's output is written as is, because
    /// Run's messages carry their own newline.
    /// </summary>
    public static void Main()
    {
        Start();
        SceneManager.LoadScene(0);
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    public static void Start()
    {
        if (!registered)
        {
            Scenes.Register();
            registered = true;
        }
    }

    public static string Run(string line)
    {
        // The line splits into at most three words, so typed text keeps its spaces: "type
        // Canvas/Field hi there" gives words[2] = "hi there". Paths therefore cannot contain
        // spaces.
        string[] words = line.Trim().Split(' ', 3);
        string output = "";
        // Any failure in a command, such as a missing word, a bad number or no active target,
        // becomes its message as the output.
        try
        {
            switch (words[0])
            {
                case "scene":
                    SceneManager.LoadScene(words[1]);
                    break;
                case "click":
                    Active<Button>(words[1]).onClick.Invoke();
                    break;
                case "type":
                    InputField field = Active<InputField>(words[1]);
                    // "type" with no text appends nothing but still requires an active InputField.
                    foreach (char c in words.Length > 2 ? words[2] : "")
                    {
                        field.Append(c);
                    }
                    break;
                case "drag":
                    // Only the dragged item must be active; the target is looked up without
                    // checks, so a missing target is null and Drag skips the drop.
                    Drag(Active<Transform>(words[1]).gameObject, Find(words[2]));
                    break;
                case "wait":
                    // The seconds are turned into frames: if deltaTime were 0.02, "wait 1" steps
                    // 50 frames, plus the frame every command gets. A negative time steps none.
                    for (int i = (int)Math.Round(float.Parse(words[1]) / Engine.deltaTime); i > 0; i--)
                    {
                        Engine.Step();
                    }
                    break;
                case "show":
                    output = Show();
                    break;
                default:
                    output = "unknown command: " + words[0] + "\n";
                    break;
            }
        }
        catch (Exception e)
        {
            output = e.Message + "\n";
        }
        // This frame runs after every command, including unknown or failed ones.
        Engine.Step();
        return output;
    }

    // As the event system does: begin drag and drag on the item, drop on the target, end drag on the item.
    static void Drag(GameObject item, GameObject target)
    {
        var pointer = new PointerEventData();
        item.GetComponents<IBeginDragHandler>().ToList().ForEach(h => h.OnBeginDrag(pointer));
        item.GetComponents<IDragHandler>().ToList().ForEach(h => h.OnDrag(pointer));
        target?.GetComponents<IDropHandler>().ToList().ForEach(h => h.OnDrop(pointer));
        item.GetComponents<IEndDragHandler>().ToList().ForEach(h => h.OnEndDrag(pointer));
    }

    /// <summary>
    /// Lists a GameObject's children in transform order, the order Find's "#n" indexes and Show
    /// prints.
    /// </summary>
    static List<GameObject> Children(GameObject go) => Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).ToList();

    /// <summary>
    /// A path segment is the name when it is unique among the siblings, otherwise "#" and the
    /// index: two "Save" children at indexes 2 and 5 print as "#2" and "#5".
    /// </summary>
    static string Step(GameObject go, List<GameObject> siblings) => siblings.Count(s => s.name == go.name) > 1 ? "#" + siblings.IndexOf(go) : go.name;

    /// <summary>
    /// Walks the '/'-separated path from Engine.Roots, matching "#n" by index and any other segment
    /// by the first equal name. It returns null as soon as a segment misses, including an index
    /// past the end. Inactive objects are found too; Active filters them.
    /// </summary>
    public static GameObject Find(string path)
    {
        List<GameObject> level = Engine.Roots.ToList();
        GameObject found = null;
        foreach (string step in path.Split('/'))
        {
            found = step.StartsWith("#") ? level.ElementAtOrDefault(int.Parse(step.Substring(1))) : level.FirstOrDefault(g => g.name == step);
            if (found == null)
            {
                return null;
            }
            level = Children(found);
        }
        return found;
    }

    static T Active<T>(string path)
    {
        GameObject go = Find(path);
        // Active needs the object to be found, active in the hierarchy and holding a T.
        if (go == null || !go.activeInHierarchy || go.GetComponent<T>() == null)
        {
            throw new ArgumentException("no active " + typeof(T).Name + " at " + path);
        }
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Prints the roots and their descendants depth first, with paths built by Step so each printed
    /// path can be fed back into Find.
    /// </summary>
    static string Show()
    {
        var output = new StringBuilder();
        List<GameObject> roots = Engine.Roots.ToList();
        roots.ForEach(root => Show(root, Step(root, roots), output));
        return output.ToString();
    }

    static void Show(GameObject go, string path, StringBuilder output)
    {
        // activeSelf is enough here because an inactive parent already stops the recursion, hiding
        // the whole subtree.
        if (!go.activeSelf)
        {
            return;
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            // Only these component kinds print. Text and Image show only when enabled and
            // AudioSource only while playing, while InputField and Button show regardless. An
            // object with several matching components prints one line for each.
            string shown = c is Text text && text.enabled ? "[Text] " + text.text
                : c is InputField field ? "[InputField] " + field.text
                : c is Button ? "[Button]"
                : c is Image image && image.enabled ? "[Image]"
                : c is AudioSource source && source.isPlaying ? "[AudioSource] " + source.clip?.name
                : null;
            if (shown != null)
            {
                output.Append(path).Append(' ').AppendLine(shown);
            }
        }
        List<GameObject> children = Children(go);
        children.ForEach(child => Show(child, path + "/" + Step(child, children), output));
    }
}
