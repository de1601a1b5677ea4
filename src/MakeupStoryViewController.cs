/*
 * Plays a three-step dialogue between two animated characters to close the level. StartGame starts
 * the story music and the StartAnim coroutine. For each step, m_index picks the animations, line,
 * voice clip, speaker side and delay. The Next handler raises m_index and either runs StartAnim
 * again or, after step 3, hides the talk UI and starts MakeupPageManager's level-complete routine.
 * PreLoadComplete gives both face materials their loaded textures before the base completion runs.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class MakeupStoryViewController : BaseView
{
    [Space]
    public Transform serena;
    public TalkUIController talkUIController;
    public AudioClip storyMusic;

    public Animator serenaAnim;
    public Animator reginaAnim;

    /// <summary>
    /// Current step, 1 to 3; Awake sets it to 1 and the value 4 ends the story.
    /// </summary>
    private int m_index;
    private string m_talkText;
    private string m_talkVoPath;
    private bool m_reginaTalk;
    private string m_reginaAnim;
    private string m_serenaAnim;
    private float m_delayTime;

    public Material sereneAnimMat;
    public Material reginaAnimMat;

    public void Awake()
    {
        m_index = 1;
    }

    protected override void PreLoadComplete()
    {
        sereneAnimMat.mainTexture = loadedTexture2D["Level1/face1.png"];
        reginaAnimMat.mainTexture = loadedTexture2D["Level1/face2.png"];
        base.PreLoadComplete();
    }

    public void StartGame()
    {
        StartCoroutine(StartAnim());
        AudioManager.Instance.PlayBgMusic(storyMusic);
    }

    private IEnumerator StartAnim()
    {
        // The step starts after the frame that called StartGame has finished.
        yield return new WaitForEndOfFrame();

        // A value outside 1 to 3 keeps the previous step's fields unchanged.
        switch (m_index)
        {
            case 1:
                m_reginaAnim = "zhaoshou";
                m_serenaAnim = "animation";
                m_talkText = "Hi Serena,nice to see you again. You can sit with me.";
                m_talkVoPath = "Level1/hi serena";
                m_reginaTalk = true;
                m_delayTime = 0;

                // Only step 1 moves serena, sliding it to local x 0 over 1 s.
                serena.DOLocalMoveX(0, 1);
                break;
            case 2:
                m_reginaAnim = "animation2";
                m_serenaAnim = "animation3";
                m_talkText = "Opps, just kidding,huh huh...";
                m_talkVoPath = "Level1/oops just kidding hhhh";
                m_reginaTalk = true;
                m_delayTime = 0.4f;
                break;
            case 3:
                m_reginaAnim = "animation3";
                m_serenaAnim = "animation4";
                m_talkText = "Regina, can you stop your pranks?";
                m_talkVoPath = "Level1/Serena";
                m_reginaTalk = false;
                m_delayTime = 0;
                break;
        }

        serenaAnim.Play(m_serenaAnim);
        reginaAnim.Play(m_reginaAnim);

        // Step 2 waits 0.4 s before its line appears; steps 1 and 3 show theirs at once.
        yield return new WaitForSeconds(m_delayTime);
        talkUIController.gameObject.SetActive(true);

        // true shows the line on the left, false on the right.
        if (m_reginaTalk)
        {
            talkUIController.ShowLeft(m_talkText, m_talkVoPath ,false);
        }
        else
        {
            talkUIController.ShowRight(m_talkText, m_talkVoPath ,false);
        }
        talkUIController.ShowNextBtn();
        // The handler is assigned, not added, so each step leaves exactly one Next action in
        // place.
        talkUIController.onNext = () =>
        {
            talkUIController.StopSound();
            talkUIController.Hide();
            talkUIController.btnNext.gameObject.SetActive(false);
            m_index++;
            // After three Next presses m_index goes from 3 to 4 and the story ends.
            if (m_index == 4)
            {
                talkUIController.gameObject.SetActive(false);                
                StartCoroutine(MakeupPageManager.Instance.ShowLevelComplete());
            }
            else
            {
                StartCoroutine(StartAnim());
            }
        };
    }
}
