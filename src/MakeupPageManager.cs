/*
 * Drives the makeup level as a GamePageManager. After loading it enters a module and shows a
 * storyboard; closing that preloads the game view, shows bella and plays the UI intro.
 * CheckLevelComplete ends the level once all five STEP flags are set, which swaps the game view
 * for the story view; the story's end then calls ShowLevelComplete to save progress and load the
 * map page. Awake stores the instance so the views can reach the running manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MakeupPageManager : GamePageManager
{
    public static MakeupPageManager Instance;

    [Space]
    public MakeupUIController uiController;
    public MakeupGameViewController gameViewController;
    public ParticleSystem ringParticle;
    public MakeupStoryViewController storyController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule("comb1.0_core_spa",false);

        StoryBoardPopup.ShowStoryBoard("Level1/1.png", string.Empty, "Level1/storyboard1",5.5f).onCloseEvent.AddListener(() =>
        {
            StartMakeup();
        });        
    }

    public void StartMakeup()
    {
        // The block layer stays up until the game view's preload finishes; the OnPreloaded handler
        // is attached before StartPreLoad is called.
        BlockLayer.Show("BlockLayer2");
        gameViewController.gameObject.SetActive(true);
        gameViewController.OnPreloaded += () => {
            BlockLayer.Remove();
            gameViewController.Showbella();
            uiController.StartCoroutine(uiController.ShowUI());
        };
        gameViewController.StartPreLoad();
    }

    private void Make()
    {
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        // Pass false to skip the progress button spin.
        if (showChangeAnim)
            uiController.ShowProgressChangeAnim();
        // Returns true only when STEP_1 through STEP_5 are all set, after starting the model
        // change and the story.
        if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5)
        {
            gameViewController.ChangeModelAnim();
            StartCoroutine(StartStory());                      
            return true;
        }

        return false;
    }

    public IEnumerator StartStory()
    {
        uiController.HideFirstBar();
        uiController.HidebtnProgress();

        // The 1.5 s wait is longer than the 0.4 s slide-outs of the bar and progress button.
        yield return new WaitForSeconds(1.5f);

        // The game view and loaded assets are destroyed before the story view preloads behind the
        // block layer.
        Destroy(gameViewController.gameObject);
        DestroyLoaded();

        storyController.gameObject.SetActive(true);
        BlockLayer.Show("BlockLayer2");
        storyController.OnPreloaded += () => {
            BlockLayer.Remove();
            storyController.StartGame();
        };
        storyController.StartPreLoad();
    }

    public IEnumerator ShowLevelComplete()
    {
        yield return new WaitForSeconds(1.0f);

        // The map level is raised to 2 only when it is lower, so a higher saved level is kept.
        if (UnlockManager.instance.GetUnlockMapLevel() < 2)
        {
            BasePageManager.sharedData["UnlockedMap"] = 2;
            UnlockManager.instance.SetMapLevel(2);
        }

        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();

        // Input stays blocked for the 2 s after the particle starts, until MapPage loading begins.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        Loading.Create("MapPage");
    }
}
