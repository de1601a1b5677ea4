using System;
using UnityEngine.Events;

/// <summary>
/// A brush that paints its canvas while it is dragged. onComplete fires once, when the painted
/// part of the canvas reaches completeRate.
/// </summary>
public class ScribbleTool : PainterTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<ScribbleTool>
    {
    }

    public ToolEvent onComplete = new ToolEvent();

    protected override void Complete()
    {
        onComplete.Invoke(this);
    }
}
