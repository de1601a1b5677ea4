using UnityEngine;

/// <summary>
/// The letter found in the rubbish. Closing it after reading hands the step back to the room
/// (LetterComplete).
/// </summary>
public class LetterPopupcontoller : BasePopUp
{
    protected override void OnClose()
    {
        base.OnClose();
        CleanPageManager.Instance.gameViewController.LetterComplete();
    }
}
