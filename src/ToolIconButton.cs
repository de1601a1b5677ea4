using UnityEngine;
using DG.Tweening;

/// <summary>
/// An icon in a tool bar. While its lockIcon shows, the icon's content is still to be bought.
/// </summary>
public class ToolIconButton : MonoBehaviour
{
    public GameObject lockIcon;

    public bool isLocked
    {
        get { return lockIcon && lockIcon.activeSelf; }
    }

    /// <summary>
    /// Hides the lock; animated, it shrinks away first.
    /// </summary>
    public void Unlock(bool animate)
    {
        if (!isLocked)
            return;
        if (animate)
            lockIcon.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() => lockIcon.SetActive(false));
        else
            lockIcon.SetActive(false);
    }
}
