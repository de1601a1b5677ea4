/*
 * Runs the makeup page's HUD. It slides in the first tool bar and corner buttons and hides them
 * when the level ends. It also unlocks tools and full levels, plays a looping hand hint, and keeps
 * a second bar slot that holds one icon bar at a time. MakeupPageManager calls ShowUI after
 * preload, the unlock methods from its unlock hooks, and HideFirstBar, HidebtnProgress and
 * ShowProgressChangeAnim during level checks.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class MakeupUIController : MonoBehaviour
{
    public RectTransform btnHome;
    public RectTransform btnStore;
    public RectTransform btnMoregame;
    public RectTransform btnProgress;

    public RectTransform firstBar;
    [SerializeField]
    private RectTransform m_SecondContent;
    public RectTransform blusherIcons;
    public RectTransform clothIcons;

    public RectTransform handTip;

    /// <summary>
    /// Kept so every show or hide can kill the running hint before changing it.
    /// </summary>
    private Sequence m_HandTipQue;

    private void Awake()
    {
        firstBar.gameObject.SetActive(false);
    }

    public void UnlockToolsAndDecoras()
    {
        UnlockToolIcons(blusherIcons);
        UnlockToolIcons(clothIcons);
    }

    /// <summary>
    /// A missing bar is skipped, and inactive icons are unlocked too.
    /// </summary>
    private void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            foreach (ToolIconButton icon in icons.GetComponentsInChildren<ToolIconButton>(true))
            {
                icon.Unlock(false);
            }
        }
    }

    public void UnlockLevels()
    {
        // Only tools whose shop type is Full_Level are unlocked, inactive ones included.
        foreach (BaseTool tool in firstBar.GetComponentsInChildren<BaseTool>(true))
        {
            if (tool.iapShopType == IapPopUp.IapShopType.Full_Level)
            {
                tool.Unlock();
            }
        }
    }

    public void HideHandTip()
    {
        m_HandTipQue.Kill();
        handTip.gameObject.SetActive(false);
    }

    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
    {
        // The image is reset to opaque white at startPos and drawn above its siblings.
        m_HandTipQue.Kill();
        handTip.gameObject.SetActive(true);
        handTip.GetComponentInChildren<UnityEngine.UI.Image>().color = Color.white;
        handTip.position = startPos;
        handTip.SetAsLastSibling();

        // Each loop fades in for 0.2 s, moves with OutSine for during seconds, fades out for 0.2 s
        // and pauses 0.2 s; with during 1 a loop lasts 1.6 s and repeats until HideHandTip.
        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<UnityEngine.UI.Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));

        m_HandTipQue.Append(handTip.GetComponentInChildren<UnityEngine.UI.Image>().DOFade(0, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        m_HandTipQue.SetLoops(-1, LoopType.Restart);
        m_HandTipQue.Play();
    }

    public IEnumerator ShowUI(float delay=0)
    {
        BlockLayer.Show("BlockLayer2");

        firstBar.gameObject.SetActive(true);
        // Children 1 to 6 are pushed 200 left while child 0 stays put; the later loop slides the
        // same children back.
        for (int i = 1; i < firstBar.childCount && i < 7; i++)
        {
            RectTransform child = firstBar.GetChild(i) as RectTransform;
            Vector2 newVec = child.anchoredPosition;
            newVec.x -= 200;
            child.anchoredPosition = newVec;
        }

        yield return new WaitForSeconds(0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        // WaitForCompletion holds the coroutine until the bar reaches x 85.
        yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
        yield return new WaitForSeconds(0.05f);
        for (int i = 1; i < firstBar.childCount && i < 7; i++)
        {
            RectTransform child = firstBar.GetChild(i) as RectTransform;
            // Each child returns 200 right, 0.1 s apart, and input unblocks once all have started.
            child.DOAnchorPosX(child.anchoredPosition.x + 200, 0.25f).SetEase(Ease.OutBack);
            AudioManager.Instance.PlaySoundEffect("UI/button_common");
            yield return new WaitForSeconds(0.1f);
        }

        BlockLayer.Remove();

        yield return new WaitForSeconds(0.25f);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        // btnMoregame, btnHome and btnProgress enter with tween delays of 0, 0.1 and 0.5 s.
        btnMoregame.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
        btnProgress.DOAnchorPosX(-88, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.5f);
    }

    public void HideFirstBar()
    {
        // Stops a running slide-in first; the bar is deactivated once it reaches x -90.
        firstBar.DOKill();

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() => firstBar.gameObject.SetActive(false));
    }

    public void HidebtnProgress()
    {
        btnProgress.DOKill();
        btnProgress.DOAnchorPosX(90, 0.4f).SetEase(Ease.InBack).OnComplete(() => btnProgress.gameObject.SetActive(false));
    }

    public void ShowSecondBar(RectTransform bar)
    {
        // secondContent holds one bar at a time; the new bar slides in from 30% of its width.
        ClearSecondBarContent();
        bar.gameObject.SetActive(true);
        bar.SetParent(m_SecondContent);
        bar.localScale = Vector3.one;
        bar.anchoredPosition = new Vector2(bar.sizeDelta.x * 0.3f, 0);
        m_SecondContent.sizeDelta = new Vector2(bar.sizeDelta.x, m_SecondContent.sizeDelta.y);
        m_SecondContent.anchoredPosition = Vector2.zero;
        bar.DOKill();
        bar.DOAnchorPosX(0, 1).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    private void ClearSecondBarContent()
    {
        // Only child 0 is parked: it is moved under this controller at 2000,2000 and deactivated.
        if (m_SecondContent.childCount > 0)
        {
            RectTransform firstChild = m_SecondContent.GetChild(0) as RectTransform;
            firstChild.SetParent(transform);
            firstChild.anchoredPosition = new Vector2(2000, 2000);
            firstChild.gameObject.SetActive(false);
        }
    }
        
    public void ShowFacemaskPopup(Transform btn)
    {
        BasePopUp.Show<MakeupFacemaskController>("MakeupFacemaskPopup" , btn);         
    }

    public void ShowProgressPopup(Transform btn)
    {
        BasePopUp.Show<CheckListPopup>("MakeupChecklistPopup", btn); 
    }

    public void ShowProgressChangeAnim()
    {
        btnProgress.DOKill();
        // FastBeyond360 makes the 360 degree target a full turn instead of no rotation; resetting
        // to identity at the end starts the next spin level.
        btnProgress.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).OnComplete(()=> {
            btnProgress.localRotation = Quaternion.identity;
        });
    }
}
