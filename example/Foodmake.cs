// The example's food-making page (level 3): the FoodmakePage scene and its JuicePopup prefab.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the page's root, camera and canvas, then a manager whose view controller is created
    /// inactive; nothing in this builder activates it.
    /// </summary>
    static void FoodmakePage()
    {
        var root = Kit.Root("FoodmakePage");
        var canvas = Kit.CameraAndCanvas(root.transform);
        var m = Kit.Add<FoodmakePageManager>(root.transform, "FoodmakePageManager");
        m.viewController = Kit.Add<FoodmakeViewController>(root.transform, "viewController");
        m.viewController.gameObject.SetActive(false);
        // Fill runs before KnitfLine exists, so any manager field still empty gets a fresh child
        // named after the field, never this line object; Graphic and RectTransform fields go under
        // the canvas.
        Kit.Fill(m, root.transform, canvas);
        // The line object carries both the LineRenderer and KnitfLineController on one GameObject
        // and is assigned to no manager field here.
        var line = Kit.Child(root.transform, "KnitfLine");
        line.AddComponent<LineRenderer>();
        line.AddComponent<KnitfLineController>();
        root.SetActive(true);
    }
}

public static partial class Prefabs
{
    /// The juice popup: every item waits off screen (x 653..759, the machine at -759) until its step
    /// slides it in; each dragged item's trigger tool calls its zone's handler.
    static GameObject JuicePopup()
    {
        var p = Kit.Popup<JuicePopup>("JuicePopup");
        var c = p.container;
        // The kettle's water starts hidden under the kettle.
        p.kettle = Img(c, "kettle", 653, -87);
        Kit.Child(p.kettle.transform, "water").SetActive(false);

        p.freezer = Img(c, "freezer", 757, -130);
        // The box sits on the freezer itself; the ice box's first trigger tool targets it.
        var freezerZone = Zone(p.freezer.transform, 300, 300);
        p.cover = Img(p.freezer.transform, "cover", -5, 70);
        p.cover.gameObject.SetActive(false);
        // Touch leaves the start button's UITouchScale disabled, so it ignores taps until
        // something enables it.
        p.startBtn = Touch(p.freezer.transform, "startBtn", 224, -72, p.OnClickStart).transform;

        p.progress = Kit.UI(c, "progress", 708, 350);
        Kit.Add<Animator>(p.progress, "progressBar", true).enabled = false;

        p.board = Img(c, "board", 759, -100).transform;
        // Each fruit's cut parts; the knife cuts the apple on its "appleCollider", the banana on itself.
        var apple = Fruit(c, "Apple", 2);
        // The apple's zone sits on a child at the apple's origin, while the banana's zone sits on
        // the banana itself; both are 150 units square, and the knife targets both.
        var appleZone = Zone(Kit.UI(apple, "appleCollider"), 150, 150);
        var banana = Fruit(c, "Banana", 4);
        var bananaZone = Zone(banana, 150, 150);
        // The order is apple, then banana; the bowl's fruit slots and the fruits' bowl tools both
        // follow it.
        p.fruit = new[] { apple, banana };

        p.machine = Img(c, "machine", -759, 0).transform;
        var machineZone = Zone(p.machine, 300, 400);
        p.juice = Img(p.machine, "juice", 0, 40);
        Img(p.machine, "machineCover", 0, 40).gameObject.SetActive(false);
        // Touch gets null so that the listener can capture btn, which exists only once Touch
        // returns.
        var btn = Touch(p.machine, "machineBtn", 50, -154, null);
        btn.onClick.AddListener(() => p.OnClickMachine(btn));
        p.machineBtn = btn.transform;
        // Group gives each animator two images, ice1 and ice2, 30 units left and right of its
        // origin.
        p.iceAnim = Group(p.machine, "iceAnim", "ice");
        p.fruitAnim = Group(p.machine, "fruitAnim", "fruit");

        p.cup = Img(c, "cup", 759, -50).transform;
        p.cup.gameObject.AddComponent<Animator>().enabled = false;
        // The machine's trigger tool and the straw's trigger tool share this one cup zone.
        var cupZone = Zone(p.cup, 200, 250);

        p.bowl = Img(c, "bowl", 759, 184).transform;
        var bowlZone = Zone(p.bowl, 200, 200);
        // The bowl holds one slot per fruit, named Apple and Banana, each scaled to zero so it
        // draws nothing until scaled up.
        var bowlFruit = Kit.UI(p.bowl, "fruit");
        foreach (var f in p.fruit)
            Kit.UI(bowlFruit, f.name).localScale = Vector3.zero;

        // The ice box holds the water's fill animation (first child) and the water on top.
        p.iceBox = Img(c, "IceBox", -90, -87);
        var iceBoxZone = Zone(p.iceBox.transform, 200, 200);
        var fill = Img(p.iceBox.transform, "ice", 0, 0);
        fill.gameObject.AddComponent<Animator>().enabled = false;
        Img(p.iceBox.transform, "Water", 0, 0);

        p.knitf = Img(c, "knitf", 759, 110).transform;
        // Unlike the other animators in this popup, the knife's animator stays enabled.
        p.knitf.gameObject.AddComponent<Animator>();
        p.straw = Img(c, "straw", 759, -54).transform;
        var particle = Kit.Add<ParticleSystem>(c, "particle1", true);
        particle.gameObject.SetActive(false);
        p.particle1 = particle;

        // Tool reuses any UGUIDrag already on the item, so the ice box's two calls share one drag
        // and add two trigger tools, one over the freezer and one over the machine; each call sets
        // drag.enabled, so the last call's value holds.
        Tool(p.kettle, true, p.OnHoverIceBox, iceBoxZone);
        Tool(p.iceBox, false, p.OnHoverFreezer, freezerZone);
        Tool(p.iceBox, false, p.OnHoverMachine, machineZone);
        Tool(p.knitf, true, p.OnHoverFruit, appleZone, bananaZone);
        foreach (var f in p.fruit)
            Tool(f, false, p.OnHoverBowl, bowlZone);
        Tool(p.bowl, false, p.OnHoverMachine, machineZone);
        Tool(p.machine, false, p.OnHoverCup, cupZone);
        Tool(p.straw, true, p.OnHoverStraw, cupZone);

        Kit.Button(c, "btnClose", p.PopupClose, 300, 450);
        // With c as both world and UI parent, every popup field left empty gets its placeholder
        // inside the container.
        Kit.Fill(p, c, c);
        return p.gameObject;
    }

