// The example's dress-up page (level 5): its scene and its eye and lipstick popup prefabs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void DressupPage()
    {
        var root = Kit.Root("DressupPage");
        var canvas = Kit.CameraAndCanvas(root.transform);
        var m = Kit.Add<DressupPageManager>(root.transform, "DressupPageManager");

        // The view waits inactive for the manager. Bella comes in from the left: at her local x -8.19
        // she stands mid-screen.
        var view = m.gameViewController = Kit.Add<DressupGameViewController>(root.transform, "DressupGameView");
        view.gameObject.SetActive(false);
        view.transform.position = new Vector3(8.19f, 0, 0);
        view.container = Kit.Child(view.transform, "container").transform;
        view.bella = Kit.Add<Animator>(view.container, "bella").transform;
        // Bella starts at world x 8.19 − 16 = −7.81, past the left edge: the camera's half-width
        // is 5.68 × 768 / 1136 = 3.84 units, so she is off-screen until she moves.
        view.bella.localPosition = new Vector3(-16, 0, 0);
        var bella = view.bella;
        view.preLoadTextures = new[]
        {
            Kit.Asset("Level5/face5.png", BasePageManager.AssetType.Texture2D),
            Kit.Asset("Level5/hair/1.png", BasePageManager.AssetType.Sprite),
            Kit.Asset("Level5/hair/11.png", BasePageManager.AssetType.Sprite),
        };
        // Three SpriteRenderers stacked on one point above her head; they differ only by name.
        view.hairs = new Transform[3];
        for (int i = 0; i < 3; i++)
            view.hairs[i] = At(Kit.Add<SpriteRenderer>(bella, "hair" + i), 0.27f, 3.11f);
        // At returns the Transform, so GetComponent recovers the painter. This hair canvas is what
        // the hairLight ScribbleTool paints below.
        view.hair = At(Kit.Add<RenderTexturePainter>(bella, "hair"), 0.22f, 3.45f).GetComponent<RenderTexturePainter>();
        view.hair.canvasSize = new Vector2(1.6f, 1f);
        view.hair.brushSize = 1.2f;
        view.blusher = At(Kit.Add<SpriteRenderer>(bella, "blusher"), 0.27f, 2.6f).GetComponent<SpriteRenderer>();
        view.cloth = At(Kit.Add<SpriteRenderer>(bella, "cloth"), 0.3f, 0.65f).GetComponent<SpriteRenderer>();
        // The colour buttons sit in a column under this panel at y −110, −220 and −330.
        view.hairColorTool = Kit.UI(canvas, "hairColorTool", 300, 300).gameObject;
        for (int i = 1; i <= 3; i++)
        {
            // C# closures share a for loop's variable, so each button needs its own copy. Without
            // it, every button would pass "4", the value i has once the loop ends.
            string color = i.ToString();
            Kit.Button(view.hairColorTool.transform, "hairColor" + i, () => view.ChangeHairColor(color), 0, -110 * i);
        }
        // Fill skips fields that already hold an object, so it runs after the explicit assignments
        // above. It only creates what is still empty: UI-typed fields under the canvas, the rest
        // under bella.
        Kit.Fill(view, bella, canvas);

        var ui = m.uiController = Kit.Add<MakeupUIController>(canvas, "MakeupUIController", true);
        // −384 is the canvas's left edge, since the screen is 768 pixels wide and UI units are
        // pixels.
        var left = Kit.UI(canvas, "left", -384);
        ui.firstBar = Kit.UI(left, "firstBar", -90);
        // The background is created first so it is child 0 and each tool's sibling index is its
        // bar index + 1.
        Kit.UI(ui.firstBar, "barBg");
        var comb = BarTool<CollisionTriggerTool>(ui.firstBar, "comb", 0);
        // A plain zone with no points: the comb only needs to hover over it.
        comb.targetColliders = new Collider2D[] { Zone(bella, "hairZone", 0.27f, 3.4f, 2f, 1.2f, false) };
        comb.onHover.AddListener(view.OnHoverHair);
        var light = BarTool<ScribbleTool>(ui.firstBar, "hairLight", 1);
        // The scribble tool paints into the hair painter built above.
        light.painterCanvas = view.hair;
        light.onComplete.AddListener(view.OnHairLightComplete);
        // Indices 2 to 6 continue the column at y 190, 60, −70, −200 and −330.
        ZoneTool(ui.firstBar, "eyeTool", 2, Zone(bella, "eyeZone", 0.27f, 2.9f, 1.6f, 0.5f, true), view.OnHoverEyeshadowZone);
        ZoneTool(ui.firstBar, "blusherTool", 3, Zone(bella, "blusherZone", 0.27f, 2.55f, 1.6f, 0.4f, true), view.OnHoverBlusherZone);
        ZoneTool(ui.firstBar, "mouthTool", 4, Zone(bella, "mouthZone", 0.27f, 2.25f, 0.8f, 0.3f, true), view.OnHoverMouthZone);
        ZoneTool(ui.firstBar, "clothTool", 5, Zone(bella, "clothZone", 0.3f, 0.65f, 2.4f, 3f, true), view.OnHoverClothZone);
        // The face mask ignores which tool hovered and only reports completion.
        ZoneTool(ui.firstBar, "faceMaskTool", 6, Zone(bella, "faceZone", 0.27f, 2.7f, 1.6f, 1.6f, false), t => view.FaceMaskComplete());
        ui.blusherIcons = Icons(ui.transform, "blusherIcons", go => view.ChangeBlusher(go));
        ui.clothIcons = Icons(ui.transform, "clothIcons", go => view.ChangeCloth(go));
        // The ui controller's own empty fields go under a "side" panel 180 pixels left of centre.
        Kit.Fill(ui, root.transform, Kit.UI(canvas, "side", -180));
        Kit.Fill(m, root.transform, canvas);
        // The root is activated last, so every component wakes on a fully wired scene.
        root.SetActive(true);
    }

    static Transform At(Component c, float x, float y)
    {
        // Returns the Transform, not the component, so callers chain GetComponent or store it
        // directly.
        c.transform.localPosition = new Vector3(x, y, 0);
        return c.transform;
    }

    /// A zone on bella; a touring zone has four child points the tool visits.
    static BoxCollider2D Zone(Transform bella, string name, float x, float y, float w, float h, bool points)
    {
        // The points sit at a quarter of the size from the centre, clockwise from top-left. For
        // eyeZone (1.6 × 0.5) that gives (−0.4, 0.125), (0.4, 0.125), (0.4, −0.125) and (−0.4,
        // −0.125). An empty array gives a zone with no point children.
        return Kit.Zone(bella, name, x, y, w, h, points ? new[] { new Vector2(-w / 4, h / 4), new Vector2(w / 4, h / 4),
            new Vector2(w / 4, -h / 4), new Vector2(-w / 4, -h / 4) } : new Vector2[0]);
    }

    /// A tool icon of the first bar (child index + 1, after the bar's background) that drags itself.
    static T BarTool<T>(RectTransform bar, string name, int index) where T : BaseTool
    {
        // Tools step down by 130 pixels from y 450: index 0 is at 450 and index 6 at −330.
        return Kit.Tool<T>(bar, name, 0, 450 - 130 * index);
    }

    static CollisionTriggerTool ZoneTool(RectTransform bar, string name, int index, Collider2D zone, UnityEngine.Events.UnityAction<CollisionTriggerTool> onHover)
    {
        // Uses the same column spacing as BarTool, so indices from both helpers share one layout.
        return Kit.Trigger(bar, name, 0, 450 - 130 * index, onHover, zone);
    }

    /// A parked, inactive second bar of three icon buttons icon_0..icon_2, each passing itself; icon_2 is locked.
    static RectTransform Icons(Transform parent, string name, System.Action<GameObject> onClick)
    {
        // 2000,2000 puts the bar far off the canvas until something moves and shows it.
        var bar = Kit.UI(parent, name, 2000, 2000);
        bar.sizeDelta = new Vector2(140, 600);
        for (int i = 0; i < 3; i++)
        {
            // icon is declared before the button so the click lambda can read it. It is read at
            // click time, when it already holds the button's GameObject.
            GameObject icon = null;
            icon = Kit.Button<ToolIconButton>(bar, "icon_" + i, () => onClick(icon), 0, 200 - 200 * i).gameObject;
            // Only the third icon gets a lock child.
            if (i == 2)
                icon.GetComponent<ToolIconButton>().lockIcon = Kit.Lock(icon.transform);
        }
        bar.gameObject.SetActive(false);
        return bar;
    }
}

