/*
 * A popup base component that animates itself in and out over a dimming mask and loads its images
 * before it shows. Start hides the container, fades the mask in, optionally waits for another view
 * to finish preloading, then StartPreLoad launches one LoadAsset coroutine per listed asset. The
 * last of these to finish triggers PreLoadComplete, which plays the entry tween and turns input
 * back on. Loaded sprites and textures live in two dictionaries keyed by path, which OnDestroy
 * empties, destroying the ones it does not treat as Resources assets. Close runs the reverse tween
 * under a block layer, and Show<T> creates a popup from a Resources prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.Rendering;

public class BasePopUp : MonoBehaviour
{
    [Header("预加载的资源")]
    public BaseView checkViewLoaded;
    /// <summary>
    /// Assets fetched before the popup is shown; a null or empty array goes straight to showing.
    /// </summary>
    public BasePageManager.Asset[] preLoadTextures;
    /// <summary>
    /// m_loadIndex counts LoadAsset coroutines that have finished, whether they succeeded or not,
    /// and m_loadTotal is how many were started; loading is complete when the two are equal.
    /// </summary>
    int m_loadIndex;
    int m_loadTotal;
    /// <summary>
    /// Caches keyed by asset path; a Sprites entry also adds one key per slice, made of the path
    /// plus "/" plus the sprite name.
    /// </summary>
    public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();

    public Graphic mask;
    public RectTransform container;
    /// <summary>
    /// Graphics whose raycasts are off while the popup animates in, so they cannot be clicked
    /// before the entry tween ends; null entries are skipped.
    /// </summary>
    public Graphic[] animDisables;

    public UnityEvent onStartEvent;
    public UnityEvent onShowEvent;
    public UnityEvent onCloseEvent;

    public AnimType animType = AnimType.Scale;

    [HideInInspector]
    public Transform scaleCenter;

    /// <summary>
    /// World position of the container captured in Start, the point it travels back to when it
    /// starts at scaleCenter.
    /// </summary>
    Vector3 m_ContainerPos;
    /// <summary>
    /// Runs as a coroutine, and the container is put in its hidden pose before the first yield so
    /// it never appears at full size. The unlock listeners are added only after preloading has
    /// started; OnDestroy removes them.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        m_ContainerPos = container.position;

        foreach (var g in animDisables)
        {
            if (g != null)
                g.raycastTarget = false;
        }

        mask.color = Color.clear;
        if (animType == AnimType.TopToCenter)
            container.anchoredPosition = new Vector2(container.anchoredPosition.x, 1200); //从上往下进入的窗口
        else
            container.localScale = Vector3.zero;         //从中间弹出的窗口

        // The mask fades to half alpha over 0.4 s, followed by a pause of 0.1 s for sliding or 0.4
        // s for scaling before loading begins.
        yield return mask.DOFade(0.5f, 0.4f).WaitForCompletion();
        if (animType == AnimType.TopToCenter)
            yield return new WaitForSeconds(0.1f);
        else
            yield return new WaitForSeconds(0.4f);
        if (checkViewLoaded)
        {
            // Polls once per frame until the referenced view reports isPreloaded.
            while (!checkViewLoaded.isPreloaded)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        StartPreLoad();

        Messenger.AddListener("event_unlock_content", OnUnlockContents);
        Messenger.AddListener("event_unlock_level", OnUnlockLevels);
    }

    //解锁成功的回调(主要用于解锁道具之类不会弹窗的情况,比如技能解锁)
    protected virtual void OnUnlockContents()
    {

    }

    //解锁成功的回调(主要用于解锁场景物理引擎，会弹出引导窗)
    protected virtual void OnUnlockLevels()
    {

    }
    //解锁道具功能
    protected void UnlockToolIcons(Transform icons)
    {
        // Every ToolIconButton under icons, inactive ones included, is unlocked with false passed;
        // a null transform does nothing.
        if (icons)
        {
            var buttons = icons.GetComponentsInChildren<ToolIconButton>(true);
            foreach (var icon in buttons)
            {
                icon.Unlock(false);
            }
        }
    }

    public virtual void StartPreLoad()
    {
        if (preLoadTextures != null && preLoadTextures.Length > 0)
        {
            // A LoadAsset whose asset is already cached reaches its completion check inside
            // StartCoroutine, so the total must be set before any of them start.
            m_loadTotal = preLoadTextures.Length;
            foreach (var t in preLoadTextures)
            {
                StartCoroutine(LoadAsset(t));
            }
        }
        else
        {
            StartCoroutine(PreLoadComplete());
        }
    }

    /// <summary>
    /// 需要预先加载的资源
    /// </summary>
    /// <returns>The asset.</returns>
    /// <param name="asset">Asset.</param>
	IEnumerator LoadAsset(BasePageManager.Asset asset)
	{
		// Resources assets: Texture2D and Sprite load asynchronously, while Sprites loads every
		// slice at the path at once, registers each slice and stores the first slice's texture
		// under the bare path, which is also the key checked to skip a repeat.
		if(asset.folder == BasePageManager.AssetPath.Resources)
		{
			switch (asset.type) {
			case BasePageManager.AssetType.Texture2D:
				if (!loadedTexture2D.ContainsKey (asset.path)) {
					var rr = Resources.LoadAsync<Texture2D> (asset.path);
					yield return rr;
					if (rr.isDone) {
						loadedTexture2D [asset.path] = rr.asset as Texture2D;
					}
				}
				break;
			case BasePageManager.AssetType.Sprite:
				if (!loadedSprite.ContainsKey (asset.path)) {
					var rr = Resources.LoadAsync<Sprite> (asset.path);
					yield return rr;
					if (rr.isDone) {
						loadedSprite [asset.path] = rr.asset as Sprite;
					}
				}
				break;
			case BasePageManager.AssetType.Sprites:						
				if (!loadedTexture2D.ContainsKey (asset.path)) {
					var sprites = Resources.LoadAll<Sprite> (asset.path);
					for (int i = 0; i < sprites.Length; i++) {
						loadedSprite [asset.path + "/" + sprites [i].name] = sprites [i];						
					}
					loadedTexture2D [asset.path] = sprites[0].texture;
				}
				break;
			}
			// Each branch counts the asset once whether or not anything was stored, so a failed or
			// skipped load still lets completion happen.
			m_loadIndex++;
		}else
        {
            // Other folders are read from StreamingAssets with WWW; a Texture2D or Sprite already
            // cached under this path is not downloaded again.
            var check = true;
			if (asset.type == BasePageManager.AssetType.Texture2D) {
				if (loadedTexture2D.ContainsKey (asset.path)) {
					check = false;
				}
			} else if (asset.type == BasePageManager.AssetType.Sprite) {
				if (loadedSprite.ContainsKey (asset.path)) {
					check = false;
				}
			}
            if (check)
            {
                    using (var www = new WWW(FileUtil.streamingAssetPath + asset.path))
                    {
                        yield return www;
                        if (string.IsNullOrEmpty(www.error))
                        {
                            Texture2D tex = null;
                            switch (asset.type)
                            {
                                case BasePageManager.AssetType.Texture2D:
                                case BasePageManager.AssetType.Sprite:
                                {
                                    // readable picks the CPU-readable texture, otherwise the
                                    // non-readable one is used. The texture is cached for both
                                    // types, and a Sprite also gets a sprite covering the whole
                                    // image at 100 pixels per unit with the asset's pivot and mesh
                                    // type.
                                    if (asset.readable)
                                        tex = www.texture;
                                    else
                                        tex = www.textureNonReadable;

                                    tex.wrapMode = asset.warpMode == AssetWarpMode.Clamp ? TextureWrapMode.Clamp : TextureWrapMode.Repeat;
                                    tex.filterMode = FilterMode.Bilinear;
                                    loadedTexture2D[asset.path] = tex;

                                    if (asset.type == BasePageManager.AssetType.Sprite)
                                    {
                                        var sp = Sprite.Create
                                        (tex, new Rect(0, 0, tex.width, tex.height), asset.pivot, pixelsPerUnit: 100, extrude: 0, meshType: asset.meshType);
                                        loadedSprite[asset.path] = sp;
                                    }
                                }

                                break;
                            }
                        }
                        else
                        {
                            // A failed download is only printed, and nothing is cached for this
                            // path.
                            print(www.error);
                        }
                    }
            }
            m_loadIndex++;
        }

        // Only the coroutine whose increment makes the counts equal starts PreLoadComplete.
        // Example: with three assets, the first and second to finish see 1 and 2 and just yield a
        // frame; the third sees 3 == 3 and shows the popup after 0.1 s.
        if (m_loadIndex == m_loadTotal)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(PreLoadComplete());
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// OnStart fires before the entry animation; OnShow fires only after the animation finishes and
    /// raycasts on animDisables are restored.
    /// </summary>
    IEnumerator PreLoadComplete()
    {
        OnStart();
        yield return new WaitForSeconds(0.05f);
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_open");
        if (animType == AnimType.TopToCenter)
            yield return container.DOAnchorPosY(0, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        else
        {
            // With a scale centre, the container jumps there and travels back to its Start
            // position during the same 0.8 s as the scale, so it appears to grow out of that
            // point.
            if (scaleCenter)
            {
                container.position = scaleCenter.position;
                container.DOMove(m_ContainerPos, 0.8f).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(1f, 0.8f).SetEase(Ease.OutQuart).WaitForCompletion();
        }

        foreach (var g in animDisables)
        {
            if (g != null)
                g.raycastTarget = true;
        }
        OnShow();
    }


    /// <summary>
    /// Downloads an image from StreamingAssets and sets it on the renderer as a centred sprite at
    /// 100 pixels per unit. The old sprite and its texture are destroyed only when the sprite is
    /// not packed; otherwise the reference is just cleared. callBack receives the new texture,
    /// named after url, or null on a download error.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            if (www.isDone)
            {
                if (sr)
                {
                    if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                    {
                        DestroyImmediate(sr.sprite.texture, false);
                        DestroyImmediate(sr.sprite, false);
                    }
                    else
                    {
                        sr.sprite = null;
                    }
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D tex2D = www.textureNonReadable;
                    tex2D.wrapMode = TextureWrapMode.Clamp;
                    if (sr)
                    {
                        sr.sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), Vector2.one * 0.5f, 100);
                    }
                    tex2D.name = url;
                    if (callBack != null)
                    {
                        callBack(tex2D);
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(null);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Works like the SpriteRenderer overload, but also resizes the Image to the texture's pixel
    /// size.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, Image sr, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            if (www.isDone)
            {
                if (sr)
                {
                    if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                    {
                        DestroyImmediate(sr.sprite.texture, false);
                        DestroyImmediate(sr.sprite, false);
                    }
                    else
                    {
                        sr.sprite = null;
                    }
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D tex2D = www.textureNonReadable;
                    tex2D.wrapMode = TextureWrapMode.Clamp;
                    if (sr)
                    {
                        sr.sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), Vector2.one * 0.5f, 100);
                        sr.SetNativeSize();
                    }
                    tex2D.name = url;
                    if (callBack != null)
                    {
                        callBack(tex2D);
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys whatever texture the RawImage held, even if the download then fails, and assigns
    /// the downloaded texture directly.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, RawImage sr, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            if (www.isDone)
            {
                if (sr && sr.texture)
                {
                    DestroyImmediate(sr.texture, false);
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D tex2D = www.textureNonReadable;
                    tex2D.wrapMode = TextureWrapMode.Clamp;
                    sr.texture = tex2D;
                    tex2D.name = url;
                    if (callBack != null)
                    {
                        callBack(tex2D);
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Downloads without assigning the texture anywhere; the callback receives the clamped texture
    /// or null, and nothing here destroys it.
    /// </summary>
    protected IEnumerator LoadTexture(string url, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            if (www.isDone)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D tex2D = www.textureNonReadable;
                    tex2D.wrapMode = TextureWrapMode.Clamp;

                    tex2D.name = url;
                    if (callBack != null)
                    {
                        callBack(tex2D);
                    }
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack(null);
                    }
                }
            }
        }
    }

    protected virtual void OnStart()
    {
        onStartEvent.Invoke();
    }

    protected virtual void OnShow()
    {
        onShowEvent.Invoke();
    }

    /// <summary>
    /// The popup destroys itself at the end of the close sequence, with OnClose running just before
    /// Destroy.
    /// </summary>
    public virtual void Close()
	{
        StartCoroutine(_Close());
	}

    IEnumerator _Close()
    {
        
        // A block layer covers the screen for the whole close; BlockLayer.Remove later takes off
        // the most recently shown layer.
        BlockLayer.Show("BlockLayer2");//关闭的时候不需要黑色btn 改用这个
        yield return new WaitForSeconds(0.5f);          //等待道具飞行动画播放
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close");
        // Reverses the entry: the container slides back up to y 1200, or shrinks to zero toward
        // scaleCenter, and then the mask fades out over 0.35 s.
        if (animType == AnimType.TopToCenter)
            yield return container.DOAnchorPosY(1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        else
        {
            if (scaleCenter)
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }

        yield return mask.DOFade(0, 0.35f).WaitForCompletion();

        BlockLayer.Remove();
        OnClose();
        Destroy(gameObject);
    }

    protected virtual void OnClose()
    {
        onCloseEvent.Invoke();
    }

    protected virtual void OnDestroy()
    {
        // Assets from Resources belong to Unity, which refuses to destroy them: they are only
        // forgotten.
        if (preLoadTextures != null)
        {
            foreach (var asset in preLoadTextures)
            {
                if (asset.folder == BasePageManager.AssetPath.Resources)
                {
                    loadedSprite.Remove(asset.path);
                    loadedTexture2D.Remove(asset.path);
                }
            }
        }
        foreach (var value in loadedSprite.Values)
        {
            if (value != null)
            {
                // Only sprites whose rectangle spans their whole texture are destroyed, as with
                // the sprites built here from downloaded images; sprites cut from part of a
                // texture are skipped.
                if(value.textureRect.width == value.texture.width && value.textureRect.height == value.texture.height)
                    DestroyImmediate(value);
            }
        }
        // Textures left after the Resources entries were removed are destroyed, then both caches
        // are emptied.
        foreach (var t in loadedTexture2D.Values)
        {
            if (t != null)
                DestroyImmediate(t);
        }
        loadedSprite.Clear();
        loadedTexture2D.Clear();

        Messenger.RemoveListener("event_unlock_content", OnUnlockContents);
        Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);
    }

   


	/// <summary>
	/// Instantiates the prefab at Resources path name under the object tagged Canvas, resets its
	/// local scale and position, passes scaleCenter to its BasePopUp if it has one, and returns its
	/// T component.
	/// </summary>
	public static T Show<T>(string name,Transform scaleCenter = null)
    {
        Transform popUp = Instantiate(Resources.Load <Transform>(name));

        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        popUp.SetParent(canvas.transform);
        popUp.localScale = Vector3.one;
        popUp.localPosition = Vector3.zero;

        BasePopUp basePopUp = popUp.GetComponent<BasePopUp>();
        if (basePopUp)
        {
            basePopUp.scaleCenter = scaleCenter;
        }
        return popUp.GetComponent<T>();
    }


    /// <summary>
    /// TopToCenter slides the container from y 1200 down to 0; Scale grows it from zero.
    /// </summary>
    public enum AnimType
    {
        TopToCenter,
        Scale
    }
}
