// The example's scene-building helpers: what the Unity editor does when a scene or prefab is saved with
// objects in it and their inspector fields set.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
    /// An inactive root; the builder wires it, then activates it so Awake runs on the finished scene.
    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(Transform parent, string name, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(Transform parent, string name, bool ui = false) where T : Component
    {
        return Child(parent, name, ui).AddComponent<T>();
    }

    public static RectTransform UI(Transform parent, string name, float x = 0, float y = 0)
    {
        var rt = (RectTransform)Child(parent, name, true).transform;
        rt.anchoredPosition = new Vector2(x, y);
        return rt;
    }

    /// The main camera (orthographic, 100 pixels a unit on a 768x1136 screen) and a canvas tagged
    /// "Canvas" whose UI units are pixels.
    public static RectTransform CameraAndCanvas(Transform root)
    {
        var cam = Add<Camera>(root, "Main Camera");
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 5.68f;
        cam.transform.position = new Vector3(0, 0, -10);
        var canvas = Add<Canvas>(root, "Canvas", true);
        canvas.tag = "Canvas";
        canvas.transform.localScale = Vector3.one * 0.01f;
        return (RectTransform)canvas.transform;
    }

    /// A popup prefab's root with T, its mask and its container (BasePopUp's own fields; Fill leaves them).
    public static T Popup<T>(string name) where T : BasePopUp
    {
        var root = Root(name);
        root.AddComponent<RectTransform>();
        var p = root.AddComponent<T>();
        p.mask = Add<Image>(root.transform, "mask", true);
        p.container = UI(root.transform, "container");
        p.animDisables = new Graphic[0];
        return p;
    }

    /// A raycast image whose Button (or button of type T) click calls onClick.
    public static Image Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick, float x = 0, float y = 0)
    {
        return Button<Button>(parent, name, onClick, x, y);
    }

    public static Image Button<T>(Transform parent, string name, UnityEngine.Events.UnityAction onClick, float x = 0, float y = 0) where T : Button
    {
        var image = UI(parent, name, x, y).gameObject.AddComponent<Image>();
        image.gameObject.AddComponent<T>().onClick.AddListener(onClick);
        return image;
    }

    /// A drop zone: a world box collider (UI units under the canvas), with its points as children.
    public static BoxCollider2D Zone(Transform parent, string name, float x, float y, float w, float h, params Vector2[] points)
    {
        var zone = Add<BoxCollider2D>(parent, name, parent is RectTransform);
        zone.transform.localPosition = new Vector3(x, y);
        zone.size = new Vector2(w, h);
        for (int i = 0; i < points.Length; i++)
            Child(zone.transform, "point" + i).transform.localPosition = points[i];
        return zone;
    }

    /// A dragged UI tool (image, UGUIDrag, tool T) whose drag start and end call begin and end.
    public static T Tool<T>(Transform parent, string name, float x, float y, Action begin = null, Action end = null) where T : BaseTool
    {
        var image = UI(parent, name, x, y).gameObject.AddComponent<Image>();
        var drag = image.gameObject.AddComponent<UGUIDrag>();
        if (begin != null)
            drag.OnBeginDragAction += (d, e) => begin();
        if (end != null)
            drag.OnEndDragAction += (d, e) => end();
        var tool = image.gameObject.AddComponent<T>();
        tool.drager = drag;
        return tool;
    }

    /// A CollisionTriggerTool over the given zones whose hover calls onHover.
    public static CollisionTriggerTool Trigger(Transform parent, string name, float x, float y, UnityEngine.Events.UnityAction<CollisionTriggerTool> onHover, params Collider2D[] zones)
    {
        var tool = Tool<CollisionTriggerTool>(parent, name, x, y);
        tool.targetColliders = zones;
        tool.onHover.AddListener(onHover);
        return tool;
    }

    /// A lock (NAMELock, showing) on a tool or icon whose content is still to be bought.
    public static GameObject Lock(Component owner)
    {
        return UI(owner.transform, owner.name + "Lock").gameObject;
    }

    /// A talk UI (inactive): left and right bubbles (each a text and an image inside it) and the next button.
    public static TalkUIController Talk(Transform parent)
    {
        var t = Add<TalkUIController>(parent, "talkUI", true);
        t.left = UI(t.transform, "left", -150, -300).gameObject;
        t.leftText = Add<Text>(t.left.transform, "leftText", true);
        t.leftImage = Add<RawImage>(t.left.transform, "leftImage", true);
        t.right = UI(t.transform, "right", 150, -300).gameObject;
        t.rightText = Add<Text>(t.right.transform, "rightText", true);
        t.rightImage = Add<RawImage>(t.right.transform, "rightImage", true);
        t.btnNext = Button(t.transform, "btnNext", t.OnClickNext, 300, -450).gameObject;
        t.left.SetActive(false);
        t.right.SetActive(false);
        t.btnNext.SetActive(false);
        t.gameObject.SetActive(false);
        return t;
    }

    /// Fills every empty object field of c (public or [SerializeField]) with a new child named after the
    /// field: UI types (Graphic, RectTransform) under ui, the rest under world; Material fields get a
    /// new material.
    public static void Fill(Component c, Transform world, Transform ui = null)
    {
        for (var type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(BasePopUp) && type != null; type = type.BaseType)
        {
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    continue;
                var value = f.GetValue(c) as UnityEngine.Object;
                if (value != null)
                    continue;
                bool isUI = typeof(Graphic).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(RectTransform);
                if (f.FieldType == typeof(Material))
                    f.SetValue(c, new Material(Shader.Find("Sprites/Default")) { name = f.Name });
                else if (f.FieldType == typeof(GameObject))
                    f.SetValue(c, Child(world, f.Name));
                else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(RectTransform))
                    f.SetValue(c, Child(isUI && ui != null ? ui : world, f.Name, isUI).transform);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(c, Child(isUI && ui != null ? ui : world, f.Name, isUI).AddComponent(f.FieldType));
            }
        }
    }

    public static BasePageManager.Asset Asset(string path, BasePageManager.AssetType type)
    {
        return new BasePageManager.Asset { folder = BasePageManager.AssetPath.StreamingAssets, type = type, path = path };
    }
}
