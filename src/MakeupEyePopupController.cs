using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Eye make-up: eyeshadow is painted over the eye in the picked colour, and an eyelash, sticker
/// and decoration are picked from their icons. Closing puts the look on both eyes
/// (RefreshEyeStyle).
/// </summary>
public class MakeupEyePopupController : BasePopUp
{
    [Space]
    public RenderTexturePainter eyeshadowPaint;
    public Image stick;
    public Image eyelash;
    public Image deco;

    protected override void OnStart()
    {
        base.OnStart();
        eyeshadowPaint.Init();
        GamePageManager.gamePageInstance.ResetSoundRandCount();
    }

    private void Update()
    {
        // Painting waits for a colour, and is ignored while the IAP popup is open.
        if (IapPopUp.Instance != null || eyeshadowPaint.sourceTexture == null)
            return;
        if (Input.GetMouseButton(0))
            eyeshadowPaint.Drawing(Input.mousePosition, null, false);
        if (Input.GetMouseButtonUp(0))
            eyeshadowPaint.EndDraw();
    }

    // Each icon passes its own object; the colour or part is the icon's picture.
    public void ChangeEyeshadowColor(GameObject go)
    {
        eyeshadowPaint.sourceTexture = go.GetComponent<Image>().sprite.texture;
        PlayPraise();
    }

    public void ChangeEyelash(GameObject go)
    {
        eyelash.sprite = go.GetComponent<Image>().sprite;
        PlayPraise();
    }

    public void ChangeSticker(GameObject go)
    {
        stick.sprite = go.GetComponent<Image>().sprite;
        PlayPraise();
    }

    public void ChangeDeco(GameObject go)
    {
        deco.sprite = go.GetComponent<Image>().sprite;
        PlayPraise();
    }

    void PlayPraise()
    {
        GamePageManager.gamePageInstance.SetSounds("lv1/good_job", "lv1/perfect", "lv1/great", "lv1/sparkling");
        GamePageManager.gamePageInstance.PlayRandomSound();
    }

    protected override void OnClose()
    {
        base.OnClose();
        GamePageManager.gamePageInstance.ResetSoundRandCount();
        DressupPageManager.Instance.gameViewController.RefreshEyeStyle(this);
    }
}
