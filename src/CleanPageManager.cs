/*
 * Drives the room-cleaning level. After loading it runs a scene lock and a storyboard, then pans
 * the background and shows a hand hint. BgSlideController.StartAnim calls StartClean back to bring
 * in the buttons. The view controller sets STEP_1 to STEP_5 and calls CheckLevelComplete, which
 * starts the story once all five are true, and StartStory later swaps the game views for the photo
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class CleanPageManager : GamePageManager
{
	public static CleanPageManager Instance;

	[Space()]	
	public CleanPageUIController uiController = null;
	public CleanPageViewController gameViewController = null;
	public PhotoViewController photoViewController = null;
	public CleanStoryController storyController = null;
	public BgSlideController bgSlideController = null;
	public Transform Bglisde = null;

	void Awake(){
		// Other scripts reach this page through Instance, so it must be set before they call it.
		Instance = this;
	}
	protected override void Init(){
		
	}
	protected override void OnLoadingRemoved(){
		ModuleManager.Instance.EnterModule("comb1.0_core_clean_up_room");

		ShowSceneLock("Level4",delegate() {
			
			StoryBoardPopup.ShowStoryBoard("Level4/4.png",string.Empty,"Level4/storyboard4",5f).onCloseEvent.AddListener(delegate() {
				bgSlideController.StartAnim();
				uiController.ShowHandTip();
			});
		});
		// Preloading starts at once and runs alongside the scene lock and the storyboard.
		gameViewController.StartPreLoad();
	}
	public void StartClean(){
		uiController.HideHandTip();
		uiController.StartCoroutine(uiController.ShowUI());
	}
	protected override void OnUnlockContents(){
	}

	protected override void OnUnlockLevels(){
		uiController.UnlockLevels();
	}

	public void StartStory(){
		Destroy(this.gameViewController.gameObject);
		Destroy(this.storyController.gameObject);
		this.DestroyLoaded();
		this.photoViewController.gameObject.SetActive(true);
		BlockLayer.Show("BlockLayer2");
		this.photoViewController.OnPreloaded += delegate() {
			BlockLayer.Remove();

			this.photoViewController.StartCoroutine(this.photoViewController.ShowAnim());
		};
		this.photoViewController.StartPreLoad();
	}
	public bool CheckLevelComplete(bool showChangeAnim = true){
		if (showChangeAnim) {
			uiController.ShowProgressChangeAnim();
		}
		
		// All five steps must be set, and if any is false the method returns false after the
		// optional spin.
		if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5) {
			uiController.HidebtnProgress();

			// Turns off the 2D collider on Bglisde so raycasts no longer hit it.
			Bglisde.GetComponent<BoxCollider2D>().enabled = false;
			BlockLayer.Show("BlockLayer2");
			// The input block stays until the story controller reports that it has preloaded.
			this.storyController.OnPreloaded += delegate() {
				BlockLayer.Remove();
				this.storyController.StartCoroutine(storyController.ShowSerena());
			};
			this.storyController.StartPreLoad();
			return true;
		}
		return false;
	}

	public IEnumerator ShowLevelComplete(){
		yield return new WaitForSeconds(1f);
		// Only raises the unlocked map level to 5, so a higher saved level is kept.
		if (UnlockManager.instance.GetUnlockMapLevel () < 5) {
			BasePageManager.sharedData["UnlockedMap"] = 5;
			UnlockManager.instance.SetMapLevel (5);
		}
		UnlockManager.instance.SaveLvCompleteCount();


		AudioManager.Instance.PlaySoundEffect("UI/MagicWand",1);
		levelfinishParticle.Play();

		// Input stays blocked for the 2 s the effect plays, and then the map page loads.
		BlockLayer.Show("BlockLayer2");
		yield return new WaitForSeconds(2f);
		BlockLayer.Remove();
		Loading.Create("MapPage");
	}
}
