using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The photo at the end of the cleaning level: it pops in with a camera click, stays a moment,
/// then the level completes.
/// </summary>
public class PhotoViewController : BaseView
{
    [Space]
    public Transform photo;

    public IEnumerator ShowAnim()
    {
        yield return new WaitForEndOfFrame();
        AudioManager.Instance.PlaySoundEffect("UI/button_camera", 1, 0);
        if (photo)
        {
            photo.localScale = Vector3.zero;
            yield return photo.DOScale(1f, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        }
        yield return new WaitForSeconds(2f);
        StartCoroutine(CleanPageManager.Instance.ShowLevelComplete());
    }
}
