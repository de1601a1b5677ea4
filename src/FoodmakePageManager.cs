using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the juice level: once the view is ready the juice popup opens, and the finished cup
/// (FoodmakeViewController.YellowComplete) completes the level.
/// </summary>
public class FoodmakePageManager : GamePageManager
{
    public static FoodmakePageManager Instance;

    [Space]
    public FoodmakeViewController viewController;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        ShowSceneLock("Level3", () =>
        {
            // Input stays blocked until the view has preloaded.
            BlockLayer.Show("BlockLayer2");
            viewController.gameObject.SetActive(true);
            viewController.OnPreloaded += () =>
            {
                BlockLayer.Remove();
                BasePopUp.Show<JuicePopup>("JuicePopup");
            };
            viewController.StartPreLoad();
        });
    }

    public IEnumerator ShowLevelComplete()
    {
        yield return new WaitForSeconds(1f);
        yield return FinishLevel(4);
    }
}
