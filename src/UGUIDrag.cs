using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Drags dragTarget with the pointer in world space, keeping its z and the point where it was
/// grabbed. When the drag ends the target flies back to where the drag began, unless a tool took
/// it over by turning canDrag off.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform dragTarget;
    public bool canDrag = true;
    public bool isDragging;

    public Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public Action<UGUIDrag, PointerEventData> OnEndDragAction;
    public Action<UGUIDrag> OnTweenOverAction;
    public Action<UGUIDrag> OnFrameAction;

    Vector3 m_startPos;
    Vector3 m_offset;
    bool m_hasStart;
    bool m_backing;

    void Awake()
    {
        if (!dragTarget)
            dragTarget = transform;
    }

    void Update()
    {
        if (OnFrameAction != null)
            OnFrameAction(this);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!enabled || !canDrag)
            return;
        if (!dragTarget)
            dragTarget = transform;

        // Grabbed again while flying back: the flight stops and the old start point is kept.
        if (m_backing)
        {
            dragTarget.DOKill();
            m_backing = false;
        }
        else
        {
            m_startPos = dragTarget.position;
            m_hasStart = true;
        }
        m_offset = dragTarget.position - PointerWorld(eventData.pressPosition);
        isDragging = true;
        InputUtil.isOnUI = true;
        if (OnBeginDragAction != null)
            OnBeginDragAction(this, eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging || !canDrag || !enabled)
            return;
        Vector3 pos = PointerWorld(eventData.position) + m_offset;
        pos.z = dragTarget.position.z;
        dragTarget.position = pos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The end is heard even when a tool already ended the drag (BackPosition); only a drag still
        // under way flies back.
        bool wasDragging = isDragging;
        StopDragging();
        if (OnEndDragAction != null)
            OnEndDragAction(this, eventData);
        if (wasDragging && canDrag)
            BackPosition();
    }

    Vector3 PointerWorld(Vector2 screen)
    {
        return Camera.main.ScreenToWorldPoint(screen);
    }

    void StopDragging()
    {
        if (isDragging)
            InputUtil.isOnUI = false;
        isDragging = false;
    }

    /// <summary>
    /// Flies dragTarget back to where the drag began, then calls OnTweenOverAction. Called while a
    /// drag is still under way, it ends that drag.
    /// </summary>
    public void BackPosition()
    {
        StopDragging();
        if (!dragTarget || !m_hasStart)
        {
            if (OnTweenOverAction != null)
                OnTweenOverAction(this);
            return;
        }
        m_backing = true;
        dragTarget.DOMove(m_startPos, 0.3f).OnComplete(() =>
        {
            m_backing = false;
            if (OnTweenOverAction != null)
                OnTweenOverAction(this);
        });
    }

    void OnDisable()
    {
        StopDragging();
    }

    void OnDestroy()
    {
        StopDragging();
    }
}
