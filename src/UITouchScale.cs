using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// A touch button: shrinks a little while pressed, springs back on release, and raises onClick on
/// a click. A disabled one does nothing.
/// </summary>
public class UITouchScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public float pressScale = 0.9f;
    public UnityEvent onClick = new UnityEvent();

    Vector3 m_scale;
    bool m_pressed;
    Tween m_tween;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!enabled)
            return;
        if (!m_pressed)
            m_scale = transform.localScale;
        m_pressed = true;
        ScaleTo(m_scale * pressScale);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!m_pressed)
            return;
        m_pressed = false;
        ScaleTo(m_scale);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!enabled)
            return;
        onClick.Invoke();
    }

    void ScaleTo(Vector3 scale)
    {
        if (m_tween != null)
            m_tween.Kill();
        m_tween = transform.DOScale(scale, 0.1f);
    }
}
