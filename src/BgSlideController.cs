/*
 * Lets the player pan a background sideways by dragging on it, and also offers scripted tween
 * pans. Update checks whether a press began on this object's own collider, then passes each drag
 * frame to OnPointerDragHandler. OnGUI reads the same mouse events to pick the slide direction and
 * record the grab offset. The two paths share currentVector: the drag handler moves dragTarget
 * only while OnGUI has set a left or right direction, and a mouse-up clears it. The tween methods
 * set dragTarget's local x directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class BgSlideController : MonoBehaviour
{
	private enum slideVector
	{
		nullVector,
		left,
		right
	}

	public static BgSlideController Instance;
	/// <summary>
	/// Minimum drag time in seconds that OnGUI accumulates before it compares the pointer's x again
	/// to decide the direction.
	/// </summary>
	public float offsetTime = 0.01f;

	private Vector2 lastPos;

	private Vector2 currentPos;

	private slideVector currentVector;

	private float timer;

	/// <summary>
	/// Lerp factor toward the pointer target. It grows by 0.01 on each drag frame until it reaches
	/// 1, and from then on the target snaps straight to the pointer.
	/// </summary>
	public float m_dragMoveDamp;

	public Transform dragTarget;

	public float rightlimit;

	public Camera rayCastCamera;

	public float leftlimit;

	/// <summary>
	/// -1 sets every bit, so by default the press raycast tests all layers.
	/// </summary>
	public LayerMask dragRayCastMask = -1;
	private Vector3 m_dragOffset;

	private Vector3 m_screenPosition;

	private Vector3 m_currentPosition;

	private bool m_isDown;

	private float m_delt;

	private Vector3 m_currentDeltPos;

	private void Start()
	{
		this.m_isDown = false;
	}
	public void StartAnim(){
		// Input is blocked for the whole pan, and the block is removed only in the completion
		// callback.
		BlockLayer.Show("BlockLayer2");
		Sequence seq = DOTween.Sequence ();
		// Two 1.5 s legs run one after another, out to local x 3.8 and back to -3.49, so cleaning
		// starts after 3 s in all.
		seq.Append (this.dragTarget.DOLocalMoveX (3.8f, 1.5f));
		seq.Append (this.dragTarget.DOLocalMoveX (-3.49f, 1.5f));
		seq.Play().OnComplete (delegate () {
			BlockLayer.Remove();
			CleanPageManager.Instance.StartClean();
		});
	}
	public void TurnLeft(){
		this.dragTarget.DOLocalMoveX (3.8f, 0.5f);
	}
	public void TurnPositionX(float x){
		this.dragTarget.DOLocalMoveX (x, 0.5f);
	}
	private void Update()
	{
		if(!this.isActiveAndEnabled)
			return;
		// Presses are ignored while two or more fingers touch the screen.
		if (Input.touchCount < 2) {
			if (Input.GetMouseButtonDown (0)) {
				if (!this.m_isDown && !InputUtil.isOnUI) {
					if (InputUtil.CheckMouseOnUI ()) {
						return;
					}
					// A zero-length ray at the pointer's world point returns every collider under
					// it that matches dragRayCastMask.
					RaycastHit2D[] raycastHitInfoList = Physics2D.RaycastAll ((Vector2)rayCastCamera.ScreenToWorldPoint (Input.mousePosition), Vector2.zero, 0f, dragRayCastMask);
					if (raycastHitInfoList != null && raycastHitInfoList.Length > 0) {
						for (int i = 0; i < raycastHitInfoList.Length; i++) {
							RaycastHit2D raycastHitInfo = raycastHitInfoList [i];
		
							// Only the first hit is examined, because the loop exits after it
							// whether or not it belongs to this object.
							if (raycastHitInfo.collider.gameObject == base.gameObject) {
								this.m_isDown = true;
								break;
							}
							break;
						}
					}
				}
			} else if (this.m_isDown && Input.GetMouseButton (0)) {
				this.OnPointerDragHandler ();
			} else if (this.m_isDown && Input.GetMouseButtonUp (0)) {
				this.OnPointerUpHandler ();
			}
		}
	}

	private void OnPointerDragHandler()
	{
		// Nothing moves until OnGUI has seen enough horizontal motion to set a direction.
		if (this.currentVector != slideVector.nullVector) {
			if (this.m_dragMoveDamp < 1) {
				this.m_dragMoveDamp += 0.01f;
			}
			this.m_screenPosition = this.rayCastCamera.WorldToScreenPoint (this.dragTarget.position);
			// Keeps the target's own screen y and depth, so only the pointer's x drives the move.
			Vector3 screenPoint = new Vector3 (Input.mousePosition.x, this.m_screenPosition.y, this.m_screenPosition.z);
			this.m_currentPosition = this.rayCastCamera.ScreenToWorldPoint (screenPoint);
			// m_dragOffset, taken when the direction was set, keeps the grabbed point under the
			// pointer instead of centring the target on it.
			this.m_currentPosition += this.m_dragOffset;

			if (this.currentVector == slideVector.left) {
				// Dragging left holds x at or above rightlimit, and dragging right holds x at or
				// below leftlimit.
				if (this.m_currentPosition.x < this.rightlimit) {
					this.m_currentPosition.x = this.rightlimit;
				}
				this.m_delt = -0.01f;
			} else if (this.currentVector == slideVector.right) {
				if (this.m_currentPosition.x > this.leftlimit) {
					this.m_currentPosition.x = this.leftlimit;
				}
				this.m_delt = 0.01f;
			}
			if (Mathf.Abs(this.m_currentDeltPos.x - this.m_currentPosition.x) <= 0.1f) {
				this.m_currentDeltPos.x = this.m_currentPosition.x;
			} else {
				this.m_currentDeltPos.x += this.m_delt;
			}
			// Example: at a damp of 0.5 the target covers half the remaining gap each frame, so a
			// gap of 8 closes by 4, then 2, then 1.
			this.dragTarget.position = Vector3.Lerp (this.dragTarget.position, this.m_currentPosition, this.m_dragMoveDamp);
		}
	}

	private void OnPointerUpHandler()
	{
		this.m_isDown = false;
	}

	private void OnGUI()
	{
		// A press restarts direction sampling and takes a snapshot of the target's position.
		if ((Event.current.type == EventType.MouseDown))
		{
			this.lastPos = Event.current.mousePosition;
			this.currentPos = Event.current.mousePosition;
			this.timer = 0f;
			this.m_currentDeltPos = this.dragTarget.position;

		}
		if ((Event.current.type == EventType.MouseDrag))
		{
			this.currentPos = Event.current.mousePosition;
			this.timer += Time.deltaTime;
			// Example: with offsetTime 0.01, the direction is checked again once more than 0.01 s
			// of drag time has built up, and then the timer restarts.
			if (this.timer > this.offsetTime)
			{

				if (this.currentPos.x < this.lastPos.x)
				{
					// Returning while the direction is unchanged skips the lastPos and timer
					// reset, so later comparisons keep measuring from the older sample.
					if (this.currentVector == slideVector.left)
					{
						return;
					}
					this.m_screenPosition = this.rayCastCamera.WorldToScreenPoint (this.dragTarget.position);
					// Offset between the target and the pointer's world point, recomputed only
					// when the direction changes.
					this.m_dragOffset = this.dragTarget.position - this.rayCastCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, this.m_screenPosition.y, this.m_screenPosition.z));
					this.currentVector = slideVector.left;
				}
				if (this.currentPos.x > this.lastPos.x)
				{
					if (this.currentVector == slideVector.right)
					{
						return;
					}
					this.m_screenPosition = this.rayCastCamera.WorldToScreenPoint (this.dragTarget.position);
					this.m_dragOffset = this.dragTarget.position - this.rayCastCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, this.m_screenPosition.y, this.m_screenPosition.z));
					this.currentVector = slideVector.right;
				}
				this.lastPos = this.currentPos;
				this.timer = 0f;
			}
		}
		if (Event.current.type == EventType.MouseUp)
		{
			// Clearing the direction turns OnPointerDragHandler into a no-op until the next drag
			// sets one.
			this.currentVector = slideVector.nullVector;
		}
	}
}
