// The host's part, which Unity does: loads the first scene, runs the engine and reads typed commands.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Register must run before Load, because Load looks the scene up by name. Each Run(0.1) is
    /// five 0.02 s frames: one run follows the load and one follows every command, until input ends
    /// or a line reads "quit".
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("menue");
        Engine.Run(0.1f);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Execute(line.Trim());
            Engine.Run(0.1f);
        }
    }

    public static void Execute(string line)
    {
        // Splits at the first space only: "drag A 300 200" gives "drag" and "A 300 200".
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "show": foreach (GameObject root in Engine.Roots) Show(root.transform, 0); break;
            case "click": if (!Click(rest)) Console.WriteLine("no button " + rest); break;
            // Spaces are skipped and every other character is typed on its own, so "ca t" tries c,
            // then a, then t.
            case "type": foreach (char c in rest.Where(c => c != ' ')) if (!Type(c)) Console.WriteLine("no tile or key " + c); break;
            case "drag":
                string[] args = rest.Split(' ');
                if (args.Length < 3 || !Drag(args[0], float.Parse(args[1]), float.Parse(args[2]))) Console.WriteLine("no tile " + rest);
                break;
            case "wait": Engine.Run(float.Parse(rest)); break;
            case "": break;
            default: Console.WriteLine("commands: show, click NAME, type LETTERS, drag LETTER X Y, wait SECONDS, quit"); break;
        }
    }

    static void Show(Transform t, int depth)
    {
        // The check is activeSelf, so an inactive object hides its whole subtree from the listing.
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        Button button = t.GetComponent<Button>();
        Sprite sprite = t.GetComponent<Image>()?.sprite ?? t.GetComponent<SpriteRenderer>()?.sprite;
        Console.WriteLine(new string(' ', depth * 2) + t.gameObject.name + (text != null ? " \"" + text.text + "\"" : string.Empty)
            + (button != null ? button.interactable ? " [button]" : " [button, off]" : string.Empty)
            + (t.GetComponent<letterController>() != null ? " at " + t.position : string.Empty)
            + (sprite != null ? " sprite " + sprite.name : string.Empty));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1);
    }

    static System.Collections.Generic.IEnumerable<GameObject> Active(Transform t)
    {
        if (!t.gameObject.activeSelf) yield break;
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (GameObject go in Active(t.GetChild(i))) yield return go;
    }

    /// <summary>
    /// Roots are copied to a list when this is called. Their children are then walked lazily, depth
    /// first, and inactive subtrees are skipped.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<GameObject> ActiveObjects() => Engine.Roots.ToList().SelectMany(r => Active(r.transform));

    // A button whose child "cover" is showing is covered: the cover catches the tap.
    static bool Press(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        if (button == null || !button.interactable || button.transform.Find("cover")?.gameObject.activeSelf == true) return false;
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// Any stops at the first press that succeeds, so a name shared by several active buttons
    /// presses only the first of them that accepts the tap.
    /// </summary>
    public static bool Click(string name) => ActiveObjects().Where(go => go.name == name).Any(Press);

    static GameObject Tile(string letter) =>
        ActiveObjects().FirstOrDefault(go => go.GetComponent<letterController>()?.letterValue == letter.ToUpper());

    public static bool Type(char c)
    {
        GameObject tile = Tile(c.ToString());
        // Tries a tile first. If there is none, it clicks the key button named by the uppercase
        // letter, so "a" presses tile A or else key "A".
        return tile != null ? Press(tile) : Click(c.ToString().ToUpper());
    }

    /// <summary>
    /// Runs one drag in order: begin, move the mouse to (x, y), drag, run five frames, then end.
    /// </summary>
    public static bool Drag(string letter, float x, float y)
    {
        dragHandler drag = Tile(letter)?.GetComponent<dragHandler>();
        if (drag == null) return false;
        var data = new PointerEventData { position = new Vector2(x, y) };
        drag.OnBeginDrag(data);
        Input.mousePosition = new Vector3(x, y, 0);
        drag.OnDrag(data);
        Engine.Run(0.1f);
        drag.OnEndDrag(data);
        return true;
    }
}
