using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The morning drink: the player taps the glass and water pours into it. Once it is full the popup
/// closes and hands the drink to the game view, whose cup then holds the drink.
/// </summary>
public class WaterPopupController : BasePopUp
{
    [Space]
    public Transform glass;
    public Image water;

    private bool m_shown;
    private bool m_pouring;
    private bool m_full;

    protected override void OnStart()
    {
        base.OnStart();
        water.fillAmount = 0;
    }

    protected override void OnShow()
    {
        base.OnShow();
        m_shown = true;
    }

    public void OnClickGlass()
    {
        // Taps during the entrance or a second tap while pouring are ignored.
        if (!m_shown || m_pouring)
            return;
        m_pouring = true;
        StartCoroutine(Pour());
    }

    IEnumerator Pour()
    {
        AudioManager.Instance.PlaySoundEffect("effect/milk");
        glass.DOScale(1.1f, 0.3f).SetLoops(2, LoopType.Yoyo);
        // The water rises over 1.5 s.
        float time = 0;
        while (time < 1.5f)
        {
            time += Time.deltaTime;
            water.fillAmount = Mathf.Clamp01(time / 1.5f);
            yield return null;
        }
        AudioManager.Instance.StopSoundEffect("effect/milk");
        m_full = true;

        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = Vector3.up;
        MakeupPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");

        yield return new WaitForSeconds(1f);
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // Closing before the glass is full hands no drink, so the cup opens this popup again.
        if (m_full)
            MakeupPageManager.Instance.gameViewController.OnDrinkComplete();
    }
}
