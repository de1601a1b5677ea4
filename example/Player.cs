// The example's script player: finds Assets/, registers the scenes and prefabs, loads a scene and runs
// script lines against the engine stand-in's frame loop.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static string FindAssets()
    {
        // Walks up from the executable's directory through each parent. The first directory whose
        // Assets/StreamingAssets exists is returned.
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            var assets = Path.Combine(dir.FullName, "Assets");
            if (Directory.Exists(Path.Combine(assets, "StreamingAssets")))
                return assets;
        }
        // Reaching the filesystem root without a match throws.
        throw new DirectoryNotFoundException("Assets/ not found above " + AppContext.BaseDirectory);
    }

    public static void Setup(string assetsPath = null)
    {
        // The engine is reset before the path and registries are set, so a second Setup starts
        // clean.
        Engine.Reset();
        Engine.assetsPath = assetsPath ?? FindAssets();
        Engine.scenes = Scenes.registry;
        Engine.prefabs = Prefabs.registry;
    }

    public static void Play(string scene, TextReader script)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        // One frame runs after loading, before the first script line.
        Engine.Step();
        string line;
        // Reading stops at the end of the script or as soon as the engine quits.
        while (!Engine.quit && (line = script.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        // Splits on spaces and tabs, dropping empties. "drag comb hairZone 1.5" gives four words
        // with a hold of 1.5. Blank lines and lines starting with # are skipped.
        var w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        switch (w[0])
        {
            case "wait": Engine.Run(Seconds(w, 1)); break;
            case "click": Click(w[1]); break;
            case "drag": Drag(w[1], w[2], Seconds(w, 3)); break;
            case "show": Show(w[1]); break;
            default: Engine.log.WriteLine("unknown line: " + line); break;
        }
    }

    static float Seconds(string[] w, int i)
    {
        // A missing value means 0. InvariantCulture makes "0.5" parse the same under any locale; a
        // malformed number throws FormatException.
        return w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : 0f;
    }

    public static GameObject Find(string name, bool activeOnly = true)
    {
        // Searches inactive objects too, then filters. It returns null when no object matches.
        return UnityEngine.Object.FindObjectsOfType<Transform>(true)
            .Where(t => t.name == name && (!activeOnly || t.gameObject.activeInHierarchy))
            .Select(t => t.gameObject).FirstOrDefault();
    }

    static Vector2 ScreenPoint(GameObject go)
    {
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    /// A press reaches the named object only through an enabled Collider2D or a raycast Graphic, and
    /// never while a BlockLayer stands; otherwise it hits nothing (Input still sees it).
    static bool Press(string name, out Vector2 at)
    {
        var go = Find(name);
        at = Vector2.zero;
        if (go == null)
        {
            Engine.log.WriteLine(name + ": no such active object");
            return false;
        }
        // The screen point is kept even when the press will hit nothing, so the pointer position
        // still moves.
        at = ScreenPoint(go);
        GameObject target = go;
        var collider = go.GetComponent<Collider2D>();
        var graphic = go.GetComponent<Graphic>();
        bool ui = go.GetComponent<RectTransform>() != null;
        // While a BlockLayer exists, the press goes down as a UI press with no target.
        if (UnityEngine.Object.FindObjectOfType<BlockLayer>() != null)
        {
            Engine.log.WriteLine(name + ": press swallowed by BlockLayer");
            target = null;
            ui = true;
        }
        else if (!(collider != null && collider.enabled) && !(graphic != null && graphic.enabled && graphic.raycastTarget))
        {
            Engine.log.WriteLine(name + ": takes no pointer now");
            target = null;
        }
        // The down is followed by a frame so scripts see the press. Press returns true even with
        // no target, so the callers still release.
        Engine.PointerDown(target, at, ui);
        Engine.Step();
        return true;
    }

    public static void Click(string name)
    {
        Vector2 at;
        if (!Press(name, out at))
            return;
        // The release gets its own frame, so a click spans two frames after the press.
        Engine.PointerUp();
        Engine.Step();
    }

    public static void Drag(string name, string targetName, float hold)
    {
        // The target is checked first; if it is missing, nothing is pressed.
        var target = Find(targetName);
        if (target == null)
        {
            Engine.log.WriteLine(targetName + ": no such active object");
            return;
        }
        Vector2 from;
        if (!Press(name, out from))
            return;
        // The pointer follows the target while it moves (a view zooming in), as a player's finger would.
        const int moves = 8;
        for (int i = 1; i <= moves; i++)
        {
            Engine.PointerMove(Vector2.Lerp(from, ScreenPoint(target), i / (float)moves));
            Engine.Step();
        }
        // A hold of 0 puts end before the current time, so no extra frames run. `target` uses
        // Unity's bool test, so a destroyed target stops the following.
        for (float end = Time.time + hold - 0.001f; Time.time < end && !Engine.quit; Engine.Step())
            if (target && ScreenPoint(target) != (Vector2)Input.mousePosition)
                Engine.PointerMove(ScreenPoint(target));
        Engine.PointerUp();
        Engine.Step();
    }

    public static void Show(string name)
    {
        // Looks at inactive objects too and logs one line per component.
        var go = Find(name, false);
        if (go == null)
        {
            Engine.log.WriteLine(name + ": no such object");
            return;
        }
        foreach (var c in go.GetComponents<Component>())
            Engine.log.WriteLine(Describe(c));
    }

    static string Describe(Component c)
    {
        var s = new StringBuilder(c.name + " " + c.GetType().Name + ":");
        s.Append(" active=" + c.gameObject.activeInHierarchy);
        if (c is Behaviour b)
            s.Append(" enabled=" + b.enabled);
        if (c is Renderer r)
            s.Append(" enabled=" + r.enabled);
        if (c is Transform t)
            s.Append(" position=" + t.position + " scale=" + t.localScale);
        if (c is SpriteRenderer sr)
            s.Append(" sprite=" + Name(sr.sprite) + " alpha=" + F(sr.color.a));
        if (c is Image im)
            s.Append(" sprite=" + Name(im.sprite));
        if (c is RawImage ri)
            s.Append(" texture=" + Name(ri.texture));
        if (c is Graphic g)
            s.Append(" alpha=" + F(g.color.a) + " raycastTarget=" + g.raycastTarget);
        if (c is Animator a)
            s.Append(" state=" + a.currentState);
        if (c is LineRenderer lr)
            for (int i = 0; i < lr.positionCount; i++)
                s.Append(" line" + i + "=" + lr.GetPosition(i));
        // Public bool, int, float and string fields are listed only for MonoBehaviours from the
        // same assembly as BlockLayer.
        if (c is MonoBehaviour && c.GetType().Assembly == typeof(BlockLayer).Assembly)
            foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(bool) || f.FieldType == typeof(int) || f.FieldType == typeof(float) || f.FieldType == typeof(string))
                    s.Append(" " + f.Name + "=" + Convert.ToString(f.GetValue(c), CultureInfo.InvariantCulture));
        if (c is BaseTool || c is ToolIconButton)
            s.Append(" isLocked=" + (c is BaseTool tool ? tool.isLocked : ((ToolIconButton)c).isLocked));
        return s.ToString();
    }

    static string Name(UnityEngine.Object o)
    {
        // UnityEngine.Object's == makes destroyed objects print "none" as well. A sprite with an
        // empty name shows its texture's name.
        return o == null ? "none" : o is Sprite s && s.name == "" ? s.texture.name : o.name;
    }

    static string F(float v)
    {
        // Up to two decimals, trimmed: 0.5 gives "0.5", 1 gives "1" and 0.333 gives "0.33".
        return v.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
