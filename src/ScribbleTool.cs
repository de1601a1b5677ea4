using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A brush that paints its canvas while it is dragged. onComplete fires once, when the painted
/// part of the canvas reaches completeRate.
/// </summary>
public class ScribbleTool : BaseTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<ScribbleTool>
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
            // The stroke ends with the drag, so the next drag does not join onto it.
            m_drawing = false;
            painterCanvas.EndDraw();
        }
    }
}
