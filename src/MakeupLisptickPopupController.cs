/*
 * Runs a makeup popup where the player paints the mouth with two RenderTexturePainter layers:
 * templisptickPaint and lisptickPaint. Painting runs only while no IapPopUp instance exists and a
 * bar sits in secondContent. Each press changes both pens and the temp canvas blending, each held
 * frame draws on both layers, and release passes the temp canvas material to the main painter's
 * ClickDraw and then clears the temp layer. Tool bars are swapped into secondContent one at a
 * time, and choosing a colour loads a texture as both painters' source. Closing passes the popup
 * to RefreshMouthStyle on the dress-up view.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MakeupLisptickPopupController : BasePopUp
{
    [Space]
    public Transform mouthContainer;
    public RectTransform secondContent;

    public RectTransform lisptickIcon;
    public RectTransform stickercolorIcons;
    public RectTransform tiezhiIcons;

    public RenderTexturePainter lisptickPaint;
    public RenderTexturePainter templisptickPaint;
    public Image head;
    public Material diamodSpriteMat;

    public RectTransform handTip;

    /// <summary>
    /// All three bars start hidden, so only the bar ShowSecondBar picks becomes visible; OnShow
    /// opens stickercolorIcons first.
    /// </summary>
    private void Awake()
    {
        lisptickIcon.gameObject.SetActive(false);
        stickercolorIcons.gameObject.SetActive(false);
        tiezhiIcons.gameObject.SetActive(false);
    }

    protected override IEnumerator Start()
    {
        return base.Start();
    }

    protected override void OnUnlockContents()
    {
        // Only the lisptickIcon and stickercolorIcons bars are unlocked here; tiezhiIcons is left
        // as it is.
        UnlockToolIcons(lisptickIcon);
        UnlockToolIcons(stickercolorIcons);
    }

    protected override void OnStart()
    {
        base.OnStart();

        lisptickPaint.Init();
        templisptickPaint.Init();

        // The main brush is 90% of the temp brush, so a temp scale of 1.0 gives 0.9.
        lisptickPaint.brushScale = templisptickPaint.brushScale * 0.9f;

        GamePageManager.gamePageInstance.ResetSoundRandCount();
    }

    protected override void OnShow()
    {
        base.OnShow();
        ShowSecondBar(stickercolorIcons);
    }

    /// <summary>
    /// Parks any current bar, then places this one 30% of its width to the right (width 400 starts
    /// at x 120) and eases it to 0 over 1 s after 0.1 s; secondContent takes the bar's width and is
    /// reset to the origin.
    /// </summary>
    public void ShowSecondBar(RectTransform bar)
    {
        ClearSecondBarContent();
        bar.gameObject.SetActive(true);
        bar.SetParent(secondContent);
        bar.localScale = Vector3.one;
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);
        secondContent.sizeDelta = new Vector2(bar.sizeDelta.x, secondContent.sizeDelta.y);

        secondContent.anchoredPosition = Vector2.zero;

        // Stops an earlier slide on the same bar so two tweens do not both drive anchoredPosition.
        bar.DOKill();
        bar.DOAnchorPosX(0, 1).SetDelay(0.1f).SetEase(Ease.OutBack);
        // The lisptickIcon bar turns off every mouth collider, inactive ones included, and plays
        // the hand hint; any other bar turns them back on and removes the hint at once.
        if (bar == lisptickIcon)
        {
            foreach (Collider2D col in mouthContainer.GetComponentsInChildren<Collider2D>(true))
            {
                col.enabled = false;                
            }

            // Unity's bool check on a destroyed object is false, so after either Destroy the hint
            // is skipped.
            if (handTip)
            {
                handTip.gameObject.SetActive(true);
                // Each loop restarts from the start point and moves 50 right and 90 up in 0.85 s;
                // four loops take 3.4 s before the tip is destroyed.
                handTip.DOAnchorPos(handTip.anchoredPosition + new Vector2(50, 90), 0.85f).SetLoops(4, LoopType.Restart).
                    OnComplete(() => {
                        Destroy(handTip.gameObject);
                    });
            }
        }
        else
        {
            foreach (Collider2D col in mouthContainer.GetComponentsInChildren<Collider2D>(true))
            {
                col.enabled = true;
            }

            if (handTip)
            {
                Destroy(handTip.gameObject);
            }
        }
    }

    private void ClearSecondBarContent()
    {
        // Only child 0 is removed: it goes back under this popup, is moved to 2000,2000 and is
        // deactivated, ready for a later ShowSecondBar.
        if (secondContent.childCount > 0)
        {
            RectTransform firstChild = secondContent.GetChild(0) as RectTransform;
            firstChild.SetParent(transform);
            firstChild.anchoredPosition = new Vector2(2000, 2000);
            firstChild.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (IapPopUp.Instance == null)
        {
            if (secondContent.childCount > 0 && secondContent.GetChild(0))
            {
                // On press, both pens get cutoff 0.99, the main painter enters erase mode and the
                // temp canvas blend factors become 5 and 10 for the stroke.
                if (Input.GetMouseButtonDown(0))
                {
                    lisptickPaint.penMat.SetFloat("_Cutoff", 0.99f);
                    templisptickPaint.penMat.SetFloat("_Cutoff", 0.99f);

                    lisptickPaint.isErase = true;
                    templisptickPaint.canvasMat.SetFloat("_BlendSrc", 5);
                    templisptickPaint.canvasMat.SetFloat("_BlendDst", 10);
                }

                if (Input.GetMouseButton(0))
                {
                    // Both layers draw at the same mouse position every held frame.
                    lisptickPaint.Drawing(Input.mousePosition, null,false);
                    templisptickPaint.Drawing(Input.mousePosition, null,false);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Release ends both strokes, restores the temp blend factors to 1 and 0 and
                    // leaves erase mode before ClickDraw runs.
                    lisptickPaint.EndDraw();
                    templisptickPaint.EndDraw();

                    templisptickPaint.canvasMat.SetFloat("_BlendSrc", 1);
                    templisptickPaint.canvasMat.SetFloat("_BlendDst", 0);

                    lisptickPaint.isErase = false;
                    // The main painter's ClickDraw gets the temp painter's screen position, the
                    // main render texture and the temp canvas material; ClearCanvas on the temp
                    // layer follows it.
                    lisptickPaint.ClickDraw(Camera.main.WorldToScreenPoint(templisptickPaint.transform.position), Camera.main, lisptickPaint.renderTexture, 1, templisptickPaint.canvasMat);                    
                    templisptickPaint.ClearCanvas();                    
                }
            }
        }
    }

    public void ChangeLipstickColor(GameObject go)
    {
        // The number after the last underscore, plus one, picks the file: a button named color_2
        // loads Level5/lipstick/3.png; with no underscore the whole name is parsed, and
        // non-numeric text makes int.Parse throw.
        int index = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1))+1;

        StartCoroutine(LoadTexture(string.Format("Level5/lipstick/{0}.png", index), tex =>
        {
            // Both painters are set in the same callback, so the two layers switch texture
            // together.
            lisptickPaint.sourceTexture = tex;
            templisptickPaint.sourceTexture = tex;
        }));
        
        // The sound list is replaced before each play, so PlayRandomSound picks from these four
        // clips.
        GamePageManager.gamePageInstance.SetSounds(new string[]
       {
            "lv1/good_job" ,
            "lv1/perfect" ,
            "lv1/great" ,
            "lv1/sparkling"
       });
        GamePageManager.gamePageInstance.PlayRandomSound();
    }

    public void ChangeMouthstickColor(GameObject go)
    {
        // Same index rule as ChangeLipstickColor, but the files come from Level5/mouthstick.
        int index = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1)) + 1;

        StartCoroutine(LoadTexture(string.Format("Level5/mouthstick/{0}.png", index), tex =>
        {
            lisptickPaint.sourceTexture = tex;
            templisptickPaint.sourceTexture = tex;
        }));
       
        GamePageManager.gamePageInstance.SetSounds(new string[]
       {
            "lv1/good_job" ,
            "lv1/perfect" ,
            "lv1/great" ,
            "lv1/sparkling"
       });
        GamePageManager.gamePageInstance.PlayRandomSound();
    }

    protected override void OnClose()
    {        
        base.OnClose();
        GamePageManager.gamePageInstance.ResetSoundRandCount();
        DressupPageManager.Instance.gameViewController.RefreshMouthStyle(this);
    }
}
