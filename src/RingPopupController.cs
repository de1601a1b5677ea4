/*
 * Runs a drag-to-assemble popup. After it appears, the pieces under topParts spin once and then
 * become draggable. Each piece dropped on a target is animated into place, the progress bar moves
 * forward, and the fifth placement plays a completion effect and closes the popup. m_Childs and
 * m_Count are the shared state, and PauseTouch and ResumeTouch lock all dragging while a placement
 * animation plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RingPopupController : BasePopUp
{

    [Space]
    public Transform topPartsPoints;
    public Transform topParts;
    public Transform bottomPartsPoints;

    public ProgressBar proBar;

    public Image bg;
    public Image part1;
    public Image part2;
    public Image part3;
    public Image part4;
    public Image part5;
    public Image part6;
    public Image part7;
    public Image part8;
    public Image part9;
    public Image part10;
    public Image bag;

    /// <summary>
    /// Pieces that can still be dragged. Init fills this list and OnPartHover removes each placed
    /// piece, so PauseTouch, ResumeTouch and Sort only touch pieces that have not been placed.
    /// </summary>
    private List<Transform> m_Childs = new List<Transform>();


    private int m_Count = 0;
    private bool m_isCompleted;

    public bool isComplete { get { return m_isCompleted; } }

    public RectTransform handTip;

    /// <summary>
    /// Awake sets this, so it points to the most recently awakened popup.
    /// </summary>
    public static RingPopupController Instance;
    private void Awake () {
        Instance = this;
    }



    protected override void OnStart()
    {
        base.OnStart();
        // base.OnStart runs before these lookups. Each sprite is read from loadedSprite by its
        // asset path.
        part1.sprite = loadedSprite["Level1/bagpopup/1.png"];
        part2.sprite = loadedSprite["Level1/bagpopup/2.png"];
        part3.sprite = loadedSprite["Level1/bagpopup/3.png"];
        part4.sprite = loadedSprite["Level1/bagpopup/4.png"];
        part5.sprite = loadedSprite["Level1/bagpopup/5.png"];
        part6.sprite = loadedSprite["Level1/bagpopup/6.png"];
        part7.sprite = loadedSprite["Level1/bagpopup/7.png"];
        part8.sprite = loadedSprite["Level1/bagpopup/8.png"];
        part9.sprite = loadedSprite["Level1/bagpopup/9.png"];
        part10.sprite = loadedSprite["Level1/bagpopup/10.png"];
        bg.sprite = loadedSprite["Level1/bagpopup/bg.png"];
    }
    public void PauseTouch()
    {
        for (int i = 0; i < m_Childs.Count; i++)
        {
            Transform child = m_Childs[i];
            child.GetComponent<UGUIDrag>().enabled = false;
        }
    }
    public void ResumeTouch()
    {
        for (int i = 0; i < m_Childs.Count; i++)
        {
            Transform child = m_Childs[i];
            child.GetComponent<UGUIDrag>().enabled = true;
        }

    }
    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // The 0.3 s delay comes before the pieces spin in. Dragging stays off for the whole 1.2 s
        // spin and is turned back on only after the same 1.2 s wait, so a piece can't be grabbed
        // while it is still rotating.
        yield return new WaitForSeconds(0.3f);
        AudioManager.Instance.PlaySoundEffect("lv1/GlassCrackCrunch1");
        for (int i = 0; i < topParts.childCount; i++)
        {
            Transform child = topParts.GetChild(i);
            child.DORotate(new Vector3(0, 0, 360), 1.2f, RotateMode.FastBeyond360);
            child.GetComponent<UGUIDrag>().enabled = false;
            m_Childs.Add(child);
        }
        yield return new WaitForSeconds(1.2f);
        for (int i = 0; i < topParts.childCount; i++)
        {
            Transform child = topParts.GetChild(i);
            child.GetComponent<UGUIDrag>().enabled = true;
        }
        
        if(handTip)
        {
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(-11.0f,135.0f);
            // SetLoops(-1) repeats the hand hint forever, and each loop restarts from the first
            // position.
            handTip.DOAnchorPos(new Vector2(-46.0f,-206.0f),1.6f).SetLoops(-1);
        }
    }

    public void OnPartHover(CollisionTriggerTool tool)
    {
        // All dragging stays locked until the sequence's OnComplete calls ResumeTouch.
        PauseTouch();

        Transform part = tool.transform;
        Transform dest = tool.currentCollider.transform;

        var seq = DOTween.Sequence();
        // The tweens run one after another: move 0.5 s, two extra turns 0.8 s, shrink 0.6 s.
        // Append returns the sequence, so OnComplete fires once, after 1.9 s.
        seq.Append(part.DOMove(dest.position,0.5f));
        seq.Append(part.DOLocalRotate(dest.localEulerAngles + new Vector3(0, 0, 720), 0.8f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuart));
        seq.Append(part.DOScale(new Vector3(0, 0, 1), 0.6f)).OnComplete(() =>
        {
            part.SetParent(topParts);
            Sort();
            MakeupPageManager.Instance.togetherParticle.transform.position = dest.position;
            MakeupPageManager.Instance.togetherParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            m_Count++;
            // For example, with 5 target points, two placements give 2 / 5 = 0.4.
            proBar.progress = m_Count * 1.0f / topPartsPoints.childCount;
            ResumeTouch();
            // Input is blocked here through BlockLayer. CompleteClose removes that block at its
            // end.
            if (m_Count == 5)
            {
                bag.sprite = Resources.Load<Sprite>("box");
                BlockLayer.Show("BlockLayer2");
                StartCoroutine(Complete());
            }

        });
        seq.Play();
        AudioManager.Instance.PlaySoundEffect("UI/Click");

        // The piece leaves the list right away so ResumeTouch won't turn its drag back on. Its
        // target collider, drag component and trigger tool are destroyed so the same drop can't
        // happen twice.
        m_Childs.Remove(tool.transform);

        Destroy(tool.currentCollider);
        Destroy(tool.drager);
        Destroy(tool);
    }

    void Sort()
    {
        // Orders the remaining pieces by name using string.Compare. Pieces still under topParts
        // then get their list index as sibling index, so their draw order follows name order.
        m_Childs.Sort(delegate (Transform x, Transform y)
        {
            return string.Compare(x.name, y.name);
        });

        for (int i = 0; i < m_Childs.Count; i++)
        {
            if (m_Childs[i].parent == topParts)
            {
                m_Childs[i].SetSiblingIndex(i);
            }

        }
    }
    IEnumerator Complete()
    {
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        // Adds the step-completion call to onCloseEvent before the popup closes itself.
        onCloseEvent.AddListener(()=>{
            MakeupPageManager.Instance.gameViewController.OnTool3Complete();
        });
        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.27f, 0.5f, 0);
        MakeupPageManager.Instance.quanpingsmallParticle.Play();

        yield return new WaitForSeconds(2.4f);
        // isComplete turns true only after the 2.4 s effect, just before the close animation
        // starts.
        m_isCompleted = true;
        StartCoroutine(CompleteClose());
    }

    IEnumerator CompleteClose()
    {
        foreach(var g in animDisables)
        {
            // Turns off raycasts on the animDisables graphics first, so taps during the exit
            // animation are ignored.
            if(g != null)
                g.raycastTarget = false;
        }
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close");
        // TopToCenter popups slide up 1200 units. Other popups shrink to zero, also moving toward
        // scaleCenter when it is set. Both take 0.6 s.
        if(animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(1200f, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        }
        else
        {
            if(scaleCenter)
            {
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(0f, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        OnClose();
        mask.raycastTarget = false;
        yield return mask.DOFade(0f, 0.35f).WaitForCompletion();
        BlockLayer.Remove();
    }

    public void ShowOnElla()
    {

    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
