/*
 * Animates the cleaning page's UI: a looping hand hint in two forms, the staggered slide-in of the
 * top buttons, and the progress button's spin and exit. Most methods kill earlier tweens on the
 * same transform first, so a new tween does not fight one that is still running.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class CleanPageUIController : MonoBehaviour
{
	public RectTransform btnHome = null;


	public RectTransform btnStore = null;


	public RectTransform btnMoregame = null;


	public RectTransform btnProgress = null;

	public RectTransform handTip = null;
	private Sequence m_HandTipQue;

	private void Awake(){
		
	}

	public void Init(){
	}

	public void UnlockLevels(){
	}

	public void HideHandTip(){
		m_HandTipQue.Kill ();
		handTip.DOKill ();
		handTip.gameObject.SetActive (false);
	}

	public void ShowHandTip(Vector3 startPos,Vector3 endPos,float during){
		// Killing the old sequence first keeps two loops from driving the hint at the same time.
		m_HandTipQue.Kill ();
		handTip.gameObject.SetActive (true);
		// Resets alpha to full, because a fade-out from an earlier loop may have left the image
		// transparent.
		handTip.GetComponentInChildren<Image>().color = Color.white;
		handTip.position = startPos;
		handTip.SetAsLastSibling ();
		m_HandTipQue = DOTween.Sequence ();
		m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1,0.2f));
		m_HandTipQue.Append(handTip.DOMove(endPos,during).SetEase(Ease.OutSine));
		m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0,0.2f));
		m_HandTipQue.AppendInterval (0.2f);
		// -1 repeats forever: fade in for 0.2 s, move, fade out for 0.2 s, pause for 0.2 s. It
		// stops only through HideHandTip or another call here.
		m_HandTipQue.SetLoops (-1);
		m_HandTipQue.Play ();
	}

	public void ShowHandTip(){
		this.handTip.DOKill ();
		handTip.gameObject.SetActive (true);
		handTip.GetComponentInChildren<Image>().color = Color.white;
		handTip.SetAsLastSibling ();
		handTip.localPosition = new Vector2(-233f,-125f);
		// The yoyo loop runs forever between local x -233 and 241 at y -125, taking 0.8 s per leg.
		this.handTip.DOLocalMove (new Vector2(241f,-125f),0.8f).SetLoops(-1,LoopType.Yoyo);
	}
	public IEnumerator ShowUI(){
		yield return new WaitForSeconds (0.25f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing",1);
		// Delays stagger the buttons after the 0.25 s wait: more-games moves at once, home at 0.1
		// s, and progress at 0.5 s.
		btnMoregame.DOAnchorPosY(-60f,0.2f).SetEase(Ease.OutBack);
		btnHome.DOAnchorPosY(-60f,0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing",1,0.2f);
		btnProgress.DOAnchorPosX (-88f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing",1,0.5f);
	}

    public void HidebtnProgress()
    {
        btnProgress.DOKill();
        // Slides the button to anchored x 90 and deactivates it only after the tween finishes.
        btnProgress.DOAnchorPosX (90f, 0.4f).SetEase(Ease.InBack).OnComplete(()=> {
            btnProgress.gameObject.SetActive(false);
        });
    }

    public void ShowChecklistPopup(Transform btn){
        BasePopUp.Show<CheckListPopup>("CleanupCheckListPopup", scaleCenter: btn);
    }

	public void ShowProgressChangeAnim(){
		btnProgress.DOKill ();
		// FastBeyond360 makes the 360° target a full turn rather than no rotation, and the
		// rotation is reset to identity at the end.
		btnProgress.DOLocalRotate(new Vector3 (0, 0, 360), 1f, RotateMode.FastBeyond360).SetEase (Ease.InOutQuart).OnComplete (delegate () {
			btnProgress.localRotation = Quaternion.identity;
		});
	}
}
