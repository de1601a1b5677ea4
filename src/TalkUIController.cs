using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Dialogue bubbles on the left and right. A line shows either text in the bubble or a bubble image
/// from StreamingAssets, and plays its voice. The next button (wired to OnClickNext) runs onNext
/// once per line. The texts and images sit inside their bubbles.
/// </summary>
public class TalkUIController : MonoBehaviour
{
    public GameObject left;
    public Text leftText;
    public RawImage leftImage;

    public GameObject right;
    public Text rightText;
    public RawImage rightImage;

    public GameObject btnNext;
    public Action onNext;

    string m_voicePath;
    Texture2D m_leftTex;
    Texture2D m_rightTex;

    /// <summary>
    /// A text line on the left; with pop the bubble grows in.
    /// </summary>
    public void ShowLeft(string text, string voice, bool pop)
    {
        ShowText(left, leftText, leftImage, text, pop);
        PlayVoice(voice);
    }

    public void ShowRight(string text, string voice, bool pop)
    {
        ShowText(right, rightText, rightImage, text, pop);
        PlayVoice(voice);
    }

    /// <summary>
    /// A bubble image line on the left, loaded from StreamingAssets.
    /// </summary>
    public void ShowLeft(string bubbleImage, string voice)
    {
        ShowText(left, leftText, leftImage, null, false);
        StartCoroutine(LoadBubble(bubbleImage, true));
        PlayVoice(voice);
    }

    public void ShowRight(string bubbleImage, string voice)
    {
        ShowText(right, rightText, rightImage, null, false);
        StartCoroutine(LoadBubble(bubbleImage, false));
        PlayVoice(voice);
    }

    void ShowText(GameObject bubble, Text label, RawImage img, string text, bool pop)
    {
        bubble.SetActive(true);
        if (label)
        {
            label.gameObject.SetActive(text != null);
            label.text = text;
        }
        if (img)
            img.gameObject.SetActive(text == null);
        if (pop)
        {
            bubble.transform.localScale = Vector3.zero;
            bubble.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack);
        }
    }

    IEnumerator LoadBubble(string path, bool isLeft)
    {
        using (var www = new WWW(FileUtil.streamingAssetPath + path))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                print(www.error);
                yield break;
            }
            var tex = www.textureNonReadable;
            tex.name = path;
            if (isLeft)
            {
                if (m_leftTex) Destroy(m_leftTex);
                m_leftTex = tex;
                if (leftImage) leftImage.texture = tex;
            }
            else
            {
                if (m_rightTex) Destroy(m_rightTex);
                m_rightTex = tex;
                if (rightImage) rightImage.texture = tex;
            }
        }
    }

    void PlayVoice(string voice)
    {
        StopSound();
        m_voicePath = voice;
        if (!string.IsNullOrEmpty(voice))
            AudioManager.Instance.PlaySoundEffect(voice);
    }

    /// <summary>
    /// Stops the voice of the current line.
    /// </summary>
    public void StopSound()
    {
        if (!string.IsNullOrEmpty(m_voicePath))
            AudioManager.Instance.StopSoundEffect(m_voicePath);
        m_voicePath = null;
    }

    public void ShowNextBtn()
    {
        btnNext.SetActive(true);
    }

    /// <summary>
    /// The next button's click. onNext is taken and cleared before it runs, so each line's handler
    /// runs once and may set up the next line's.
    /// </summary>
    public void OnClickNext()
    {
        var next = onNext;
        onNext = null;
        if (next != null)
            next();
    }

    public void Hide()
    {
        left.SetActive(false);
        right.SetActive(false);
    }

    void OnDestroy()
    {
        if (m_leftTex) Destroy(m_leftTex);
        if (m_rightTex) Destroy(m_rightTex);
    }
}
