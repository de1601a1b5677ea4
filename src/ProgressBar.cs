using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A filled bar: progress (0 to 1) is the fill image's fillAmount.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Image fill;
    [SerializeField]
    float m_progress;

    public float progress
    {
        get { return m_progress; }
        set
        {
            m_progress = value < 0 ? 0 : (value > 1 ? 1 : value);
            if (fill)
                fill.fillAmount = m_progress;
        }
    }
}
