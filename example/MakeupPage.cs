// The example's makeup page (level 1): its scene and the popups only it opens.
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MakeupPage()
    {
        var root = Kit.Root("MakeupPage");
        var canvas = Kit.CameraAndCanvas(root.transform);
        var m = Kit.Add<MakeupPageManager>(root.transform, "MakeupPageManager");

        // The game view: bella slides in to x 0.45 inside the container the tools zoom; her zones
        // move with her (the mouth ends at the drink's world point by the mouth).
        var view = m.gameViewController = Kit.Add<MakeupGameViewController>(root.transform, "gameView");
        // The view stays inactive until the manager turns it on.
        view.gameObject.SetActive(false);
        view.preLoadTextures = new[] { Kit.Asset("Level1/bg.jpg", BasePageManager.AssetType.Sprite) };
        view.container = Kit.Child(view.transform, "container").transform;
        view.bella = Kit.Child(view.container, "bella").transform;
        // She starts at local x 5, well right of the camera's 3.84-unit half-width, and slides in
        // from there.
        view.bella.localPosition = new Vector3(5, 0);
        view.anim = Kit.Add<SkeletonAnimation>(view.bella, "anim");
        // Gives the skeleton three named slots, each holding a 200 × 200 region attachment of the
        // same name.
        foreach (var slot in new[] { "hair", "yifu1", "lv2_yifu" })
            view.anim.skeleton.AddSlot(slot, new RegionAttachment(slot) { Width = 200, Height = 200 });
        view.hairsTex = new[] { Resources.Load<Texture2D>("Level1/hair1"), Resources.Load<Texture2D>("Level1/hair2") };
        // The juice animator is both disabled and inactive until its step.
        view.juice = Kit.Add<Animator>(view.bella, "juice").transform;
        view.juice.GetComponent<Animator>().enabled = false;
        view.juice.gameObject.SetActive(false);
        view.toothWater = Kit.Add<SpriteRenderer>(view.bella, "toothWater");
        view.toothWater.gameObject.SetActive(false);
        // The teeth zone carries two brushing points 0.15 to either side. The mouth zone is
        // slightly lower and larger, so the two overlap.
        var teeth = Kit.Zone(view.bella, "teeth", -0.56f, 2.3f, 0.5f, 0.3f, new Vector2(-0.15f, 0), new Vector2(0.15f, 0));
        var mouth = Kit.Zone(view.bella, "mouth", -0.56f, 2.23f, 0.6f, 0.4f);
        var bag = Kit.Zone(view.bella, "bag", 1.2f, 0.4f, 1, 1);
        // Four corner points inside the 1.6 × 0.8 box (half sizes 0.8 and 0.4) for the comb to
        // visit.
        var hair = Kit.Zone(view.bella, "hair", -0.5f, 3.2f, 1.6f, 0.8f,
            new Vector2(-0.6f, 0.2f), new Vector2(0.6f, 0.2f), new Vector2(0.6f, -0.2f), new Vector2(-0.6f, -0.2f));
        var body = Kit.Zone(view.bella, "body", -0.5f, 0.5f, 1.5f, 2);
        // With no ui transform, UI-typed fields still get RectTransform children, but under the
        // view itself.
        Kit.Fill(view, view.transform);

        // The first bar: child 0 is its background; the five tools and the face-mask button slide in.
        var ui = m.uiController = Kit.Add<MakeupUIController>(canvas, "uiController", true);
        ui.firstBar = Kit.UI(ui.transform, "firstBar", -90);
        Kit.UI(ui.firstBar, "barBg");
        // One column stepping down by 150 pixels from y 300. Each trigger hovers over exactly one
        // of bella's zones.
        var tools = new[]
        {
            Kit.Trigger(ui.firstBar, "toothbrush", 0, 300, view.OnHoverTooth, teeth),
            Kit.Trigger(ui.firstBar, "cup", 0, 150, view.OnHoverCup, mouth),
            Kit.Trigger(ui.firstBar, "bagTool", 0, 0, view.OnHoverBag, bag),
            Kit.Trigger(ui.firstBar, "comb", 0, -150, view.OnHoverHair, hair),
            Kit.Trigger(ui.firstBar, "clothes", 0, -300, view.OnHoverCloth, body),
        };
        // Every tool zooms out to the head when a drag starts and back in when it ends.
        foreach (var tool in tools)
        {
            tool.drager.OnBeginDragAction += (d, e) => view.ZoomOutHead();
            tool.drager.OnEndDragAction += (d, e) => view.ZoomIn();
        }
        // tools[1] is the cup.
        view.cupTool = tools[1].gameObject;
        var btnFacemask = Kit.Button(ui.firstBar, "btnFacemask", null, 0, -450);
        // A var cannot be read inside its own initializer, so this listener, which needs
        // btnFacemask, is added once the button exists.
        btnFacemask.GetComponent<Button>().onClick.AddListener(() => ui.ShowFacemaskPopup(btnFacemask.transform));
        // This lambda reads the ui.btnProgress field only at click time, so it can be wired while
        // the field is being set.
        ui.btnProgress = (RectTransform)Kit.Button(ui.transform, "btnProgress", () => ui.ShowProgressPopup(ui.btnProgress), 90, 450).transform;
        // Both world and UI fields of the controller are created under the controller itself.
        Kit.Fill(ui, ui.transform, ui.transform);

        var story = m.storyController = Kit.Add<MakeupStoryViewController>(root.transform, "storyView");
        story.gameObject.SetActive(false);
        story.preLoadTextures = new[]
        {
            Kit.Asset("Level1/face1.png", BasePageManager.AssetType.Texture2D),
            Kit.Asset("Level1/face2.png", BasePageManager.AssetType.Texture2D),
        };
        story.serena = Kit.Child(story.transform, "serena").transform;
        story.serena.localPosition = new Vector3(3, 0);
        // Serena's animator sits on her own object, 3 units right of the story view's origin.
        story.serenaAnim = story.serena.gameObject.AddComponent<Animator>();
        story.reginaAnim = Kit.Add<Animator>(story.transform, "regina");
        // The talk UI is built inactive under the canvas, with its bubbles and next button hidden.
        story.talkUIController = Kit.Talk(canvas);
        Kit.Fill(story, story.transform);

        // Fill on the manager runs last, so only fields no earlier line set get new children.
        Kit.Fill(m, root.transform, canvas);
        // Activating the root last lets every component wake on the finished scene.
        root.SetActive(true);
    }
}

