using System;
using UnityEngine.Events;

/// <summary>
/// Rinses the foam off the foam tool's canvas while it is dragged. onComplete fires once, when no
/// more than 1 - completeRate of the canvas is still foamy.
/// </summary>
public class FoamCleanTool : PainterTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<FoamCleanTool>
    {
    }

    public ToolEvent onComplete = new ToolEvent();

    protected override bool isErase
    {
        get { return true; }
    }

    protected override void Complete()
    {
        onComplete.Invoke(this);
    }
}
