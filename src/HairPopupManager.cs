using System.Collections;
using UnityEngine;

/// <summary>
/// Hair colouring: the player scribbles the colour brush over the hair. When the hair is covered,
/// the new colour goes onto the model (OnTool4Complete) and the popup closes.
/// </summary>
public class HairPopupManager : BasePopUp
{
    [Space]
    public RenderTexturePainter hairPaint;
    public ScribbleTool colorTool;

    private bool m_complete;

    protected override void OnStart()
    {
        base.OnStart();
        hairPaint.Init();
        colorTool.onComplete.AddListener(OnHairColorComplete);
    }

    public void OnHairColorComplete(ScribbleTool tool)
    {
        if (m_complete)
            return;
        m_complete = true;
        tool.SetDragEnable(false);
        hairPaint.ShowScribbleComplete();

        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = Vector3.up;
        MakeupPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");

        // OnTool4Complete also shows a block layer; it keeps input off until the popup has closed,
        // and OnClose removes it.
        MakeupPageManager.Instance.gameViewController.OnTool4Complete();
        StartCoroutine(CompleteClose());
    }

    IEnumerator CompleteClose()
    {
        yield return new WaitForSeconds(1f);
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // _Close has already removed its own block layer, so the newest one left is the one
        // OnTool4Complete showed.
        if (m_complete)
            BlockLayer.Remove();
    }
}
