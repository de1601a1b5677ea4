using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// An icon in a tool bar. While its lockIcon shows, the icon's content is still to be bought:
/// a click opens the shop instead of applying the icon's choice.
/// </summary>
public class ToolIconButton : Button
{
    public GameObject lockIcon;

    public bool isLocked
    {
        get { return lockIcon && lockIcon.activeSelf; }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if (isLocked)
            BasePopUp.Show<IapPopUp>("IapPopUp");
        else
            base.OnPointerClick(eventData);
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
