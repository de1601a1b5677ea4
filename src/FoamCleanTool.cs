using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Rinses the foam off the foam tool's canvas while it is dragged. onComplete fires once, when no
/// more than 1 - completeRate of the canvas is still foamy.
/// </summary>
public class FoamCleanTool : BaseTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<FoamCleanTool>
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
            // The canvas is shared with the foam tool, so erasing is switched on only for this
            // stamp.
            painterCanvas.isErase = true;
            painterCanvas.Drawing(Camera.main.WorldToScreenPoint(drager.dragTarget.position), Camera.main, false);
            painterCanvas.isErase = false;
            if (!m_complete && painterCanvas.coverage <= 1 - completeRate)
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
}
