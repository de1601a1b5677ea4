using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for views and pages: preloads the listed assets into loadedTexture2D / loadedSprite,
/// then PreLoadComplete marks the view ready and raises OnPreloaded. Nothing preloads by itself;
/// the owner calls StartPreLoad.
/// </summary>
public class BaseView : MonoBehaviour
{
    [Header("预加载的资源")]
    public BasePageManager.Asset[] preLoadTextures;
    public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

    public bool isPreloaded;
    public Action OnPreloaded;

    int m_loadCount;

    public virtual void StartPreLoad()
    {
        StartCoroutine(PreLoad());
    }

    IEnumerator PreLoad()
    {
        // Every asset counts once, whether it was loaded, already cached or failed. With nothing
        // listed the preload completes at once.
        m_loadCount = 0;
        int total = preLoadTextures != null ? preLoadTextures.Length : 0;
        for (int i = 0; i < total; i++)
            StartCoroutine(LoadAsset(preLoadTextures[i]));
        while (m_loadCount < total)
            yield return null;
        PreLoadComplete();
    }

    IEnumerator LoadAsset(BasePageManager.Asset asset)
    {
        bool isSprite = asset.type == BasePageManager.AssetType.Sprite;
        bool cached = isSprite ? loadedSprite.ContainsKey(asset.path) : loadedTexture2D.ContainsKey(asset.path);
        if (!cached && asset.folder == BasePageManager.AssetPath.Resources)
        {
            if (asset.type == BasePageManager.AssetType.Sprites)
            {
                // Each sprite goes under "path/spriteName"; the shared texture under the path marks
                // the set as loaded.
                var sprites = Resources.LoadAll<Sprite>(asset.path);
                foreach (var s in sprites)
                    loadedSprite[asset.path + "/" + s.name] = s;
                if (sprites.Length > 0)
                    loadedTexture2D[asset.path] = sprites[0].texture;
            }
            else
            {
                var rr = isSprite ? Resources.LoadAsync<Sprite>(asset.path) : Resources.LoadAsync<Texture2D>(asset.path);
                yield return rr;
                if (rr.asset is Sprite)
                    loadedSprite[asset.path] = (Sprite)rr.asset;
                else if (rr.asset is Texture2D)
                    loadedTexture2D[asset.path] = (Texture2D)rr.asset;
            }
        }
        else if (!cached && asset.type != BasePageManager.AssetType.Sprites)
        {
            using (var www = new WWW(FileUtil.streamingAssetPath + asset.path))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D tex = asset.readable ? www.texture : www.textureNonReadable;
                    tex.wrapMode = asset.warpMode == AssetWarpMode.Clamp ? TextureWrapMode.Clamp : TextureWrapMode.Repeat;
                    tex.filterMode = FilterMode.Bilinear;
                    loadedTexture2D[asset.path] = tex;
                    if (isSprite)
                        loadedSprite[asset.path] = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), asset.pivot, pixelsPerUnit: 100, extrude: 0, meshType: asset.meshType);
                }
                else
                {
                    print(www.error);
                }
            }
        }
        m_loadCount++;
    }

    protected virtual void PreLoadComplete()
    {
        isPreloaded = true;
        if (OnPreloaded != null)
            OnPreloaded();
    }

    /// <summary>
    /// Loads an image from StreamingAssets into the renderer as a centred sprite, destroying the
    /// old unpacked sprite first. The callback gets the texture, or null when loading failed.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                sr.sprite = null;
            }
            Texture2D tex2D = null;
            if (string.IsNullOrEmpty(www.error))
            {
                tex2D = www.textureNonReadable;
                tex2D.wrapMode = TextureWrapMode.Clamp;
                tex2D.name = url;
                if (sr)
                    sr.sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), Vector2.one * 0.5f, 100);
            }
            if (callBack != null)
                callBack(tex2D);
        }
    }

    protected IEnumerator LoadTexture(string url, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            Texture2D tex2D = null;
            if (string.IsNullOrEmpty(www.error))
            {
                tex2D = www.textureNonReadable;
                tex2D.wrapMode = TextureWrapMode.Clamp;
                tex2D.name = url;
            }
            if (callBack != null)
                callBack(tex2D);
        }
    }

    /// <summary>
    /// Releases what the preload made. Assets from Resources belong to Unity and are only
    /// forgotten; textures and sprites made from StreamingAssets files are destroyed.
    /// </summary>
    public void DestroyLoaded()
    {
        if (preLoadTextures != null)
        {
            foreach (var asset in preLoadTextures)
            {
                if (asset.folder != BasePageManager.AssetPath.StreamingAssets)
                    continue;
                Sprite sp;
                Texture2D tex;
                if (loadedSprite.TryGetValue(asset.path, out sp) && sp)
                    DestroyImmediate(sp);
                if (loadedTexture2D.TryGetValue(asset.path, out tex) && tex)
                    DestroyImmediate(tex);
            }
        }
        loadedSprite.Clear();
        loadedTexture2D.Clear();
    }

    protected virtual void OnDestroy()
    {
        DestroyLoaded();
    }
}
