using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// CollisionTriggerTool for a sprite dragged in the room: onHover fires every frame the dragged
/// sprite is over one of its target zones (currentCollider says which), onHoverOut once when it
/// leaves.
/// </summary>
public class SpriteCollisionTriggerTool : BaseTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<SpriteCollisionTriggerTool>
    {
    }

    [Space]
    public Collider2D[] targetColliders;
    public Collider2D currentCollider;
    public ToolEvent onHover = new ToolEvent();
    public UnityEvent onHoverOut = new UnityEvent();

    private bool m_isHover;

    void Update()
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
            onHover.Invoke(this);
        }
        else if (m_isHover)
        {
            m_isHover = false;
            onHoverOut.Invoke();
        }
    }
}
