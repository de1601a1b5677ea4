using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level's opening storyboard: a picture with an optional caption and a narration. It closes
/// itself after the given time; listen on onCloseEvent to go on.
/// </summary>
public class StoryBoardPopup : BasePopUp
{
    [Space]
    public RawImage image;
    public Text text;

    string m_imagePath;
    string m_text;
    string m_voicePath;
    float m_seconds;

    public static StoryBoardPopup ShowStoryBoard(string image, string text, string voice, float seconds)
    {
        var popup = Show<StoryBoardPopup>("StoryBoardPopup");
        popup.m_imagePath = image;
        popup.m_text = text;
        popup.m_voicePath = voice;
        popup.m_seconds = seconds;
        return popup;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The picture loads before the popup grows in, so it never shows empty.
        if (image && !string.IsNullOrEmpty(m_imagePath))
            StartCoroutine(LoadSpriteAndReplace(m_imagePath, image));
        if (text)
        {
            text.text = m_text;
            text.gameObject.SetActive(!string.IsNullOrEmpty(m_text));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(PlayStory());
    }

    IEnumerator PlayStory()
    {
        if (!string.IsNullOrEmpty(m_voicePath))
            AudioManager.Instance.PlaySoundEffect(m_voicePath);
        yield return new WaitForSeconds(m_seconds);
        Close();
    }
}
