/*
 * Runs the room's five cleaning tasks as a step machine keyed by m_completeStep, which goes from 0
 * to 4. Callbacks from the drag and touch tools count removed items. When a task's count is
 * reached, they set its STEP flag on CleanPageManager, call CheckLevelComplete and advance the
 * step. ShowNextStep then enables the colliders for the next task, pans the background through
 * BgSlideController and moves the hand hint, and Start enters step 0 by sliding in the cleaning
 * tool.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CleanPageViewController : BaseView
{
	[Space()]
	public SpriteDrag flowerDrag = null;

	public Transform letters = null;

	public UGUIDrag tool1 = null;

	public Animator too1Anim = null;

	public SpriteRenderer flower = null;
	public SpriteRenderer cloth1 = null;
	public SpriteRenderer cloth2 = null;
	public SpriteRenderer rubbish = null;

	public SpriteRenderer drape1 = null;
	public SpriteRenderer drape2 = null;
	public SpriteRenderer drape3 = null;
	public SpriteRenderer drape4 = null;

	public Transform handTip = null;
	public Transform handRorateTip = null;
	public Transform[] handTips = null;

	/// <summary>
	/// Number of dirt spots removed with the tool; step 1 needs exactly 5.
	/// </summary>
	private int m_countDirty;

	private int m_countCloth;

	private int m_countDrape;



	/// <summary>
	/// Last finished task, read by ShowNextStep; 0 means none.
	/// </summary>
	private int m_completeStep = 0;

	/// <summary>
	/// Counts removed spots whose name ends in a digit from 1 to 3, and the third one triggers a
	/// single background pan.
	/// </summary>
	private int m_dirtyIndex = 0;

	/// <summary>
	/// Once this is true, dirt removal triggers no further automatic pan.
	/// </summary>
	private bool m_scroll;

	public void Start()
	{
		m_countDirty = 0;
		ShowNextStep ();
	}

	public void OnTouchRubbish(){
		AudioManager.Instance.PlaySoundEffect("Level4/wait");
		BasePopUp.Show<LetterPopupcontoller>("LetterPopup", null);
		if (handTip) {
			handTip.DOKill ();
			handTip.gameObject.SetActive (false);
		}
	}
	public void LetterComplete(){
		if (!CleanPageManager.Instance.STEP_2) {
			CleanPageManager.Instance.quanpingParticle.Play();
			CleanPageManager.Instance.STEP_2 = true;
			CleanPageManager.Instance.CheckLevelComplete();
			AudioManager.Instance.PlaySoundEffect("UI/magic",1);
			m_completeStep = 2;
		}
		letters.gameObject.SetActive (false);
		ShowNextStep ();
	}
	public void ShowTool1(){
		// OnTool1Back runs each time the tool's drag tween ends, and it unsubscribes itself once
		// all 5 spots are gone.
		tool1.OnTweenOverAction += this.OnTool1Back;
		tool1.transform.DOLocalMoveX (113f, 0.4f);
	}
	public void HideTool1(){
		tool1.transform.DOLocalMoveX (-156f, 0.4f);
	}
	public void OnHoverDirty(CollisionTriggerTool tool){
		if (!this.too1Anim.enabled) {
			this.too1Anim.enabled = true;
		}
		SpriteRenderer sr = tool.currentCollider.GetComponent<SpriteRenderer> ();
		Color color = sr.color;
		// Each hover frame fades the spot by 0.01, so from full alpha it takes about 91 frames to
		// drop below 0.1 and be removed.
		color.a -= 0.01f;
		sr.color = color;
		if (color.a < 0.1f) {
			UnityEngine.Object.Destroy (sr.gameObject);
			if (too1Anim.enabled) {
				too1Anim.enabled = false;
			}
			CleanPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.bounds.center;
			CleanPageManager.Instance.togetherParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny",1);
			++this.m_countDirty;
			// The last character of the collider's name is parsed as an index, and a non-digit
			// there throws a FormatException.
			int index = int.Parse(tool.currentCollider.name.Substring(tool.currentCollider.name.Length-1, 1));
			if (index <= 3) {
				m_dirtyIndex++;
				// Example: if spots 1, 2 and 3 are removed first, the third sets m_scroll and pans
				// left. Removing spot 4 or 5 earlier sets m_scroll and so cancels that pan.
				if ((m_dirtyIndex == 3) && !m_scroll) {
					m_scroll = true;
					CleanPageManager.Instance.bgSlideController.TurnLeft();
				}
			}else
				m_scroll = true;
		}
	}
	public void OnHoverDirtyOut(){
		if (too1Anim.enabled) {
			too1Anim.enabled = false;
		}
	}

	private void OnTool1Back(UGUIDrag drager)
	{
		if (too1Anim.enabled) {
			too1Anim.enabled = false;
		}
		// The step finishes only when the tool returns after the fifth spot, not at the moment
		// that spot vanishes.
		if (this.m_countDirty == 5) {
			tool1.OnTweenOverAction -= this.OnTool1Back;
			if (!CleanPageManager.Instance.STEP_1) {
				CleanPageManager.Instance.quanpingParticle.Play();
				CleanPageManager.Instance.STEP_1 = true;
				CleanPageManager.Instance.CheckLevelComplete();
				AudioManager.Instance.PlaySoundEffect("UI/magic",1);
				m_completeStep = 1;
				ShowNextStep ();
			}
		}
	}

	public void OnHoverFlower(SpriteCollisionTriggerTool tool){

		Transform trans = tool.transform;
		Transform targetTrans = tool.currentCollider.transform;
		// After reparenting, the flower's following local moves are relative to the target.
		trans.SetParent(targetTrans);
		// Lifts the flower 2.3 units above the target and shrinks it to half size over 0.4 s, then
		// raises its sorting order, and after 0.5 s settles it onto the target.
		trans.DOLocalMove (targetTrans.localPosition + new Vector3(0,2.3f,0), 0.4f).OnComplete (delegate { trans.GetComponent<SpriteRenderer>().sortingOrder = 1;});
		trans.DOScale (0.5f, 0.4f);
		trans.DOLocalMove (targetTrans.localPosition, 0.4f).SetDelay(0.5f);
		// Removing the collider, the drag script and the trigger keeps the flower from being
		// dragged or matched again.
		GameObject.Destroy (tool.currentCollider);
		GameObject.Destroy (tool.drager);
		GameObject.Destroy (tool);
		if (!CleanPageManager.Instance.STEP_3) {
			CleanPageManager.Instance.quanpingParticle.Play();
			CleanPageManager.Instance.STEP_3 = true;
			CleanPageManager.Instance.CheckLevelComplete();
			AudioManager.Instance.PlaySoundEffect("UI/magic",1);
		}
		// Unlike the other tasks, the step change and ShowNextStep run here even when STEP_3 was
		// already set.
		m_completeStep = 3;
		ShowNextStep ();
	}

	public void OnHoverChest(SpriteCollisionTriggerTool tool){

		CleanPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.bounds.center;
		CleanPageManager.Instance.togetherParticle.Play();

		AudioManager.Instance.PlaySoundEffect("UI/shiny",1);
		++this.m_countCloth;
		tool.currentCollider.GetComponent<SpriteRenderer> ().enabled = true;

		// Two cloths finish the task. After the first, m_completeStep is still 3, so ShowNextStep
		// runs case 3 again.
		if (this.m_countCloth == 2) {
			m_completeStep = 4;
			if (!CleanPageManager.Instance.STEP_4) {

				CleanPageManager.Instance.quanpingParticle.Play();
				CleanPageManager.Instance.STEP_4 = true;
				CleanPageManager.Instance.CheckLevelComplete();
				AudioManager.Instance.PlaySoundEffect("UI/magic",1);
			}
		}
		GameObject.Destroy (tool.currentCollider);
		GameObject.Destroy (tool.drager);
		GameObject.Destroy (tool);
		GameObject.Destroy (tool.gameObject);
		ShowNextStep ();
	}

	public void OnTouchDrape(SpriteRenderer sr){
		if (handRorateTip.gameObject.activeSelf) {
			handRorateTip.DOKill ();
			handRorateTip.gameObject.SetActive (false);
		}
		Color color = sr.color;
		// Each touch takes away 0.5 alpha, so a drape at full alpha is removed on the second
		// touch.
		color.a -= 0.5f;
		sr.color = color;
		if (color.a < 0.1f) {
			UnityEngine.Object.Destroy (sr.gameObject);
			CleanPageManager.Instance.togetherParticle.transform.position = sr.transform.position;
			CleanPageManager.Instance.togetherParticle.Play();



			AudioManager.Instance.PlaySoundEffect("UI/shiny",1);
			AudioManager.Instance.PlaySoundEffect("UI/bed sheet",1);
			++this.m_countDrape;
			if (m_countDrape == 1) {
				AudioManager.Instance.PlaySoundEffect("Level4/clean");
			}
			// The fourth removed drape finishes the last task, and no next step follows.
			if (this.m_countDrape == 4 && !CleanPageManager.Instance.STEP_5) {
				CleanPageManager.Instance.quanpingParticle.Play();
				CleanPageManager.Instance.STEP_5 = true;
				CleanPageManager.Instance.CheckLevelComplete();
				AudioManager.Instance.PlaySoundEffect("UI/magic",1);
			}
		}

	}

	public void ShowNextStep(){
		switch (m_completeStep) {
		case 0:
			ShowTool1 ();		
			break;

		case 1:
			
			// Pans to frame the rubbish, then pulls the tool back and lets the rubbish be touched.
			CleanPageManager.Instance.bgSlideController.TurnPositionX(-3.1f);
			HideTool1 ();
			rubbish.GetComponent<BoxCollider2D> ().enabled = true;
			if (handTip) {
				
				handTip.gameObject.SetActive (true);
				handTip.localPosition = new Vector2(3.82f,-0.22f);
				// SetLoops(-1) jumps back to the start position on each loop rather than bouncing.
				handTip.DOLocalMove (new Vector2(4.66f,0.22f),1.2f).SetLoops (-1);
			}
			break;
		case 2:
			flower.GetComponent<BoxCollider2D> ().enabled = true;
			if (handTip) {
				handTip.DOKill ();
				handTip.gameObject.SetActive (true);
				handTip.localPosition = new Vector2(5.91f,2.41f);
				handTip.DOLocalMove (new Vector2(3.82f,-0.22f),1.2f).SetLoops (-1);
			
			}
			break;
		case 3:
			CleanPageManager.Instance.bgSlideController.TurnPositionX(2.15f);
			cloth1.GetComponent<BoxCollider2D> ().enabled = true;
			cloth2.GetComponent<BoxCollider2D> ().enabled = true;
			if (handTip) {
				handTip.DOKill ();
				handTip.gameObject.SetActive (true);
				handTip.localPosition = new Vector2(-2.47f,-0.49f);
				handTip.DOLocalMove (new Vector2(0.69f,3.79f),1.2f).SetLoops (-1);

			}
			break;
		case 4:
			// The final step hides the single hint and shows every hint in handTips instead.
			CleanPageManager.Instance.bgSlideController.TurnPositionX(3.4f);
			drape1.GetComponent<BoxCollider2D> ().enabled = true;
			drape2.GetComponent<BoxCollider2D> ().enabled = true;
			drape3.GetComponent<BoxCollider2D> ().enabled = true;
			drape4.GetComponent<BoxCollider2D> ().enabled = true;
			if (handTip) {
				handTip.DOKill ();
				handTip.gameObject.SetActive (false);
			}
			foreach(Transform t in handTips)
				t.gameObject.SetActive(true);
			break;
		}
	}
}
