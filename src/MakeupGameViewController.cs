/*
 * Drives the main makeup scene, where tools dragged onto the character trigger the OnHover
 * handlers. Each handler disables the tool, plays a tween sequence or opens a popup, then sends
 * the tool back. The matching OnTool*Back or OnTool*Complete sets a step flag on MakeupPageManager
 * and calls CheckLevelComplete. m_doAnimation stops ZoomIn from resetting the camera container
 * while a brushing animation runs. m_doCupPopup makes the cup two-phase: the first hover opens the
 * water popup, OnDrinkComplete arms drinking, and OnTool2Back disarms it. The hair slot's texture
 * is swapped through CreateRegionAttachmentByTexture, to hairsTex[0] at load and hairsTex[1] after
 * painting.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 游戏主场景 主逻辑控制
/// </summary>
public class MakeupGameViewController : BaseView
{
    [Space]
    public AudioClip bgm;
    public Transform bella;
    public Material bellaMat1;
    public Transform container;
    public Transform juice;
    public Transform juiceContainer;
    [Header("衣服部分")]
    public SkeletonAnimation anim;
    public Texture2D[] hairsTex;
    public ParticleSystem qunanpingParticle;
    [Header("头发部分")]
    public Transform[] hairs;
    public RenderTexturePainter hair;
    /// <summary>
    /// Neither counter is read or written by the code of this class.
    /// </summary>
    private int m_hoverHairTick;
    private int m_hairShowIndex;

    [Header("嘴巴部分")]
    public ParticleSystem toothParticle;
    public SpriteRenderer toothWater;

    [Header("工具")]
    public GameObject cupTool;

    /// <summary>
    /// True while a tooth or hair brushing sequence runs; ZoomIn does nothing while it is set.
    /// </summary>
    private bool m_doAnimation;
    /// <summary>
    /// Set by OnDrinkComplete so the next cup hover plays the drinking sequence instead of
    /// reopening the popup.
    /// </summary>
    private bool m_doCupPopup;

    /// <summary>
    /// 向右边出现
    /// </summary>
    public void Showbella()
    {
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        // OutBack overshoots slightly past x = 0.45 before settling.
        bella.DOLocalMoveX(.45f, .4f).SetEase(Ease.OutBack);
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
        // Requires hairsTex to hold at least one texture; the skeleton starts with the first hair
        // texture.
        CreateRegionAttachmentByTexture(anim.skeleton.FindSlot("hair"), hairsTex[0]);
        // Zero alpha hides this outfit slot until OnHoverCloth makes it visible.
        anim.skeleton.FindSlot("yifu1").a = 0;
    }

    /// <summary>
    /// 缩小头像
    /// </summary>
    public void ZoomOutHead()
    {
        m_doAnimation = false;
        // Scaling to 1.5 and shifting the container down and left enlarges the head region; ZoomIn
        // reverses both.
        container.DOScale(1.5f, 0.4f).SetEase(Ease.OutQuart);
        container.DOLocalMove(new Vector3(-0.31f, -2.64f), 0.4f).SetEase(Ease.OutQuart);
    }

    public void ZoomIn()
    {
        if (!m_doAnimation)
        {
            container.DOScale(1f, 0.4f).SetEase(Ease.OutQuart);
            container.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.OutQuart);
        }
    }

    /// <summary>
    /// 点中前牙处理
    /// </summary>
    public void OnHoverTooth(CollisionTriggerTool tool)
    {
        AudioManager.Instance.PlaySoundEffect("effect/toothbrush");
        m_doAnimation = true;
        toothParticle.gameObject.SetActive(true);
        toothParticle.Play();
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence sequence = DOTween.Sequence();
        Transform point = tool.currentCollider.transform;
        // The collider object needs at least two children; the brush alternates between them eight
        // times at 0.4s each, 3.2s in all. OnPlay is set on the sequence itself, so the water
        // shows when the whole sequence starts.
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(0).position, .4f)).OnPlay(delegate ()
        {
            toothWater.gameObject.SetActive(true);
        });
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(1).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(0).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(1).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(0).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(1).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(0).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(1).position, .4f));
        sequence.Play();
        // Input stays blocked until OnComplete removes the layer.
        BlockLayer.Show("BlockLayer2");
        sequence.OnComplete(delegate ()
        {
            toothWater.gameObject.SetActive(false);
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
            BlockLayer.Remove();
            var s = DOTween.Sequence();
            s.Play();
            m_doAnimation = false;
            // m_doAnimation was cleared just above, so this call always zooms back out.
            ZoomIn();
            tool.drager.OnTweenOverAction -= OnTool1Back;
            // Removing before adding keeps a single OnTool1Back subscription when the tooth is
            // brushed repeatedly.
            tool.drager.OnTweenOverAction += OnTool1Back;
        });
    }

    public void OnHoverCloth(CollisionTriggerTool tool)
    {

        tool.SetDragEnable(false);
        tool.enabled = false;
        // Swaps outfits by alpha: the old slot is hidden and the slot hidden at load is shown.
        anim.skeleton.FindSlot("lv2_yifu").a = 0;
        anim.skeleton.FindSlot("yifu1").a = 1;
        toothWater.gameObject.SetActive(false);
        tool.drager.BackPosition();
        tool.SetDragEnable(true);
        qunanpingParticle.gameObject.SetActive(true);
        qunanpingParticle.Play();
        // The step completes at once, with no tween or tool-return event.
        OnTool5Complete();
    }

    public Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture)
    {
        // Returns null without changes when the slot is missing, when its attachment is not a
        // RegionAttachment, or when texture is null.
        if (slot == null)
            return null;
        var curr = slot.Attachment as RegionAttachment;
        if (curr == null || texture == null)
            return null;
        var newTarget = new RegionAttachment(curr.Name);
        newTarget.RendererObject = CreateRegion(texture);
        // Copying size, offset and transform keeps the new image in exactly the old attachment's
        // place.
        newTarget.Width = curr.Width;
        newTarget.Height = curr.Height;
        newTarget.offset = curr.offset;
        newTarget.Path = curr.Path;
        newTarget.X = curr.X;
        newTarget.Y = curr.Y;
        newTarget.Rotation = curr.Rotation;
        newTarget.ScaleX = curr.ScaleX;
        newTarget.ScaleY = curr.ScaleY;
        // Maps the full texture, 0 to 1 in u with v running from 1 to 0, so the image covers the
        // whole region.
        newTarget.SetUVs(0, 1, 1, 0, false);
        var newMat = new Material(Shader.Find("Sprites/Default"));
        newMat.mainTexture = texture;
        (newTarget.RendererObject as AtlasRegion).page.rendererObject = newMat;
        slot.Attachment = newTarget;
        return newMat;
    }

    AtlasRegion CreateRegion(Texture2D texture)
    {
        // Describes the whole texture as one unrotated region on a single page of the same size,
        // so no packing offsets apply.
        var newTarget = new AtlasRegion();
        newTarget.width = texture.width;
        newTarget.height = texture.height;
        newTarget.originalWidth = texture.width;
        newTarget.originalHeight = texture.height;
        newTarget.rotate = false;
        newTarget.page = new AtlasPage();
        newTarget.page.name = texture.name;
        newTarget.page.width = texture.width;
        newTarget.page.height = texture.height;
        newTarget.page.uWrap = TextureWrap.ClampToEdge;
        newTarget.page.vWrap = TextureWrap.ClampToEdge;
        return newTarget;
    }

    /// <summary>
    /// 点中包包处理
    /// </summary>
    public void OnHoverBag(CollisionTriggerTool tool)
    {
        AudioManager.Instance.PlaySoundEffect("Level1/bags");
        tool.SetDragEnable(false);
        tool.enabled = false;
        // Sets no step flag; the tool is sent back as soon as the popup opens.
        BasePopUp.Show<RingPopupController>("HiddBagPopup");
        tool.drager.BackPosition();
        tool.SetDragEnable(true);
    }

    public void OnClickCup()
    {
        AudioManager.Instance.PlaySoundEffect("Level1/morning drink");
        // Parents the popup under the object tagged Canvas.
        BasePopUp.Show<WaterPopupController>("WaterPopup", GameObject.FindGameObjectWithTag("Canvas").transform);
    }

    /// <summary>
    /// 点中水杯处理
    /// </summary>
    public void OnHoverCup(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        // First phase: open the popup after 1s, send the cup back, and allow dragging again only
        // after another second. This stops an immediate re-hover from reopening the popup.
        if (!m_doCupPopup)
        {
            StartCoroutine(ShowCupPopup());
            tool.enabled = false;
            tool.drager.BackPosition();
            Sequence s = DOTween.Sequence();
            s.AppendInterval(1f);
            s.AppendCallback(delegate
            {
                tool.SetDragEnable(true);
            });
            s.Play();
            return;
        }
        var trans = tool.transform;
        Sequence sequence = DOTween.Sequence();
        // World position next to the mouth.
        sequence.Append(trans.DOMove(new Vector3(-.11f, 2.23f), .4f));//移动到嘴边
        sequence.Append(trans.DOLocalRotate(new Vector3(0, 0, -20), .25f));//旋转一定角度

        sequence.AppendInterval(.5f);
        sequence.AppendCallback(delegate ()
        {
            // Enabling the Animator starts the juice animation; the 3s interval below gives it
            // time before it is switched off and hidden.
            juice.GetComponent<Animator>().enabled = true;
            AudioManager.Instance.PlaySoundEffect("effect/drink");
        });
        sequence.AppendInterval(3f);
        sequence.AppendCallback(delegate ()
        {
            juice.GetComponent<Animator>().enabled = false;
            juice.gameObject.SetActive(false);
            tool.SetDragEnable(true);
            tool.drager.BackPosition();
            tool.drager.OnTweenOverAction -= OnTool2Back;
            // The -= then += pair keeps at most one OnTool2Back subscription.
            tool.drager.OnTweenOverAction += OnTool2Back;
        });
        sequence.Play();
    }

    public System.Collections.IEnumerator ShowCupPopup()
    {
        AudioManager.Instance.PlaySoundEffect("lv1/morning drink");
        yield return new WaitForSeconds(1f);
        BasePopUp.Show<WaterPopupController>("WaterPopup", GameObject.FindGameObjectWithTag("Canvas").transform);
    }

    /// <summary>
    /// 点中梳子处理
    /// </summary>
    public void OnHoverHair(CollisionTriggerTool tool)
    {
        m_doAnimation = true;
        // Looped audio is started as music so it can be stopped by path when brushing ends.
        AudioManager.Instance.PlayMusic("effect/hair brush",1,true);
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence sequence = DOTween.Sequence();
        Transform point = tool.currentCollider.transform;
        // The collider object needs at least four children; the comb runs through them in order
        // twice, eight moves of 0.4s, 3.2s in all.
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(0).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(1).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(2).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(3).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(0).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(1).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(2).position, .4f));
        sequence.Append(tool.drager.dragTarget.DOMove(point.GetChild(3).position, .4f));
        sequence.Play();
        BlockLayer.Show("BlockLayer2");
        sequence.OnComplete(delegate ()
        {
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
            BlockLayer.Remove();
            AudioManager.Instance.StopMusicByPath("effect/hair brush");
            // The hair popup opens only after the brushing animation and the tool's return.
            BasePopUp.Show<HairPopupManager>("HairToolPopup");
            m_doAnimation = false;
            ZoomIn();
        });
    }

    public void OnDrinkComplete()
    {
        MakeupPageManager.Instance.quanpingParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        // Shows the juice again and arms the drinking branch of OnHoverCup.
        juice.gameObject.SetActive(true);
        m_doCupPopup = true;
    }

    public void OnTool1Back(UGUIDrag drager)
    {
        // Unsubscribing first makes this handler run once per subscription made in OnHoverTooth.
        drager.OnTweenOverAction -= OnTool1Back;
        // The flag guard plays effects and calls CheckLevelComplete only the first time the step
        // is reached.
        if (!MakeupPageManager.Instance.STEP_1)
        {
            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.STEP_1 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    public void OnTool2Back(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnTool2Back;
        if (!MakeupPageManager.Instance.STEP_2)
        {
            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.STEP_2 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
        // Reset on every return, so drinking again requires going through the water popup first.
        m_doCupPopup = false;
    }

    public void OnTool3Complete()
    {
        if (!MakeupPageManager.Instance.STEP_3)
        {
            MakeupPageManager.Instance.STEP_3 = true;
            MakeupPageManager.Instance.quanpingParticle.Play();
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    public void OnTool5Complete()
    {
        // Plays no particle here, since OnHoverCloth already played its own.
        if (!MakeupPageManager.Instance.STEP_5)
        {
            MakeupPageManager.Instance.STEP_5 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }

    /// <summary>
    /// 头发涂色完成后所触发的函数
    /// </summary>
    public void OnTool4Complete()
    {
        // Swaps the hair to the second texture on every call, even when the step was already done;
        // requires hairsTex to hold at least two entries.
        CreateRegionAttachmentByTexture(anim.skeleton.FindSlot("hair"), hairsTex[1]);
        if (!MakeupPageManager.Instance.STEP_4)
        {
            MakeupPageManager.Instance.STEP_4 = true;
            MakeupPageManager.Instance.CheckLevelComplete(true);
            MakeupPageManager.Instance.quanpingParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
        // Shown whether or not the step was new; no Remove follows within this method.
        BlockLayer.Show("BlockLayer2");
    }

    public void ChangeModelAnim()
    {
        // Track 1 layers the looping "animation2" over whatever plays on track 0.
        anim.state.SetAnimation(1, "animation2", true);
    }
}
