using UnityEngine;

/// <summary>
/// Base of the tools that paint their canvas, or rub it away, while they are dragged. Complete runs
/// once, when completeRate of the canvas is painted, or, for a rubbing tool, rubbed away.
/// </summary>
public abstract class PainterTool : BaseTool
{
    [Space]
    public RenderTexturePainter painterCanvas;
    public float completeRate = 0.8f;

    protected bool m_complete;
    private bool m_drawing;

    protected virtual bool isErase
    {
        get { return false; }
    }

    protected abstract void Complete();

    protected virtual void OnStroke()
    {
    }

    void Update()
    {
        if (drager && drager.isDragging && drager.dragTarget)
        {
            OnStroke();
            m_drawing = true;
            // A canvas may be shared (foam and rinse), so erasing is switched on for this stamp only.
            painterCanvas.isErase = isErase;
            painterCanvas.Drawing(Camera.main.WorldToScreenPoint(drager.dragTarget.position), Camera.main, false);
            painterCanvas.isErase = false;
            bool done = isErase ? painterCanvas.coverage <= 1 - completeRate : painterCanvas.coverage >= completeRate;
            if (!m_complete && done)
            {
                m_complete = true;
                Complete();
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