    static Image Img(Transform parent, string name, float x, float y)
    {
        return Kit.UI(parent, name, x, y).gameObject.AddComponent<Image>();
    }

    static Transform Fruit(Transform parent, string name, int parts)
    {
        // Every fruit starts at the board's spot, with part1 to partN stacked at its origin: two
        // parts for the apple, four for the banana.
        var fruit = Img(parent, name, 759, -100).transform;
        var group = Kit.UI(fruit, "Parts");
        for (int i = 1; i <= parts; i++)
            Img(group, "part" + i, 0, 0);
        return fruit;
    }

    /// A trigger zone: a box collider of w x h UI units.
    static Collider2D Zone(Component on, float w, float h)
    {
        // The collider goes on the given object itself, sized in its local units; under the
        // canvas's 0.01 scale with no other scaling, 150 units spans 1.5 world units.
        var box = on.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        return box;
    }

    /// A touch button, off until its step wakes it.
    static UITouchScale Touch(Transform parent, string name, float x, float y, UnityAction onClick)
    {
        var t = Img(parent, name, x, y).gameObject.AddComponent<UITouchScale>();
        t.enabled = false;
        // A null onClick adds no listener.
        if (onClick != null)
            t.onClick.AddListener(onClick);
        return t;
    }

    /// An animator (off) over two images.
    static Animator Group(Transform parent, string name, string item)
    {
        var a = Kit.Add<Animator>(parent, name, true);
        a.enabled = false;
        Img(a.transform, item + "1", -30, 0);
        Img(a.transform, item + "2", 30, 0);
        return a;
    }

    /// A dragged item (its drag on or off) whose hover over the zones calls onHover.
    static void Tool(Component item, bool drag, UnityAction<CollisionTriggerTool> onHover, params Collider2D[] zones)
    {
        // GetComponent first, so an item that gets several tools keeps one drag.
        var d = item.GetComponent<UGUIDrag>();
        if (d == null)
            d = item.gameObject.AddComponent<UGUIDrag>();
        d.enabled = drag;
        var t = item.gameObject.AddComponent<CollisionTriggerTool>();
        t.drager = d;
        t.targetColliders = zones;
        t.onHover.AddListener(onHover);
    }
}
