// The example's scene registry: each builder makes the objects a page's .unity scene holds, with the
// inspector fields set and the events wired, then activates them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The shown builders name their root after their key.
    /// </summary>
    public static readonly Dictionary<string, Action> registry = new Dictionary<string, Action>
    {
        { "StoryPage", StoryPage },
        { "MakeupPage", MakeupPage },
        { "FoodmakePage", FoodmakePage },
        { "SpaPage", SpaPage },
        { "CleanPage", CleanPage },
        { "DressupPage", DressupPage },
    };

    static void StoryPage()
    {
        var root = Kit.Root("StoryPage");
        var canvas = Kit.CameraAndCanvas(root.transform);
        var m = Kit.Add<StoryPageManager>(root.transform, "StoryPageManager");
        m.preLoadTextures = new[]
        {
            Kit.Asset("StoryPage/bg1.jpg", BasePageManager.AssetType.Sprite),
            Kit.Asset("StoryPage/page1.png", BasePageManager.AssetType.Texture2D),
            Kit.Asset("StoryPage/page2.png", BasePageManager.AssetType.Texture2D),
        };
        m.gameView = Kit.Child(root.transform, "gameView").transform;
        // Only page1 starts active: with i == 0 true only on the first pass, page2 to page4 start
        // hidden.
        m.pages = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            m.pages[i] = Kit.Child(m.gameView, "page" + (i + 1)).transform;
            m.pages[i].gameObject.SetActive(i == 0);
        }
        m.serena = Kit.Add<Animator>(m.pages[0], "serena");
        m.page2Anim = Kit.Add<Animator>(m.pages[1], "page2Anim");
        m.page3Anim = Kit.Add<Animator>(m.pages[2], "page3Anim");
        m.page4Anim1 = Kit.Add<Animator>(m.pages[3], "page4Anim1");
        m.page4Anim2 = Kit.Add<Animator>(m.pages[3], "page4Anim2");
        // page2 is the same transform as pages[1], not another child.
        m.page2 = m.pages[1];
        // The caption box sits right of centre, below the screen until ShowPopBox slides it up.
        m.popBox = Kit.UI(canvas, "popBox", 150, -134);
        m.text = Kit.Add<RawImage>(m.popBox, "text", true);
        // The skip button's Image sits under the canvas at (300, 500), and the Button added to it
        // sends clicks to OnClickSkip.
        m.btnSkip = Kit.Add<Image>(canvas, "btnSkip", true);
        ((RectTransform)m.btnSkip.transform).anchoredPosition = new Vector2(300, 500);
        m.btnSkip.gameObject.AddComponent<Button>().onClick.AddListener(m.OnClickSkip);
        // Fill comes after the explicit wiring, so only the fields left unset get placeholder
        // children.
        Kit.Fill(m, root.transform, canvas);
        root.SetActive(true);
    }
}
