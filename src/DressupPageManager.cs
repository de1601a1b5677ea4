using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the dress-up level: the view comes in with the tool bar, and once hair, eyes, mouth and
/// face mask are done the map's level 6 opens.
/// </summary>
public class DressupPageManager : GamePageManager
{
    public static DressupPageManager Instance;

    [Space]
    public MakeupUIController uiController;
    public DressupGameViewController gameViewController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        ShowSceneLock("Level5", ShowGameView);
    }

    void ShowGameView()
    {
        // Input stays blocked until the game view finishes preloading.
        BlockLayer.Show("BlockLayer2");
        gameViewController.gameObject.SetActive(true);
        gameViewController.OnPreloaded += () =>
        {
            BlockLayer.Remove();
            gameViewController.Showbella();
            uiController.StartCoroutine(uiController.ShowUI());
        };
        gameViewController.StartPreLoad();
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockToolsAndDecoras();
    }

    protected override void OnUnlockLevels()
    {
        uiController.UnlockLevels();
    }

    /// <summary>
    /// The dress-up view never sets STEP_3, so its four steps (hair, eyes, mouth, face mask)
    /// finish the level. Returns true when they are all set.
    /// </summary>
    public bool CheckLevelComplete(bool showChangeAnim = true)
    {
        if (showChangeAnim)
            uiController.ShowProgressChangeAnim();
        if (STEP_1 && STEP_2 && STEP_4 && STEP_5)
        {
            uiController.HideFirstBar();
            uiController.HidebtnProgress();
            StartCoroutine(ShowLevelComplete());
            return true;
        }
        return false;
    }

    public IEnumerator ShowLevelComplete()
    {
        // Leaves time for the last step's effect (the face mask animation) to play.
        yield return new WaitForSeconds(1.5f);
        yield return FinishLevel(6);
    }
}
