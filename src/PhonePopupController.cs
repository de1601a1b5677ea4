/*
 * Drives a ringing phone popup. Once it is shown, a looping ring sound and a button animation
 * start, and tapping the button stops them and plays a fixed two-person call one line at a time.
 * Each line waits on the talk UI's next button, whose handler either queues the next line or,
 * after the last one, marks the call complete and plays the popup's own close animation. That
 * close then reports completion to the page's view controller, while destroying the popup earlier
 * reports the call as unfinished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class PhonePopupController : BasePopUp
{
	[Space]
	public Transform btnGet;
	public TalkUIController talkUIController;

	private bool m_serenaTalk;
	private int m_index;
	private bool m_isComplete;
	private bool m_touchGet;

	/// <summary>
	/// Entries pair by index with voUrl, so both arrays must keep the same length; Talk reads both
	/// with m_index and stops once it reaches text.Length.
	/// </summary>
	protected string[] text = new string[] { "Hello, Elaine.", "Hi, Serena. I heard what happen in the canteen today, are you ok?", "I'm actually not that good, Elaine.", "Where are you now, Serena?", "I am home.", "Ok, see you later. Bye." };
	protected string[] voUrl = new string[] { "Level2/serena2-1", "Level2/Elaine2-1", "Level2/serena2-2", "Level2/Elaine2-2", "Level2/serena2-3", "Level2/Elaine2-3" };
  
	protected override void OnStart()
	{
		base.OnStart();
		m_index = 0;
		m_serenaTalk = true;
	}

	protected override void OnShow()
	{
		base.OnShow();
		StartCoroutine(Init());
	}

	IEnumerator Init()
	{
		yield return new WaitForEndOfFrame();
		btnGet.GetComponent<Animator>().enabled = true;
		AudioManager.Instance.PlayMusic("effect/phonemsg", 1, true);
	}

	public void OnClickGet()
	{
		btnGet.GetComponent<Animator>().enabled = false;
		btnGet.GetComponent<UITouchScale>().enabled = false;
		btnGet.GetComponent<Image>().color = Color.white;
		AudioManager.Instance.StopMusicByPath("effect/phonemsg");
		m_touchGet = true;
		StartCoroutine(Talk());
	}

	public IEnumerator Talk()
	{
		yield return new WaitForEndOfFrame();
		talkUIController.gameObject.SetActive(true);
    
		// m_serenaTalk starts true in OnStart and flips on every line, so even indexes show on the
		// left and odd ones on the right; with six lines the call ends on a right-side line.
		if (m_serenaTalk)
		{
			m_serenaTalk = false;
			talkUIController.ShowLeft(text[m_index], voUrl[m_index], false);
		}
		else
		{
			m_serenaTalk = true;
			talkUIController.ShowRight(text[m_index], voUrl[m_index], true);
		}
    
		m_index++;
		talkUIController.ShowNextBtn();
		// Assigning rather than adding replaces the previous line's handler, so a press only runs
		// the handler for the line currently shown.
		talkUIController.onNext = () =>
		{
			talkUIController.StopSound();
			talkUIController.Hide();
			talkUIController.btnNext.gameObject.SetActive(false);
			// m_index was already incremented above, so after the sixth line it equals 6 and the
			// call ends instead of indexing past the arrays.
			if (m_index == text.Length)
			{
				talkUIController.gameObject.SetActive(false);
				StartCoroutine(Complete());
				m_isComplete = true;
				// This block layer stays up until CompleteClose removes it after the mask fade.
				BlockLayer.Show("BlockLayer2");
			}
			else
				StartCoroutine(Talk());
		};
	}

	IEnumerator Complete()
	{
		AudioManager.Instance.PlaySoundEffect("UI/magic");
		onCloseEvent.AddListener(() =>
		{
			SpaPageManager.Instance.viewController.TalkComplete();
		});
    
		yield return new WaitForEndOfFrame();
		StartCoroutine(CompleteClose());
	}

	IEnumerator CompleteClose()
	{
		foreach (Graphic item in animDisables)
		{
			if (item != null)
			{
				item.raycastTarget = false;
			}
		}
		yield return new WaitForSeconds(0.5f);

		AudioManager.Instance.PlaySoundEffect("UI/pop_up_close");
		// Either slides the container off the top or shrinks it to zero, moving toward scaleCenter
		// when one is set, before OnClose runs.
		if (animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        }
        else
        {
            if (scaleCenter)
            {
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }

        OnClose();
        mask.raycastTarget = false;
        yield return mask.DOFade(0, 0.35f).WaitForCompletion();
        BlockLayer.Remove();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
		// Leaving before the last line reports the call as unfinished, and the ring is stopped
		// here only if the button was never tapped, since OnClickGet stops it otherwise.
		if (!m_isComplete)
			SpaPageManager.Instance.viewController.TalkNotComplete();
		if (!m_touchGet)
			AudioManager.Instance.StopMusicByPath("effect/phonemsg");
	}
}