public static partial class Prefabs
{
    /// Eye make-up: the eyeshadow canvas, the picked sticker, eyelash and decoration, and rows of
    /// icons whose pictures are the colours and parts.
    static GameObject MakeupEyePopup()
    {
        var p = Kit.Popup<MakeupEyePopupController>("MakeupEyePopup");
        // The painter sits on a RawImage, which displays its canvas.
        p.eyeshadowPaint = Kit.Add<RawImage>(p.container, "eyeshadowPaint", true).gameObject.AddComponent<RenderTexturePainter>();
        ((RectTransform)p.eyeshadowPaint.transform).anchoredPosition = new Vector2(0, 150);
        // Canvas and brush are in UI pixels here, unlike the world-unit hair painter on the page.
        p.eyeshadowPaint.canvasSize = new Vector2(400, 200);
        p.eyeshadowPaint.brushSize = 60;
        // Fill runs before the icon loop; the icons are not fields, so it never sees them.
        Kit.Fill(p, p.container, p.container);
        // rows and picks are parallel arrays: row r's icons call picks[r].
        string[] rows = { "shadow", "eyelash", "sticker", "deco" };
        UnityEngine.Events.UnityAction<GameObject>[] picks = { p.ChangeEyeshadowColor, p.ChangeEyelash, p.ChangeSticker, p.ChangeDeco };
        // Four groups of two: x −250, −100, 50 and 200, with each group's two icons at y −150 and
        // −270. The "rows" are laid out as columns.
        for (int r = 0; r < 4; r++)
        {
            for (int i = 0; i < 2; i++)
            {
                // This is a per-iteration copy, because every lambda would otherwise see r after
                // the loop ends (4) and index past picks.
                var pick = picks[r];
                Image icon = null;
                icon = Kit.Button(p.container, rows[r] + "_" + i, () => pick(icon.gameObject), -250 + 150 * r, -150 - 120 * i);
                // The icon's picture comes from Resources under its own name, for example
                // Level5/eyepopup/shadow_0.
                icon.sprite = Resources.Load<Sprite>("Level5/eyepopup/" + icon.name);
            }
        }
        Kit.Button(p.container, "btnClose", p.Close, 300, 400);
        return p.gameObject;
    }

