using System;
using UnityEngine.Events;

/// <summary>
/// CollisionTriggerTool for a sprite dragged in the room: onSpriteHover fires every frame the
/// dragged sprite is over one of its target zones (currentCollider says which).
/// </summary>
public class SpriteCollisionTriggerTool : CollisionTriggerTool
{
    [Serializable]
    public class SpriteToolEvent : UnityEvent<SpriteCollisionTriggerTool>
    {
    }

    public SpriteToolEvent onSpriteHover = new SpriteToolEvent();

    protected override void Hover()
    {
        onSpriteHover.Invoke(this);
    }
}