public static partial class Prefabs
{
    /// The drink: tap the glass (glass) till it is full.
    static GameObject WaterPopup()
    {
        var p = Kit.Popup<WaterPopupController>("WaterPopup");
        p.glass = Kit.Button(p.container, "glass", p.OnClickGlass).transform;
        p.water = Kit.Add<Image>(p.glass, "water", true);
        // Without raycastTarget off, the water image on top would take the taps meant for the
        // glass button.
        p.water.raycastTarget = false;
        return p.gameObject;
    }

    /// The bag's ring puzzle: pieces part1..part5 go to their slots slot1..slot5.
    static GameObject HiddBagPopup()
    {
        var p = Kit.Popup<RingPopupController>("HiddBagPopup");
        var names = new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "bg" };
        // Eleven sprites: 1 to 10 and the background.
        p.preLoadTextures = System.Array.ConvertAll(names, n => Kit.Asset("Level1/bagpopup/" + n + ".png", BasePageManager.AssetType.Sprite));
        p.topPartsPoints = Kit.UI(p.container, "slots");
        p.topParts = Kit.UI(p.container, "topParts");
        var parts = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            // Slots run along x −240, −120, 0, 120 and 240 at y 200. Each piece starts 450 pixels
            // below its slot, and its trigger targets only that slot.
            var slot = Kit.Zone(p.topPartsPoints, "slot" + (i + 1), -240 + i * 120, 200, 100, 100);
            var piece = Kit.Trigger(p.topParts, "part" + (i + 1), -240 + i * 120, -250, p.OnPartHover, slot);
            parts[i] = piece.GetComponent<Image>();
        }
        p.part1 = parts[0]; p.part2 = parts[1]; p.part3 = parts[2]; p.part4 = parts[3]; p.part5 = parts[4];
        Kit.Fill(p, p.container, p.container);
        return p.gameObject;
    }

    /// Hair colouring: drag colorTool over hairPaint; one stroke covers the hair.
    static GameObject HairToolPopup()
    {
        var p = Kit.Popup<HairPopupManager>("HairToolPopup");
        p.hairPaint = Kit.Add<RenderTexturePainter>(p.container, "hairPaint", true);
        p.hairPaint.canvasSize = new Vector2(200, 200);
        p.colorTool = Kit.Tool<ScribbleTool>(p.container, "colorTool", 250, -300);
        p.colorTool.painterCanvas = p.hairPaint;
        // The brush is three times the 200-pixel canvas, so a single stamp reaches past every
        // edge.
        p.hairPaint.brushSize = 600;
        return p.gameObject;
    }

    /// The face-mask puzzle: the seven pieces piece1..piece7 scatter to their same-named bottom points;
    /// each goes back to its slot (maskSlot1..maskSlot7).
    static GameObject MakeupFacemaskPopup()
    {
        var p = Kit.Popup<MakeupFacemaskController>("MakeupFacemaskPopup");
        var files = new[] { "bfeatjer", "pfeather", "mask_02", "mask_03", "mask_00", "mask_01", "diamond", "mask", "masklight" };
        p.preLoadTextures = System.Array.ConvertAll(files, n => Kit.Asset("Level1/facemaskpopup/" + n + ".png", BasePageManager.AssetType.Sprite));
        p.topPartsPoints = Kit.UI(p.container, "slots");
        p.topParts = Kit.UI(p.container, "topParts");
        p.bottomPartsPoints = Kit.UI(p.container, "bottomPartsPoints");
        var parts = new Image[7];
        for (int i = 0; i < 7; i++)
        {
            string name = "piece" + (i + 1);
            // Four per row, 160 apart: pieces 1 to 4 at y 250 (x −240 to 240), pieces 5 to 7 at y
            // 100 (x −240 to 80). Each piece starts on its own slot.
            float x = -240 + (i % 4) * 160, y = 250 - (i / 4) * 150;
            var slot = Kit.Zone(p.topPartsPoints, "maskSlot" + (i + 1), x, y, 100, 100);
            var piece = Kit.Trigger(p.topParts, name, x, y, p.OnPartHover, slot);
            // Dragging any piece shows the light.
            piece.drager.OnBeginDragAction += (d, e) => p.ShowLight();
            parts[i] = piece.GetComponent<Image>();
            // The bottom point takes the piece's name and sits in a row from x −300 to 300 at y
            // −350.
            Kit.UI(p.bottomPartsPoints, name, -300 + i * 100, -350);
        }
        p.part1 = parts[0]; p.part2 = parts[1]; p.part3 = parts[2]; p.part4 = parts[3];
        p.part5 = parts[4]; p.part6 = parts[5]; p.part7 = parts[6];
        Kit.Fill(p, p.container, p.container);
        return p.gameObject;
    }
}
