using UnityEngine;
using DG.Tweening;

/// <summary>
/// The kitchen behind the juice popup. It receives the finished juice cup when the popup closes.
/// </summary>
public class FoodmakeViewController : BaseView
{
    /// <summary>
    /// The juice is the whole level: every step counts as done, the cup stays in view, grown, and
    /// the level completes.
    /// </summary>
    public void YellowComplete(Transform cup)
    {
        var page = FoodmakePageManager.Instance;
        page.STEP_1 = true;
        page.STEP_2 = true;
        page.STEP_3 = true;
        page.STEP_4 = true;
        page.STEP_5 = true;

        page.quanpingParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/magic");

        cup.DOLocalMove(Vector3.zero, 0.6f).SetEase(Ease.OutQuart);
        cup.DOScale(1.5f, 0.6f).SetEase(Ease.OutBack);

        StartCoroutine(page.ShowLevelComplete());
    }
}
