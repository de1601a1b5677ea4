// The example's spa page (level 2): its scene and its phone popup prefab.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void SpaPage()
    {
        var root = Kit.Root("SpaPage");
        var canvas = Kit.CameraAndCanvas(root.transform);
        var m = Kit.Add<SpaPageManager>(root.transform, "SpaPageManager");

        // The view: Bella slides in from the left; her face, hair, drops and dirty edges are zones.
        var v = m.viewController = Kit.Add<SpaPageViewController>(root.transform, "SpaPageViewController");
        v.preLoadTextures = new[]
        {
            Kit.Asset("Level2/Femal/facedirty.png", BasePageManager.AssetType.Sprite),
            Kit.Asset("Level2/Femal/hairluan.png", BasePageManager.AssetType.Sprite),
            Kit.Asset("Level2/Femal/hairback.png", BasePageManager.AssetType.Sprite),
        };
        v.bella = Kit.Child(v.transform, "bella").transform;
        v.bella.localPosition = new Vector3(-8, 0, 0);
        v.container = Kit.Child(v.bella, "container").transform;
        v.serenaAnim = Zone<Spine.Unity.SkeletonAnimation>(v.container, "serena", 0.5f, 1, 1.6f, 3);
        v.serenaAnim.skeleton.AddSlot("xiezi", new Spine.RegionAttachment("xiezi"));
        v.serenaAnim.skeleton.AddSlot("yifu1", new Spine.RegionAttachment("yifu1") { Width = 160, Height = 300 });
        v.backHair = Zone<SpriteRenderer>(v.container, "backHair", 0.65f, 3, 0, 0);
        v.hair = Zone<SpriteRenderer>(v.container, "hair", 0.65f, 3.2f, 1.2f, 0.6f);
        v.faceDiry = Zone<SpriteRenderer>(v.container, "faceDiry", 0.7f, 2.3f, 0, 0);
        var foam = Painter(v.container, "foam");
        v.makeupDirty = Painter(v.container, "makeupDirty");
        var drops = new Collider2D[4];
        for (int i = 0; i < 4; i++)
            drops[i] = Zone<SpriteRenderer>(v.container, "water" + (i + 1), i % 2 == 0 ? 0.1f : 1.3f, i < 2 ? 1.5f : 0.6f, 0.4f, 0.4f).GetComponent<Collider2D>();
        var edges = new[]
        {
            Zone<SpriteRenderer>(v.container, "dirtyEdge1", -0.1f, 2.3f, 0.3f, 1).GetComponent<Collider2D>(),
            Zone<SpriteRenderer>(v.container, "dirtyEdge2", 1.5f, 2.3f, 0.3f, 1).GetComponent<Collider2D>(),
        };
        var phoneZone = Zone<SpriteRenderer>(v.container, "phoneZone", 1.8f, 0, 0.6f, 0.6f).GetComponent<Collider2D>();

        // The UI: the bar of tools (anchored at the screen's left edge), the corner buttons, the hand tip.
        var ui = m.uiController = Kit.Add<SpaPageUIController>(root.transform, "SpaPageUIController");
        ui.firstBar = Kit.UI(Kit.UI(canvas, "left", -384), "firstBar", -90);
        Kit.UI(ui.firstBar, "barBg").gameObject.AddComponent<Image>().raycastTarget = false;
        var t1 = Tool<FoamTool>(ui.firstBar, "Tool1", 400);
        t1.painterCanvas = foam;
        t1.onComplete.AddListener(v.OnTool1Complete);
        v.foamTool = t1;
        var t2 = Tool<FoamCleanTool>(ui.firstBar, "Tool2", 400);
        t2.painterCanvas = foam;
        t2.onComplete.AddListener(v.OnTool2Complete);
        t2.gameObject.SetActive(false);
        Tool<CollisionTriggerTool>(ui.firstBar, "Tool3", 290, v.OnHoverHair, v.hair.GetComponent<Collider2D>());
        Tool<CollisionTriggerTool>(ui.firstBar, "Tool4", 180, v.OnHoverWater, drops);
        Tool<CollisionTriggerTool>(ui.firstBar, "Tool5", 180, v.OnHoverCloth, v.serenaAnim.GetComponent<Collider2D>()).gameObject.SetActive(false);
        Tool<CollisionTriggerTool>(ui.firstBar, "edgeTool", 70, v.OnHoverDirtyFace, edges);
        var t6 = Tool<ScribbleCleanTool>(ui.firstBar, "Tool6", -40);
        t6.painterCanvas = v.makeupDirty;
        t6.onBegin.AddListener(v.OnTool6Begin);
        t6.onComplete.AddListener(v.OnTool6Complete);
        t6.lockIcon = Kit.Lock(t6);
        // The phone waits greyed, its drag off, until Tool7CanUse; taken to the ear, it takes no press
        // while its call runs.
        var t7 = Tool<CollisionTriggerTool>(ui.firstBar, "tool7", -150, v.OnHoverPhone, phoneZone);
        var phone = t7.GetComponent<Image>();
        phone.color = new Color(1, 1, 1, 0.5f);
        t7.onHover.AddListener(t => phone.raycastTarget = false);
        v.tool7 = t7.drager;
        v.tool7.enabled = false;
        ui.btnHome = Kit.UI(Kit.UI(canvas, "top", 0, 568), "btnHome", -300, 100);
        ui.btnMoregame = Kit.UI(ui.btnHome.parent, "btnMoregame", -180, 100);
        ui.btnProgress = (RectTransform)Kit.Button(Kit.UI(canvas, "right", 384), "btnProgress", () => ui.ShowChecklistPopup(ui.btnProgress), 100, 400).transform;
        ui.handTip = Kit.UI(canvas, "handTip");
        ui.handTip.gameObject.AddComponent<Image>().raycastTarget = false;
        ui.handTip.gameObject.SetActive(false);

        // The ending dialogue: hidden until the five steps are set; its talk and skip on a canvas of its own.
        var s = m.storyController = Kit.Add<SpaPageStoryController>(root.transform, "storyView");
        s.gameObject.SetActive(false);
        s.preLoadTextures = new[] { Kit.Asset("Level5/Dialog/bg.jpg", BasePageManager.AssetType.Sprite) };
        s.m_nateAnim = Zone<Spine.Unity.SkeletonAnimation>(s.transform, "nate", 1.5f, -1, 0, 0);
        s.m_serenaAnim = Zone<Spine.Unity.SkeletonAnimation>(s.transform, "serenaStory", -1.5f, -1, 0, 0);
        s.m_serenaAnim.gameObject.AddComponent<Native2dAnchorOffset>().anchor = new Vector2(0, 0.5f);
        var storyCanvas = Kit.Add<Canvas>(s.transform, "storyCanvas", true).transform;
        storyCanvas.localScale = Vector3.one * 0.01f;
        s.talkUIController = Kit.Talk(storyCanvas);
        s.btnSkip = Kit.Button(storyCanvas, "btnSkip", s.OnClickSkip, 300, 500).transform;

        Kit.Fill(m, root.transform, canvas);
        Kit.Fill(v, v.transform);
        Kit.Fill(ui, root.transform, canvas);
        Kit.Fill(s, s.transform);
        root.SetActive(true);
    }

    /// A world object with T and, when w and h are set, a BoxCollider2D zone of that size.
    static T Zone<T>(Transform parent, string name, float x, float y, float w, float h) where T : Component
    {
        var c = Kit.Add<T>(parent, name);
        c.transform.localPosition = new Vector3(x, y, 0);
        if (w > 0)
            c.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return c;
    }

    /// A paint canvas over the face; one brush stamp covers nearly all of it.
    static RenderTexturePainter Painter(Transform parent, string name)
    {
        var p = Zone<SpriteRenderer>(parent, name, 0.7f, 2.3f, 0, 0).gameObject.AddComponent<RenderTexturePainter>();
        p.canvasSize = new Vector2(1.6f, 1.6f);
        p.brushSize = 2;
        return p;
    }

    /// A bar tool: a raycast image that drags itself; hover tools call onHover over the given zones.
    static T Tool<T>(Transform bar, string name, float y, UnityEngine.Events.UnityAction<CollisionTriggerTool> onHover = null, params Collider2D[] zones) where T : BaseTool
    {
        var tool = Kit.Tool<T>(bar, name, 0, y);
        if (tool is CollisionTriggerTool hover)
        {
            hover.targetColliders = zones;
            hover.onHover.AddListener(onHover);
        }
        return tool;
    }
}

public static partial class Prefabs
{
    /// The phone call: btnGet answers it (its ring animator starts off), then the talk's six lines.
    static GameObject PhonePopup()
    {
        var p = Kit.Popup<PhonePopupController>("PhonePopup");
        var get = Kit.UI(p.container, "btnGet", 0, -200);
        get.gameObject.AddComponent<Image>();
        get.gameObject.AddComponent<Animator>().enabled = false;
        get.gameObject.AddComponent<UITouchScale>().onClick.AddListener(p.OnClickGet);
        p.btnGet = get;
        p.talkUIController = Kit.Talk(p.container);
        Kit.Button(p.container, "btnClose", p.Close, 250, 300);
        return p.gameObject;
    }
}
