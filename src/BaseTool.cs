using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the draggable tools. Starting a drag plays the tool's voice and hides its drag tip. A
/// tool whose lockIcon shows is locked: it does not drag, and pressing it opens the shop.
/// Subclasses that need Start must override it and call base.Start().
/// </summary>
public class BaseTool : MonoBehaviour, IPointerDownHandler
{
    public IapPopUp.IapShopType iapShopType;
    public UGUIDrag drager;
    public GameObject draggingTip;
    public string startDragVoicePath;
    public GameObject lockIcon;

    public bool isLocked
    {
        get { return lockIcon && lockIcon.activeSelf; }
    }

    protected virtual void Start()
    {
        if (!drager)
            drager = GetComponent<UGUIDrag>();
        if (isLocked && IapPopUp.IsBought(iapShopType))
            lockIcon.SetActive(false);
        if (drager)
        {
            drager.OnBeginDragAction -= OnDragerBegin;
            drager.OnBeginDragAction += OnDragerBegin;
            if (isLocked)
                drager.canDrag = false;
        }
    }

    void OnDragerBegin(UGUIDrag d, PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(startDragVoicePath))
            AudioManager.Instance.PlaySoundEffect(startDragVoicePath);
        if (draggingTip)
            draggingTip.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isLocked)
            BasePopUp.Show<IapPopUp>("IapPopUp");
    }

    public void SetDragEnable(bool enable)
    {
        if (drager)
            drager.canDrag = enable;
    }

    /// <summary>
    /// Removes the lock, so the tool drags from now on.
    /// </summary>
    public void Unlock()
    {
        if (!isLocked)
            return;
        lockIcon.SetActive(false);
        if (drager)
            drager.canDrag = true;
    }
}
