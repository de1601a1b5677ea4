using UnityEngine;

/// <summary>
/// The level's check list: one tick for each of the page's five steps already done.
/// </summary>
public class CheckListPopup : BasePopUp
{
    [Space]
    public GameObject[] ticks;

    protected override void OnStart()
    {
        base.OnStart();
        var page = GamePageManager.gamePageInstance;
        bool[] steps = page ? new bool[] { page.STEP_1, page.STEP_2, page.STEP_3, page.STEP_4, page.STEP_5 } : new bool[5];
        for (int i = 0; i < ticks.Length && i < steps.Length; i++)
        {
            if (ticks[i])
                ticks[i].SetActive(steps[i]);
        }
    }
}
