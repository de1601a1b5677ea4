using System;
using UnityEngine.Events;

/// <summary>
/// A sponge that rubs its canvas away while it is dragged; the canvas starts fully painted (the
/// dirt). onBegin fires on the first stroke, onComplete once, when no more than 1 - completeRate
/// of the canvas is left.
/// </summary>
public class ScribbleCleanTool : PainterTool
{
    [Serializable]
    public class ToolEvent : UnityEvent<ScribbleCleanTool>
    {
    }

    public UnityEvent onBegin = new UnityEvent();
    public ToolEvent onComplete = new ToolEvent();

    private bool m_begun;

    protected override bool isErase
    {
        get { return true; }
    }

    protected override void Start()
    {
        base.Start();
        // An erase canvas fills itself when it is set up.
        painterCanvas.isErase = true;
        if (!painterCanvas.isInited)
            painterCanvas.Init();
        painterCanvas.isErase = false;
    }

    protected override void OnStroke()
    {
        if (!m_begun)
        {
            m_begun = true;
            onBegin.Invoke();
        }
    }

    protected override void Complete()
    {
        onComplete.Invoke(this);
    }
}
