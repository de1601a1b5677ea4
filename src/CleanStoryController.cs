/*
 * Plays a timed intro cutscene. After preloading, a loaded face texture goes on a material, then
 * the ShowSerena coroutine slides a character and letter in, plays an animation and flashes a
 * light with sound before the page manager starts the story.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CleanStoryController : BaseView
{
    private void Awake()
    {
      
    }

    [Space]
    public Animator serenaAnim;
    public Transform serena;
    public Transform glassLight;
    public Transform letter;
    public Material animMat;

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
        animMat.mainTexture = loadedTexture2D["Level4/face4.png"];
    }

    public IEnumerator ShowSerena()
    {
        yield return new WaitForEndOfFrame();
        // The three tweens run together for 0.4 seconds, matching the wait below.
        serena.DOLocalMoveX(-1.75f, 0.4f);
        letter.DOLocalMove(new Vector3(3.36f, 3.85f, 0f), 0.4f);
        letter.DOScale(new Vector3(0.6f, 0.6f, 1), 0.4f);
        yield return new WaitForSeconds(0.4f);
        serenaAnim.Play("animation");
        yield return new WaitForSeconds(3f);
        glassLight.gameObject.SetActive(true);
        // The light grows for 0.5 seconds and holds 0.3 more, then shrinks and hides once done.
        glassLight.DOScale(200f, 0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/button_camera", 1, 0);
        yield return new WaitForSeconds(0.8f);
        yield return glassLight.DOScale(10f, 1f).WaitForCompletion();
        glassLight.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        AudioManager.Instance.PlaySoundEffect("Level4/pay back", 1, 0);
        CleanPageManager.Instance.StartStory();
    }
}
