// The example's room-cleaning page (level 4): the CleanPage scene and the LetterPopup prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// A world sprite in the room; with a collider (off until its step when on is false).
    static SpriteRenderer Sprite(Transform parent, string name, float x, float y, bool collider = false, bool on = true)
    {
        var sr = Kit.Add<SpriteRenderer>(parent, name);
        sr.transform.localPosition = new Vector3(x, y);
        if (collider)
            sr.gameObject.AddComponent<BoxCollider2D>().enabled = on;
        return sr;
    }

    /// A sprite dragged through SpriteDrag whose trigger tool hovers over zone.
    static SpriteCollisionTriggerTool Dragged(SpriteRenderer sr, Collider2D zone, UnityEngine.Events.UnityAction<SpriteCollisionTriggerTool> onHover)
    {
        var t = sr.gameObject.AddComponent<SpriteCollisionTriggerTool>();
        t.drager = sr.gameObject.AddComponent<SpriteDrag>();
        t.targetColliders = new[] { zone };
        t.onSpriteHover.AddListener(onHover);
        return t;
    }

    static void CleanPage()
    {
        var root = Kit.Root("CleanPage");
        var canvas = Kit.CameraAndCanvas(root.transform);
        var m = Kit.Add<CleanPageManager>(root.transform, "CleanPageManager");

        // The room, wider than the screen; the pan and the slide move it between x -3.49 and 3.8.
        var room = Kit.Child(root.transform, "room").transform;
        room.localPosition = new Vector3(-3.49f, 0);
        var v = m.gameViewController = Kit.Add<CleanPageViewController>(room, "gameView");
        var stains = new Collider2D[5];
        float[] sx = { 1f, 2.5f, 4.5f, -2f, -5f }, sy = { -1.5f, 1f, -2f, -1f, 1.5f };
        for (int i = 0; i < 5; i++)
            stains[i] = Sprite(v.transform, "stain" + (i + 1), sx[i], sy[i], true).GetComponent<Collider2D>();
        v.letters = Kit.Child(v.transform, "letters").transform;
        v.letters.localPosition = new Vector3(4.66f, 0.22f);
        v.rubbish = Sprite(v.letters, "rubbish", 0, 0, true, false);
        v.rubbish.gameObject.AddComponent<UITouchScale>().onClick.AddListener(v.OnTouchRubbish);
        // The vase's zone sits at the vase's own origin, where the flower settles.
        var vaseZone = Kit.Add<BoxCollider2D>(Sprite(v.transform, "vase", 3.82f, -0.22f).transform, "vaseZone");
        v.flower = Sprite(v.transform, "flower", 5.91f, 2.41f, true, false);
        v.flowerDrag = (SpriteDrag)Dragged(v.flower, vaseZone, v.OnHoverFlower).drager;
        // The chest shows each cloth put away (a hidden sprite at the cloth's zone).
        var chest = Sprite(v.transform, "chest", 0.69f, 3.79f).transform;
        v.cloth1 = Sprite(v.transform, "cloth1", -2.47f, -0.49f, true, false);
        v.cloth2 = Sprite(v.transform, "cloth2", -3.5f, -2f, true, false);
        foreach (var cloth in new[] { v.cloth1, v.cloth2 })
        {
            var zone = Sprite(chest, cloth.name + "InChest", 0, 0, true);
            zone.enabled = false;
            Dragged(cloth, zone.GetComponent<Collider2D>(), v.OnHoverChest);
        }
        // Four sheets, each with its hand hint, tapped away.
        var drapes = new SpriteRenderer[4];
        v.handTips = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            var sr = drapes[i] = Sprite(v.transform, "drape" + (i + 1), -6.5f + 1.5f * i, -3.5f, true, false);
            sr.gameObject.AddComponent<UITouchScale>().onClick.AddListener(() => v.OnTouchDrape(sr));
            v.handTips[i] = Kit.Child(sr.transform, "handTip" + (i + 1)).transform;
            v.handTips[i].gameObject.SetActive(false);
        }
        v.drape1 = drapes[0]; v.drape2 = drapes[1]; v.drape3 = drapes[2]; v.drape4 = drapes[3];

        // The cleaning tool: a UI drag that slides in from the left edge and rubs the stains.
        var tool1 = v.tool1 = Kit.Add<UGUIDrag>(Kit.UI(canvas, "toolBar", -384, -400), "tool1", true);
        tool1.transform.localPosition = new Vector3(-156, 0);
        tool1.gameObject.AddComponent<Image>();
        var rub = tool1.gameObject.AddComponent<CollisionTriggerTool>();
        rub.drager = tool1;
        rub.targetColliders = stains;
        rub.onHover.AddListener(v.OnHoverDirty);
        rub.onHoverOut.AddListener(v.OnHoverDirtyOut);
        v.too1Anim = Kit.Add<Animator>(tool1.transform, "too1Anim", true);
        v.too1Anim.enabled = false;
        // One hand hint for the steps; the first sheet tap puts it away (handRorateTip).
        v.handTip = v.handRorateTip = Kit.Child(v.transform, "handTip").transform;
        v.handTip.gameObject.SetActive(false);
        Kit.Fill(v, v.transform);

        var story = m.storyController = Kit.Add<CleanStoryController>(room, "storyView");
        story.transform.localPosition = new Vector3(-3.4f, 0);
        story.preLoadTextures = new[] { Kit.Asset("Level4/face4.png", BasePageManager.AssetType.Texture2D) };
        Kit.Fill(story, story.transform);
        story.glassLight.gameObject.SetActive(false);

        // The room's background last: the slide starts only where no other collider is hit first.
        m.Bglisde = Kit.Child(room, "bg").transform;
        m.Bglisde.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(15f, 11.36f);
        var slide = m.bgSlideController = m.Bglisde.gameObject.AddComponent<BgSlideController>();
        slide.dragTarget = room;
        slide.rayCastCamera = root.transform.Find("Main Camera").GetComponent<Camera>();
        slide.leftlimit = 3.8f;
        slide.rightlimit = -3.49f;
        slide.m_dragMoveDamp = 0.2f;

        m.photoViewController = Kit.Add<PhotoViewController>(root.transform, "photoView");
        Kit.Fill(m.photoViewController, m.photoViewController.transform);
        m.photoViewController.gameObject.SetActive(false);

        var ui = m.uiController = Kit.Add<CleanPageUIController>(canvas, "uiController", true);
        var progress = Kit.UI(ui.transform, "topRight", 384, 568);
        ui.btnProgress = (RectTransform)Kit.Button(progress, "btnProgress", () => ui.ShowChecklistPopup(ui.btnProgress), 90, -200).transform;
        ui.handTip = Kit.UI(ui.transform, "handTip");
        Kit.Add<Image>(ui.handTip, "hand", true).raycastTarget = false;
        ui.handTip.gameObject.SetActive(false);
        Kit.Fill(ui, root.transform, Kit.UI(ui.transform, "top", 0, 628));
        Kit.Fill(m, root.transform, canvas);
        root.SetActive(true);
    }
}

public static partial class Prefabs
{
    /// The letter from the rubbish; its close button hands the step back (LetterComplete).
    static GameObject LetterPopup()
    {
        var p = Kit.Popup<LetterPopupcontoller>("LetterPopup");
        Kit.Button(p.container, "btnClose", p.Close, 250, 300);
        return p.gameObject;
    }
}
