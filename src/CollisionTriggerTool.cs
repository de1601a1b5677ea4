using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tool that reacts to being dragged over its target zones: onHover fires every frame the dragged
/// target is over one of them (currentCollider says which), onHoverOut once when it leaves. It hears
/// its hovers from its drager's frame, so, like Unity's trigger messages, they go on while the tool
/// is disabled.
/// </summary>
public class CollisionTriggerTool : BaseTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<CollisionTriggerTool>
    {
    }

    [Space]
    public Collider2D[] targetColliders;
    public Collider2D currentCollider;
    public ToolEvent onHover = new ToolEvent();
    public UnityEvent onHoverOut = new UnityEvent();

    bool m_isHover;

    protected virtual void Hover()
    {
        onHover.Invoke(this);
    }

    protected override void Start()
    {
        base.Start();
        if (drager)
        {
            drager.OnFrameAction -= CheckHover;
            drager.OnFrameAction += CheckHover;
        }
    }

    void CheckHover(UGUIDrag d)
    {
        Collider2D hit = null;
        if (drager && drager.isDragging && drager.canDrag && drager.dragTarget && targetColliders != null)
        {
            Vector2 point = drager.dragTarget.position;
            foreach (var c in targetColliders)
            {
                if (c && c.enabled && c.OverlapPoint(point))
                {
                    hit = c;
                    break;
                }
            }
        }

        if (hit)
        {
            m_isHover = true;
            currentCollider = hit;
            Hover();
        }
        else if (m_isHover)
        {
            m_isHover = false;
            onHoverOut.Invoke();
        }
    }
}
