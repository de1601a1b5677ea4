using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Lathers foam onto its canvas while it is dragged. onComplete fires once, when the foam covers
/// completeRate of the canvas.
/// </summary>
public class FoamTool : BaseTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<FoamTool>
    {
    }

    [Space]
    public RenderTexturePainter painterCanvas;
    public float completeRate = 0.8f;
    public ToolEvent onComplete = new ToolEvent();

    private bool m_drawing;
    private bool m_complete;

    void Update()
    {
        if (drager && drager.isDragging && drager.dragTarget)
        {
            m_drawing = true;
            painterCanvas.isErase = false;
            painterCanvas.Drawing(Camera.main.WorldToScreenPoint(drager.dragTarget.position), Camera.main, false);
            if (!m_complete && painterCanvas.coverage >= completeRate)
            {
                m_complete = true;
                onComplete.Invoke(this);
            }
        }
        else if (m_drawing)
        {
            m_drawing = false;
            painterCanvas.EndDraw();
        }
    }

    /// <summary>
    /// After the rinse: the foam left on the canvas is cleared, and the tool may lather again.
    /// </summary>
    public void ResetStatus()
    {
        m_complete = false;
        m_drawing = false;
        painterCanvas.ClearCanvas();
    }
}
