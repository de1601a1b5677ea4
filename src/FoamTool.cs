using System;
using UnityEngine.Events;

/// <summary>
/// Lathers foam onto its canvas while it is dragged. onComplete fires once, when the foam covers
/// completeRate of the canvas.
/// </summary>
public class FoamTool : PainterTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<FoamTool>
    {
    }

    public ToolEvent onComplete = new ToolEvent();

    protected override void Complete()
    {
        onComplete.Invoke(this);
    }

    /// <summary>
    /// After the rinse: the foam left on the canvas is cleared, and the tool may lather again.
    /// </summary>
    public void ResetStatus()
    {
        m_complete = false;
        painterCanvas.ClearCanvas();
    }
}