    /// Lipstick: the lips' canvas with the stroke canvas over it, three bar buttons for the
    /// lipstick, mouth-stick and sticker bars, and the colour icons (color_i, stick_i).
    static GameObject MakeupMouthPopup()
    {
        var p = Kit.Popup<MakeupLisptickPopupController>("MakeupMouthPopup");
        p.mouthContainer = Kit.UI(p.container, "mouthContainer", 0, 150);
        p.lisptickPaint = Kit.Add<RenderTexturePainter>(p.mouthContainer, "lisptickPaint", true);
        // The stroke canvas is added second, so it draws over the lips' painter; only this one
        // gets a RawImage.
        p.templisptickPaint = Kit.Add<RawImage>(p.mouthContainer, "templisptickPaint", true).gameObject.AddComponent<RenderTexturePainter>();
        foreach (var paint in new[] { p.lisptickPaint, p.templisptickPaint })
        {
            paint.canvasSize = new Vector2(400, 200);
            paint.brushSize = 60;
        }
        p.secondContent = Kit.UI(p.container, "secondContent", 0, -300);
        p.lisptickIcon = Bar(p, "lisptickIcon", "color_", p.ChangeLipstickColor);
        p.stickercolorIcons = Bar(p, "stickercolorIcons", "stick_", p.ChangeMouthstickColor);
        // A null icon prefix ends Bar's loop at once, so the sticker bar is created empty.
        p.tiezhiIcons = Bar(p, "tiezhiIcons", null, null);
        // The three bar buttons sit on one row at y −450: x −250, 0 and 250.
        Kit.Button(p.container, "btnLipstick", () => p.ShowSecondBar(p.lisptickIcon), -250, -450);
        Kit.Button(p.container, "btnMouthstick", () => p.ShowSecondBar(p.stickercolorIcons), 0, -450);
        Kit.Button(p.container, "btnTiezhi", () => p.ShowSecondBar(p.tiezhiIcons), 250, -450);
        Kit.Fill(p, p.container, p.container);
        // handTip gets no value above; this relies on Fill having created it, so the line stays
        // after Fill.
        p.handTip.gameObject.SetActive(false);
        Kit.Button(p.container, "btnClose", p.Close, 300, 400);
        return p.gameObject;
    }

    static RectTransform Bar(BasePopUp p, string name, string icon, UnityEngine.Events.UnityAction<GameObject> onClick)
    {
        // Bars go under the popup's container, not under secondContent.
        var bar = Kit.UI(p.container, name);
        bar.sizeDelta = new Vector2(600, 140);
        // The null check sits in the loop condition, so a null prefix produces no icons rather
        // than names like "0".
        for (int i = 0; icon != null && i < 3; i++)
        {
            GameObject go = null;
            // go is assigned before any click, so the lambda passes the icon's own GameObject.
            // Icons sit at x −200, 0 and 200.
            go = Kit.Button<ToolIconButton>(bar, icon + i, () => onClick(go), -200 + 200 * i).gameObject;
            if (i == 2)
                go.GetComponent<ToolIconButton>().lockIcon = Kit.Lock(go.transform);
        }
        return bar;
    }
}
