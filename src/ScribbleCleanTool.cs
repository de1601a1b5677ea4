using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A sponge that rubs its canvas away while it is dragged; the canvas starts fully painted (the
/// dirt). onBegin fires on the first stroke, onComplete once, when no more than 1 - completeRate
/// of the canvas is left.
/// </summary>
public class ScribbleCleanTool : BaseTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<ScribbleCleanTool>
    {
    }

    [Space]
    public RenderTexturePainter painterCanvas;
    public float completeRate = 0.8f;
    public UnityEvent onBegin = new UnityEvent();
    public ToolEvent onComplete = new ToolEvent();

    private bool m_drawing;
    private bool m_begun;
    private bool m_complete;

    protected override void Start()
    {
        base.Start();
        // An erase canvas fills itself when it is set up.
        painterCanvas.isErase = true;
        if (!painterCanvas.isInited)
            painterCanvas.Init();
    }

    void Update()
    {
        if (drager && drager.isDragging && drager.dragTarget)
        {
            if (!m_begun)
            {
                m_begun = true;
                onBegin.Invoke();
            }
            m_drawing = true;
            painterCanvas.isErase = true;
            painterCanvas.Drawing(Camera.main.WorldToScreenPoint(drager.dragTarget.position), Camera.main, false);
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
