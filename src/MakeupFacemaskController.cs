/*
 * Runs a puzzle popup where scattered mask pieces are dragged back into matching slots. On show,
 * Init flies every child of topParts to the same-named point under bottomPartsPoints, with
 * dragging turned off during the move. It records each piece in m_Childs so Sort can reorder them
 * later. OnPartHover snaps a dropped piece into its slot, parents it under topParts and keeps
 * siblings in name order. It also counts placements; when the count equals the number of slot
 * points, Complete plays effects and closes the popup. ShowLight and HideLight fade the highlight
 * image in and out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 面膜部分逻辑
/// </summary>
public class MakeupFacemaskController : BasePopUp
{
    [Space]
    public Transform topPartsPoints;
    public Transform topParts;
    public Transform bottomPartsPoints;
    public Image part1;
    public Image part2;
    public Image part3;
    public Image part4;
    public Image part5;
    public Image part6;
    public Image part7;
    public Image mask1;
    public Image maskLight;

    /// <summary>
    /// Number of pieces settled into slots; compared against bottomPartsPoints.childCount to detect
    /// completion.
    /// </summary>
    private int m_Count;

    public RectTransform handTip;

    /// <summary>
    /// Every piece found under topParts at show time, in scatter order; Sort reorders this list by
    /// name.
    /// </summary>
    private List<Transform> m_Childs = new List<Transform>();

    protected override void OnStart()
    {
        base.OnStart();
        // Each key must exist in loadedSprite or the indexer throws before the popup finishes
        // starting.
        part1.sprite = loadedSprite["Level1/facemaskpopup/bfeatjer.png"];
        part2.sprite = loadedSprite["Level1/facemaskpopup/pfeather.png"];
        part3.sprite = loadedSprite["Level1/facemaskpopup/mask_02.png"];
        part4.sprite = loadedSprite["Level1/facemaskpopup/mask_03.png"];
        part5.sprite = loadedSprite["Level1/facemaskpopup/mask_00.png"];
        part6.sprite = loadedSprite["Level1/facemaskpopup/mask_01.png"];
        part7.sprite = loadedSprite["Level1/facemaskpopup/diamond.png"];
        mask1.sprite = loadedSprite["Level1/facemaskpopup/mask.png"];
        maskLight.sprite = loadedSprite["Level1/facemaskpopup/masklight.png"];
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        // The short wait lets the popup's opening appear before the pieces start moving.
        yield return new WaitForSeconds(0.3f);
        AudioManager.Instance.PlaySoundEffect("lv1/GlassCrackCrunch1");
        for (int i = 0; i < topParts.childCount; i++)
        {
            var child = topParts.GetChild(i);
            // Each top piece needs a child of the same name under bottomPartsPoints, whose local
            // position, scale and rotation become its scattered pose.
            var target = bottomPartsPoints.Find(child.name);
            child.DOLocalMove(target.localPosition, 2).SetEase(Ease.InOutQuart);
            child.DOScale(target.localScale ,2);
            // FastBeyond360 rotates the full angle difference rather than the shortest path, so
            // pieces may spin more than a turn.
            child.DOLocalRotate(target.localEulerAngles, 2f, RotateMode.FastBeyond360);
            // Dragging stays off for the two-second fly-out so a piece cannot be grabbed
            // mid-tween.
            child.GetComponent<UGUIDrag>().enabled = false;
            m_Childs.Add(child);
        }

        // Matches the two-second tweens above, so dragging is re-enabled only once every piece has
        // landed.
        yield return new WaitForSeconds(2f);

        for (int i = 0; i < topParts.childCount; i++)
        {
            var child = topParts.GetChild(i);
            child.GetComponent<UGUIDrag>().enabled = true;
        }

        if (handTip)
        {
            handTip.gameObject.SetActive(true);
            // Restart looping jumps the hint back to its start each cycle instead of moving back
            // and forth.
            handTip.DOAnchorPos(new Vector2(5, 200), 2).SetLoops(-1, LoopType.Restart);
        }
    }

    public void OnPartHover(CollisionTriggerTool tool)
    {
        var part = tool.transform;
        var dest = tool.currentCollider.transform;
        // Timeline: move to the slot over 0.5s, pop to 1.2 scale at 0.5s, then from 1.0s shrink to
        // 1 while turning. The turn ends at the slot's angle plus 720°, i.e. two extra spins, and
        // finishes at 2.5s.
        part.DOMove(dest.position, .5f);
        part.DOScale(Vector3.one * 1.2f, .5f).SetDelay(.5f);
        AudioManager.Instance.PlaySoundEffect("UI/Click");
        part.DOScale(Vector3.one, 1.5f).SetDelay(1.0f).SetEase(Ease.InBack);
        part.DOLocalRotate(dest.localEulerAngles + new Vector3(0, 0, 720), 1.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).SetDelay(1.0f).OnComplete(() =>
        {
            // Reparenting under topParts happens only after the spin ends, so Sort then sees the
            // piece as placed.
            part.SetParent(topParts);
            Sort();
            //置入拼图槽声音
            MakeupPageManager.Instance.togetherParticle.transform.position = dest.position;
            MakeupPageManager.Instance.togetherParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            m_Count++;
            if (m_Count == bottomPartsPoints.childCount)
            {
                // Blocks input for the closing sequence; Complete removes the layer.
                BlockLayer.Show("BlockLayer2");
                StartCoroutine(Complete());
            }
        });
        // The removals below run at once, not on tween completion, so the piece cannot be dragged
        // or trigger again while it animates.
        HideLight();
        Destroy(tool.currentCollider);
        Destroy(tool.drager);
        Destroy(tool);
    }

    private void Sort()
    {
        // Orders pieces by name with string.Compare. Example: with names "b", "a", "c", "a" gets
        // index 0. Only pieces already under topParts get their list index as sibling index, so
        // placed pieces draw in name order.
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
        yield return new WaitForSeconds(1f);
        //进度界面粒子效果
        MakeupPageManager.Instance.quanpingsmallParticle.transform.position = Vector3.up;
        MakeupPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");
        yield return new WaitForSeconds(1.5f);
        BlockLayer.Remove();
        onCloseEvent.AddListener(delegate ()
        {
        });
        // Closing happens 2.5s after completion was detected, after the block layer is removed.
        Close();
    }

    public void ShowLight()
    {
        // Killing first stops a pending delayed fade-out from overriding this fade-in.
        maskLight.DOKill();
        maskLight.DOFade(1f, 0.2f);
    }

    public void HideLight()
    {
        maskLight.DOKill();
        // The 0.4s delay keeps the light visible briefly after a piece is dropped.
        maskLight.DOFade(0f, 0.2f).SetDelay(0.4f);
    }
}
