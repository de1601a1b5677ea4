// The example's shared popup prefabs: the level storyboard and the level check lists.
using UnityEngine;

public static partial class Prefabs
{
    static GameObject StoryBoardPopup()
    {
        var p = Kit.Popup<StoryBoardPopup>("StoryBoardPopup");
        Kit.Fill(p, p.container, p.container);
        return p.gameObject;
    }

    /// A page's check list: five ticks and a close button (btnClose).
    static GameObject CheckList(string name)
    {
        var p = Kit.Popup<CheckListPopup>(name);
        p.ticks = new GameObject[5];
        for (int i = 0; i < 5; i++)
            p.ticks[i] = Kit.UI(p.container, "tick" + (i + 1), -200 + i * 100).gameObject;
        Kit.Button(p.container, "btnClose", p.Close, 250, 300);
        return p.gameObject;
    }
}
