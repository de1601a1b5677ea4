/*
 * Runs the second level's page. It exposes itself as a static instance, initializes its UI and
 * view controllers, and after loading plays a scene lock and a storyboard before showing the first
 * character and the UI. Progress checks use five step flags to decide whether to unlock a final
 * tool or start the ending story, and the level-complete routine raises the saved map level and
 * returns to the map page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpaPageManager : GamePageManager
{
    public static SpaPageManager Instance;
    [Space]
    public SpaPageUIController uiController;
    public SpaPageViewController viewController;
    public SpaPageStoryController storyController;
    public RectTransform nextStory;

    void Awake()
    {
        // Set in Awake so other objects, such as the phone popup, can reach the view controller
        // through SpaPageManager.Instance.
        Instance = this;
    }

    protected override void Init()
    {
        uiController.Init();
        viewController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("comb1.0_core_clean_up", false);
        ShowSceneLock("Level2", () =>
        {
            StoryBoardPopup.ShowStoryBoard("Level2/2.png", string.Empty, "Level2/storyboard2", 5.8f).onCloseEvent.AddListener(
                () =>
                {
                    viewController.ShowBella();
                    uiController.StartCoroutine(uiController.ShowUI());
                });
        });
        // Preloading starts right away, alongside the scene lock and storyboard rather than after
        // them.
        viewController.StartPreLoad();
    }

    protected override void OnUnlockContents()
    {
        
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    /// <summary>
    /// Returns true when either branch is taken; all five steps are tested first, so finishing
    /// everything starts the ending instead of unlocking tool 7.
    /// </summary>
    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        if (showChangeAnim)
            uiController.ShowProgressChangeAnim();

        if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5)
        {
            // The ending dialogue runs first; its end (or skip) shows the level complete.
            storyController.gameObject.SetActive(true);
            storyController.OnPreloaded += () => storyController.StartCoroutine(storyController.ShowAnim1());
            storyController.StartPreLoad();
            return true;
        }
        else if (STEP_1 && STEP_2 && STEP_3 && STEP_4)
        {
            viewController.Tool7CanUse();
            return true;
        }
        return false;
    }

    public IEnumerator ShowLevelComplete()
    {
        yield return new WaitForSeconds(1f);
        // Only raises the unlocked map to 3, so a saved value already above 3 is kept.
        if (UnlockManager.instance.GetUnlockMapLevel() < 3)
        {
            BasePageManager.sharedData["UnlockedMap"] = 3;
            UnlockManager.instance.SetMapLevel(3);
        }
        UnlockManager.instance.SaveLvCompleteCount();


        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
		levelfinishParticle.Play ();
        BlockLayer.Show("BlockLayer2");

        // The block layer holds input for the two seconds of particles before the map page loads.
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove(0);
		Loading.Create ("MapPage");
    }
}
