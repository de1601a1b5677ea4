/*
 * Plays a four-page intro story and then loads the map page. Each ShowPage coroutine advances
 * m_Step, swaps the visible page, restarts the skip button, loads that page's caption and
 * background, plays its music, and after a fixed wait starts the next page. Page four ends by
 * creating the MapPage loading. The skip button stops the running timer, waits 0.6 s and jumps to
 * the page after m_Step. The class's own LoadSpriteAndReplace overloads stream images from
 * StreamingAssets and destroy what the target held before.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class StoryPageManager : GamePageManager
{
    [Space]
    public SpriteRenderer bg;
    public Transform gameView;
    public Transform popBox;
    public Transform page2;
    public RawImage text;

    public Image btnSkip;
    public Animator serena;
    public Animator page2Anim;
    public Animator page3Anim;
    public Animator page4Anim1;
    public Animator page4Anim2;


    public Transform[] pages;
    /// <summary>
    /// Current page, 1 to 4. Page n shows pages[n-1] and hides pages[n-2], so pages needs at least
    /// four entries; for example, step 3 hides pages[1] and shows pages[2].
    /// </summary>
    private int m_Step = 1;

    public Material page1AnimMat;
    public Material page2AnimMat;
	Texture m_page1Tex;
	Texture m_page2Tex;
	Texture m_page3Tex;
    Texture m_currTex;

    /// <summary>
    /// Reads the first background sprite and two animation textures from the caches by path, so
    /// those paths must already be loaded when Init runs; page2 starts hidden.
    /// </summary>
    protected override void Init()
    {
        btnSkip.transform.localScale = Vector3.zero;

        bg.sprite = loadedSprite["StoryPage/bg1.jpg"];

        page1AnimMat.mainTexture = loadedTexture2D["StoryPage/page1.png"];
        page2AnimMat.mainTexture = loadedTexture2D["StoryPage/page2.png"];

        page2.gameObject.SetActive(false);
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();

    }

    protected override void OnLoadingRemoved()
    {
        // The story starts only once the loading screen has been removed.
        ModuleManager.Instance.EnterModule("comb1.0_story", false);
        StartCoroutine(ShowPage1());
    }

    IEnumerator ShowPage1()
    {
        m_Step = 1;
        ShowSkip();

        text.gameObject.SetActive(true);
        StartCoroutine(LoadSpriteAndReplace("StoryPage/a.png", text));

        ShowPopBox();
        serena.Play("story1_1");
        AudioManager.Instance.PlayMusic("Story/story1", 1f, false, false);
        // Page one lasts 7.5 s, then the box slides away for 0.5 s before page two starts.
        yield return new WaitForSeconds(7.5f);
        HidePopBox();
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowPage2());
    }

    void ShowPopBox()
    {
        // Snapping is on, so the box moves to local y 124 in whole units.
        popBox.DOLocalMoveY(124, 0.5f, true);
    }

    void HidePopBox()
    {
        // The box is moved down only when it sits right of world x 0.
        if (popBox.position.x > 0)
            popBox.DOLocalMoveY(-134, 0.5f, true);
    }

    void ShowSkip()
    {
        btnSkip.gameObject.SetActive(true);
        btnSkip.transform.DOKill(false);
        btnSkip.raycastTarget = false;
        btnSkip.transform.localScale = Vector3.zero;
        // Raycasts stay off until the pop-in finishes, so the button cannot be pressed while it is
        // still scaling.
        btnSkip.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            btnSkip.raycastTarget = true;
        });
    }

    void HideSkipAndText()
    {
        btnSkip.transform.DOKill(false);
        btnSkip.transform.localScale = Vector3.zero;
        btnSkip.gameObject.SetActive(false);

        text.gameObject.SetActive(false);
    }

    IEnumerator ShowPage2()
    {
        // This m_Step guard means a page already reached is never replayed, whether the call came
        // from the timer or from Skip.
        if (m_Step < 2)
        {
            page2.gameObject.SetActive(true);
            m_Step = 2;
            pages[m_Step - 2].gameObject.SetActive(false);
            pages[m_Step - 1].gameObject.SetActive(true);
            AudioManager.Instance.StopMusicByPath("Story/story1");
            ShowSkip();
            // The page one character is destroyed rather than hidden.
            Destroy(serena.gameObject);
            page2Anim.Play("0");
            text.gameObject.SetActive(true);
            StartCoroutine(LoadSpriteAndReplace("StoryPage/b.png", text));

            ShowPopBox();
            AudioManager.Instance.PlayMusic("Story/story2", 1f, false, false);
            // There is no pause after hiding the box here, so page three starts at once.
            yield return new WaitForSeconds(5.5f);
            HidePopBox();
            StartCoroutine(ShowPage3());
        }
    }

    IEnumerator ShowPage3()
    {
        if (m_Step < 3)
        {
            m_Step = 3;

            pages[m_Step - 2].gameObject.SetActive(false);
            pages[m_Step - 1].gameObject.SetActive(true);

            ShowSkip();
            AudioManager.Instance.StopMusicByPath("Story/story2");
            // Page three's animation, caption and box wait for the new background; the callback
            // also runs with null, so they still appear if the download fails.
            StartCoroutine(LoadSpriteAndReplace("StoryPage/bg3.jpg", bg, (tex) =>
            {
                page3Anim.Play("0"); text.gameObject.SetActive(true);
                StartCoroutine(LoadSpriteAndReplace("StoryPage/c.png", text));
                ShowPopBox();
            }));

            AudioManager.Instance.PlayMusic("Story/story3", 1f, false, false);
            yield return new WaitForSeconds(3.5f);
            HidePopBox();
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(ShowPage4());
        }
    }

    IEnumerator ShowPage4()
    {
        if (m_Step < 4)
        {
            m_Step = 4;
            pages[m_Step - 2].gameObject.SetActive(false);
            pages[m_Step - 1].gameObject.SetActive(true);
            AudioManager.Instance.StopMusicByPath("Story/story3");
            ShowSkip();

            StartCoroutine(LoadSpriteAndReplace("StoryPage/bg4.jpg", bg, (tex) =>
            {
                text.gameObject.SetActive(true);
                StartCoroutine(LoadSpriteAndReplace("StoryPage/d.png", text));
                ShowPopBox();
                page4Anim1.Play("0");
                page4Anim2.Play("0");
            }));
            AudioManager.Instance.PlayMusic("Story/story4", 1f, false, false);
            yield return new WaitForSeconds(2.5f);
            HidePopBox();
            yield return new WaitForSeconds(1f);
            // After 2.5 s plus 1 s, the story hands over to the map.
            Loading.Create("MapPage", 0f);
        }
    }

    public void OnClickSkip()
    {
        btnSkip.raycastTarget = false;
        // Stops the page's timer now, so it cannot change the page that Skip reads.
        StopAllCoroutines();
        HidePopBox();
        // StopAllCoroutines also halts caption and background loads still in progress. Skip runs
        // through Invoke, which that call does not cancel, after the box's 0.5 s slide out.
        Invoke("Skip", 0.6f);
    }

    /// <summary>
    /// Moves to the page after m_Step, stopping any coroutines again first; from step four it stops
    /// that music and loads the map directly.
    /// </summary>
    void Skip()
    {
        if (m_Step == 1)
        {
            StopAllCoroutines();
            StartCoroutine(ShowPage2());
        }
        else if (m_Step == 2)
        {

            StopAllCoroutines();
            StartCoroutine(ShowPage3());
        }
        else if (m_Step == 3)
        {
            StopAllCoroutines();
            StartCoroutine(ShowPage4());
        }
        else
        {
            AudioManager.Instance.StopMusicByPath("Story/story4");
            Loading.Create("MapPage", 0f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_currTex)
        {
            DestroyImmediate(m_currTex);
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Loads the image from StreamingAssets and swaps it into the renderer, destroying the old
    /// sprite and its texture first. The sprite rectangle is fixed at 768x1136 with a bottom-left
    /// pivot, so the image must be at least that size.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, Action<Texture2D> callBack = null)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + url))
        {
            yield return www;
            if (www.isDone)
            {
                if (sr && sr.sprite)
                {
                    // The old sprite and its texture are destroyed even when the download
                    // failed, leaving sr without a sprite.
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D tex2D = www.textureNonReadable;
                    tex2D.wrapMode = TextureWrapMode.Clamp;
                    var sprite = Sprite.Create(tex2D, new Rect(0, 0, 768, 1136), Vector2.zero);
                    sr.sprite = sprite;
                    tex2D.name = url;
                    if (callBack != null)
                    {
                        callBack(tex2D);
                    }
                }
                else if (callBack != null)
                {
                    callBack(null);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the RawImage's current texture before assigning the new one, even when the download
    /// fails; every page's caption goes through this overload.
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
                else if (callBack != null)
                {
                    callBack(null);
                }
            }
        }
    }
}
