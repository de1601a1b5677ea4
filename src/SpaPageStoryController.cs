/*
 * Plays a four-step dialogue between two Spine characters, then hands control to the
 * level-complete sequence. Each ShowAnimN coroutine waits a frame and sets both characters'
 * track-0 animations. It then shows one line through the talk controller and points its Next
 * handler at the following step, so the scene advances only when the player presses Next. After a
 * fixed delay, each step switches a character to a looping animation on its own schedule. Step
 * four's Next and the skip button both end the scene by starting ShowLevelComplete on the
 * SpaPageManager singleton.
 */
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class SpaPageStoryController : BaseView {
    public SpriteRenderer bg;
    public TalkUIController talkUIController;
    public AudioClip bgm;

    public Transform btnSkip;

    /// <summary>
    /// Every call in this file sets animations on track 0, so each SetAnimation replaces whatever
    /// that character was playing.
    /// </summary>
    public SkeletonAnimation m_nateAnim;
    public SkeletonAnimation m_serenaAnim;

    private void Awake() {
    }

    protected override void PreLoadComplete() {
        base.PreLoadComplete();
        // Reads the background from the preloaded sprite table, so it relies on
        // base.PreLoadComplete having run first.
        bg.sprite = loadedSprite["Level5/Dialog/bg.jpg"];
    }


    public IEnumerator ShowAnim1() {
        yield return new WaitForEndOfFrame();
        m_nateAnim.state.SetAnimation(0, "animation", false);
        m_serenaAnim.state.SetAnimation(0, "animation", true);

        talkUIController.gameObject.SetActive(true);
        talkUIController.ShowRight("Level5/Dialog/n_1.png", "nate/regina will go to you");
        talkUIController.ShowNextBtn();
        // Each step assigns its own handler, so Next runs only the current step's.
        talkUIController.onNext = () => {
            talkUIController.StopSound();
            talkUIController.Hide();
            talkUIController.btnNext.gameObject.SetActive(false);
            StartCoroutine(ShowAnim2());
        };
        // Next does not stop this coroutine, so Nate's switch to the looping animation2 still
        // happens at the 4-second mark after ShowAnim2 has started.
        yield return new WaitForSeconds(4);
        m_nateAnim.state.SetAnimation(0, "animation2", true);
    }

    public IEnumerator ShowAnim2() {
        yield return new WaitForEndOfFrame();
        m_nateAnim.state.SetAnimation(0, "animation3", false);
        m_serenaAnim.state.SetAnimation(0, "animation2", true);

        talkUIController.gameObject.SetActive(true);
        talkUIController.ShowRight("Level5/Dialog/n_2.png", "nate/not intend to involve");
        talkUIController.ShowNextBtn();
        talkUIController.onNext = () => {
            talkUIController.StopSound();
            talkUIController.Hide();
            talkUIController.btnNext.gameObject.SetActive(false);
            StartCoroutine(ShowAnim3());
        };
        yield return new WaitForSeconds(6);
        m_nateAnim.state.SetAnimation(0, "animation2", true);
    }

    public IEnumerator ShowAnim3() {
        yield return new WaitForEndOfFrame();
        m_nateAnim.state.SetAnimation(0, "animation4", true);
        m_serenaAnim.state.SetAnimation(0, "animation3", false);

        talkUIController.gameObject.SetActive(true);
        talkUIController.ShowLeft("Level5/Dialog/s_1.png", "Serena/don't say this any more");
        talkUIController.ShowNextBtn();
        talkUIController.onNext = () => {
            talkUIController.StopSound();
            talkUIController.Hide();
            talkUIController.btnNext.gameObject.SetActive(false);
            StartCoroutine(ShowAnim4());
        };
        yield return new WaitForSeconds(4);
        m_serenaAnim.state.SetAnimation(0, "animation", true);
    }

    public IEnumerator ShowAnim4() {
        yield return new WaitForEndOfFrame();
        m_serenaAnim.state.SetAnimation(0, "animation4", false);

        talkUIController.gameObject.SetActive(true);
        talkUIController.ShowLeft("Level5/Dialog/s_2.png", "Serena/my life not peace");
        talkUIController.ShowNextBtn();
        // Next here only finishes the scene.
        talkUIController.onNext = () => {
            m_serenaAnim.GetComponent<Native2dAnchorOffset>().enabled = false;
            m_serenaAnim.transform.DOLocalMoveX(-7.3f, 0.4f);

            talkUIController.StopSound();
            // The skip tween may already have destroyed the button, and Unity's overloaded bool
            // check treats a destroyed object as false.
            if (btnSkip) {
                Destroy(btnSkip.gameObject);
            }
            talkUIController.Hide();
            // Started on the manager, so the coroutine runs on that object rather than on this
            // view.
            SpaPageManager.Instance.StartCoroutine(SpaPageManager.Instance.ShowLevelComplete());
        };
        yield return new WaitForSeconds(6);
        m_serenaAnim.state.SetAnimation(0, "animation", true);
        m_serenaAnim.transform.DOLocalMoveX(-7.3f, 0.4f);
    }

    //跳过演出
    public void OnClickSkip() {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        btnSkip.DOKill();
        // Turning off raycasts blocks a second click while the button shrinks over 0.75 s before
        // being destroyed.
        btnSkip.GetComponent<UnityEngine.UI.Graphic>().raycastTarget = false;
        btnSkip.DOScale(0, 0.75f).SetEase(Ease.InBack).OnComplete(() => {
            Destroy(btnSkip.gameObject);
        });

        // Ends whichever step coroutine is still waiting, so no delayed animation swap fires after
        // the skip.
        StopAllCoroutines();

        talkUIController.StopAllCoroutines();
        talkUIController.StopSound();
        Destroy(talkUIController.gameObject);
        SpaPageManager.Instance.StartCoroutine(SpaPageManager.Instance.ShowLevelComplete());
    }

    void OnDisable() {
    }
}
