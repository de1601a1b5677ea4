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
        // Input stays blocked until the view has preloaded.
        BlockLayer.Show("BlockLayer2");
        viewController.gameObject.SetActive(true);
        viewController.OnPreloaded += () =>
        {
            BlockLayer.Remove();
            BasePopUp.Show<JuicePopup>("JuicePopup");
        };
        viewController.StartPreLoad();
    }

    public IEnumerator ShowLevelComplete()
    {
        yield return new WaitForSeconds(1f);

        // Only raises the unlocked map to 4; a higher saved level is left as it is.
        if (UnlockManager.instance.GetUnlockMapLevel() < 4)
        {
            BasePageManager.sharedData["UnlockedMap"] = 4;
            UnlockManager.instance.SetMapLevel(4);
        }
        UnlockManager.instance.SaveLvCompleteCount();

        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();

        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        Loading.Create("MapPage");
    }
}
