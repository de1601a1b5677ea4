using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class of a scene's page manager: on start it preloads its assets, then Init, then
/// OnLoadingRemoved (where the page begins).
/// </summary>
public class BasePageManager : BaseView
{
    /// <summary>
    /// Values shared between pages for the rest of the run (e.g. "UnlockedMap").
    /// </summary>
    public static Dictionary<string, object> sharedData = new Dictionary<string, object>();

    protected virtual IEnumerator Start()
    {
        StartPreLoad();
        while (!isPreloaded)
            yield return null;
        Init();
        OnLoadingRemoved();
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Called once the page is ready and the loading screen is gone.
    /// </summary>
    protected virtual void OnLoadingRemoved()
    {
    }

    [Serializable]
    public class Asset
    {
        public AssetPath folder = AssetPath.StreamingAssets;
        public AssetType type = AssetType.Sprite;
        public string path;
        public bool readable;
        public AssetWarpMode warpMode = AssetWarpMode.Clamp;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public SpriteMeshType meshType = SpriteMeshType.FullRect;
    }

    public enum AssetPath
    {
        StreamingAssets,
        Resources
    }

    public enum AssetType
    {
        Texture2D,
        Sprite,
        Sprites     // every sprite of a sliced texture in Resources
    }
}

public enum AssetWarpMode
{
    Clamp,
    Repeat
}
