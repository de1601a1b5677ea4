// The example's prefab registry: Resources.Load(name) of a prefab builds a fresh inactive copy here,
// as the saved prefab would hold it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    public static readonly Dictionary<string, Func<GameObject>> registry = new Dictionary<string, Func<GameObject>>
    {
        { "BlockLayer2", BlockLayer2 },
        { "IapPopUp", IapPopUp },
        { "StoryBoardPopup", StoryBoardPopup },
        { "WaterPopup", WaterPopup },
        { "HiddBagPopup", HiddBagPopup },
        { "HairToolPopup", HairToolPopup },
        { "MakeupFacemaskPopup", MakeupFacemaskPopup },
        { "MakeupChecklistPopup", () => CheckList("MakeupChecklistPopup") },
        { "SpaCheckListPopup", () => CheckList("SpaCheckListPopup") },
        { "CleanupCheckListPopup", () => CheckList("CleanupCheckListPopup") },
        { "JuicePopup", JuicePopup },
        { "PhonePopup", PhonePopup },
        { "LetterPopup", LetterPopup },
        { "MakeupEyePopup", MakeupEyePopup },
        { "MakeupMouthPopup", MakeupMouthPopup },
    };

    /// A full-screen raycast image that takes every press while it stands.
    static GameObject BlockLayer2()
    {
        var go = Kit.Root("BlockLayer2");
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(768, 1136);
        go.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        go.AddComponent<BlockLayer>();
        return go;
    }
}
