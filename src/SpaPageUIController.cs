/*
 * Animates the level's toolbar and corner buttons and shows a looping hand hint for drag tools.
 * firstBar is hidden in Awake and first appears in the ShowUI coroutine. ShowUI slides the bar in,
 * bounces its children back into place one by one, then tweens the Moregame, Home and Progress
 * buttons in with staggered delays. The hint is one shared DOTween sequence in m_HandTipQue, which
 * both ShowHandTip and HideHandTip kill first, so at most one hint loop plays.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpaPageUIController : MonoBehaviour {

    public RectTransform btnHome;
    public RectTransform btnStore;
    public RectTransform btnMoregame;
    public RectTransform btnProgress;

    public RectTransform firstBar;
    public RectTransform handTip;


    void Awake() {
        firstBar.gameObject.SetActive(false);
    }

    public void Init() {
    }

    //根据已购买的解锁关卡
    public void UnlockLevels() {
        // includeInactive is true so tools are found even while firstBar is still inactive from
        // Awake; only Full_Level tools are unlocked.
        BaseTool[] tools = firstBar.GetComponentsInChildren<BaseTool>(true);
        for (int i = 0; i < tools.Length; i++) {
            if (tools[i].iapShopType == IapPopUp.IapShopType.Full_Level) {
                tools[i].Unlock();
            }
        }
    }

    Sequence m_HandTipQue;

    public void HideHandTip() {
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(false);
    }

    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during) {
        m_HandTipQue.Kill(false);
        handTip.gameObject.SetActive(true);
        // A killed loop can leave the image mid-fade or fully transparent, so alpha is reset
        // before the new sequence starts.
        handTip.GetComponentInChildren<Image>().color = Color.white;
        handTip.position = startPos;
        handTip.SetAsLastSibling();
        // One cycle is fade-in 0.2 s, move for during seconds, fade-out 0.2 s, pause 0.2 s: with
        // during 2 that is 2.6 s. SetLoops(-1) repeats it forever, restarting from startPos each
        // time.
        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        m_HandTipQue.SetLoops(-1);
        m_HandTipQue.Play();
    }

    //显示UI
    public IEnumerator ShowUI() {
        BlockLayer.Show("BlockLayer2");
        firstBar.gameObject.SetActive(true);
        //第一排UI整体往左侧静默偏移
        for (int i = 1; i < firstBar.childCount && i < 9; i++) {
            RectTransform child = firstBar.GetChild(i) as RectTransform;
            Vector2 move = child.anchoredPosition;
            move.x -= 200;
            child.anchoredPosition = move;
        }
        yield return new WaitForSeconds(0.4f);
        //第一排UI整体往右侧快速偏移
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        yield return firstBar.DOAnchorPosX(85, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
        yield return new WaitForSeconds(0.05f);
        //第一排UI依次左侧弹回
        for (int i = 1; i < firstBar.childCount && i < 9; i++) {
            RectTransform child = firstBar.GetChild(i) as RectTransform;
            child.DOAnchorPosX(child.anchoredPosition.x + 200, 0.25f).SetEase(Ease.OutBack);
            // The 0.1 s wait staggers the bounces, so eight children take about 0.8 s in total.
            yield return new WaitForSeconds(0.1f);
            AudioManager.Instance.PlaySoundEffect("UI/button_common");
        }
        BlockLayer.Remove();
        yield return new WaitForSeconds(0.25f);
        //第二排UI登入
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnMoregame.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.2f);
        btnProgress.DOAnchorPosX(-88, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.5f);
    }

    public void HideFirstBar() {
        // Kills any running bar tween, such as ShowUI's slide, so the hide is not overridden; the
        // bar is deactivated only once the slide to x -90 completes.
        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        firstBar.DOAnchorPosX(-90, 0.4f).SetEase(Ease.InBack).OnComplete(() => {
            firstBar.gameObject.SetActive(false);
        });
    }

    public void HideBtns() {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnProgress.DOScale(Vector3.zero, 0.2f);
        btnMoregame.DOScale(Vector3.zero, 0.2f);
        btnHome.DOScale(Vector3.zero, 0.2f);
    }

    public void ShowChecklistPopup(Transform btn) {
        BasePopUp.Show<CheckListPopup>("SpaCheckListPopup", btn);
    }

    public void ShowProgressChangeAnim() {
        btnProgress.DOKill();
        btnProgress.DOLocalRotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360)
                   .SetEase(Ease.InOutQuart)
                   .OnComplete(() => {
                       // The FastBeyond360 spin is snapped back to identity on completion so the
                       // next spin starts from zero.
                       btnProgress.localRotation = Quaternion.identity;
                   });
    }

    //Tool1使用结束动画
    public void Tool1ShowAnim(UGUIDrag drager) {
        // Removing before adding keeps Tool1Back subscribed once however often this is called, and
        // Tool1Back unsubscribes itself when it runs.
        drager.OnTweenOverAction -= Tool1Back;
        drager.OnTweenOverAction += Tool1Back;
    }
    private void Tool1Back(UGUIDrag drager) {
        drager.OnTweenOverAction -= Tool1Back;
    }

    public void Tool2ShowAnim(UGUIDrag drager) {

    }

    private void Tool2Back(UGUIDrag drager) {

    }
}
