/*
 * Runs the spa level's scene: a zoomable container, preloaded face and hair sprites, and the
 * callbacks that drag tools invoke while the player uses them. Hover callbacks wear a target down
 * a little per call and, once it is gone, play particles and a sound. Follow-ups are usually
 * hooked onto the tool's OnTweenOverAction, so they run when the dragged tool finishes tweening
 * back, and each named handler unsubscribes itself. Finished tasks set STEP_1 to STEP_5 on the
 * SpaPageManager singleton, each guarded so it is set and reported through CheckLevelComplete
 * once. Clothing is swapped by loading a texture into a new Spine region attachment.
 */
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using Skeleton = Spine.Skeleton;

public class SpaPageViewController : BaseView {
    [Space]
    public SpriteRenderer bg;
    public Material idleMat;
    public Transform bella;
    public Transform container;

    public SpriteRenderer hair;
    public SpriteRenderer backHair;
    public SpriteRenderer faceDiry;
    public Transform waterPrefab;

    public RenderTexturePainter makeupDirty;

    public SkeletonAnimation serenaAnim;

    public FoamTool foamTool;

    public UGUIDrag tool7;

    /// <summary>
    /// Water drops cleared by OnHoverWater; the fourth arms Tool4Back.
    /// </summary>
    private int m_WaterCount;
    /// <summary>
    /// Counts OnHoverHair calls and resets to 0 at 90 when the hair is swapped.
    /// </summary>
    private int m_hoverHairTick;

    bool m_doAnimation;

    /// <summary>
    /// Set by OnTool1Complete; CheckTool2Complete awards STEP_1 only once this is true.
    /// </summary>
    bool m_Tool1Com;

    public void Init() {
    }

    protected override void PreLoadComplete() {
        base.PreLoadComplete();
        faceDiry.sprite = loadedSprite["Level2/Femal/facedirty.png"];
        hair.sprite = loadedSprite["Level2/Femal/hairluan.png"];
        backHair.sprite = loadedSprite["Level2/Femal/hairback.png"];
    }

    public void ShowBella() {
        bella.DOLocalMoveX(0.04f, 0.4f).SetEase(Ease.OutBack);
    }

    public void ZoomOutHead() {
        m_doAnimation = false;
        // Scales the container to 1.5 and shifts it to a fixed offset; ZoomIn tweens both back to
        // 1 and the origin over the same 0.4 s.
        container.DOScale(1.5f, 0.4f).SetEase(Ease.OutQuart);
        container.DOLocalMove(new Vector3(-0.31f, -2.64f, 0.0f), 0.4f).SetEase(Ease.OutQuart);
    }

    public void ZoomIn() {
        // ZoomIn does nothing while m_doAnimation is true; ZoomOutHead clears it.
        if (m_doAnimation) return;
        container.DOScale(1.0f, 0.4f).SetEase(Ease.OutQuart);
        container.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.OutQuart);
    }


    public void OnHoverDirtyFace(CollisionTriggerTool tool) {
        //边缘脏乱部分逐渐消失
        SpriteRenderer dirtyEdge = tool.currentCollider.GetComponent<SpriteRenderer>();
        Color dColor = dirtyEdge.color;
        // Each call lowers alpha by 0.005, so from full alpha it takes about 191 calls to drop
        // below 0.05 and clear the patch.
        dColor.a -= 0.005f;
        dirtyEdge.color = dColor;
        if (dColor.a < 0.05f) {
            SpaPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.transform.position;
            SpaPageManager.Instance.togetherParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            // One anonymous handler is added per cleared patch and cannot be unsubscribed by
            // reference; the STEP_4 check means only the first one to run sets the step.
            tool.drager.OnTweenOverAction += (drager) => {
                if (!SpaPageManager.Instance.STEP_4) {
                    SpaPageManager.Instance.quanpingParticle.Play();
                    SpaPageManager.Instance.STEP_4 = true;
                    SpaPageManager.Instance.CheckLevelComplete();
                    AudioManager.Instance.PlaySoundEffect("UI/magic");
                }
            };
            Destroy(dirtyEdge.gameObject);
        }
    }

    public void OnTool6Complete(ScribbleCleanTool tool) {
        tool.enabled = false;
        SpaPageManager.Instance.togetherParticle.transform.position = faceDiry.transform.position;
        SpaPageManager.Instance.togetherParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    public void OnHoverWater(CollisionTriggerTool tool) {
        //边缘脏乱部分逐渐消失
        SpriteRenderer water = tool.currentCollider.GetComponent<SpriteRenderer>();
        Color dColor = water.color;
        // At 0.01 per call, the patch drops below 0.1 on about the 91st call from full alpha.
        dColor.a -= 0.01f;
        water.color = dColor;
        if (dColor.a < 0.1f) {
            SpaPageManager.Instance.togetherParticle.transform.position = tool.currentCollider.transform.position;
            SpaPageManager.Instance.togetherParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            m_WaterCount++;
            Destroy(water.gameObject);
            // The equality check arms the handler only on the fourth drop, and removing before
            // adding keeps a single subscription.
            if (m_WaterCount == 4) {
                tool.drager.OnTweenOverAction -= Tool4Back;
                tool.drager.OnTweenOverAction += Tool4Back;
            }
        }
    }

    private void Tool4Back(UGUIDrag drager) {
        drager.OnTweenOverAction -= Tool4Back;
        // Tool5 is looked up by name among this tool's siblings; if it is missing, Find returns
        // null and .gameObject throws.
        GameObject tool5 = drager.transform.parent.Find("Tool5").gameObject;
        tool5.SetActive(true);
        drager.gameObject.SetActive(false);
        // The hint runs from Tool5 to the world point (0.5, 2, 0), taking 2 s per loop.
        SpaPageManager.Instance.uiController.ShowHandTip(tool5.transform.position, new Vector3(0.5f, 2, 0), 2);
    }

    public void OnHoverHair(CollisionTriggerTool tool) {
        m_hoverHairTick++;
        // On the 90th call the counter resets and the hair sprite is replaced asynchronously from
        // the given path.
        if (m_hoverHairTick == 90) {
            m_hoverHairTick = 0;
            string url = "Level2/Femal/shuhao.png";
            StartCoroutine(LoadSpriteAndReplace(url, hair, null));

            SpaPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.69f, 2.82f, 0.0f);
            SpaPageManager.Instance.quanpingsmallParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            if (tool.draggingTip) {
                Destroy(tool.draggingTip);
            }
            // Uses the same remove-then-add pattern, so STEP_2 is awarded only when the tool
            // finishes tweening back.
            tool.drager.OnTweenOverAction -= OnTool3Back;
            tool.drager.OnTweenOverAction += OnTool3Back;
            Destroy(tool.currentCollider);
        }
    }

    private void OnTool3Back(UGUIDrag drager) {
        drager.OnTweenOverAction -= OnTool3Back;
        if (!SpaPageManager.Instance.STEP_2) {
            SpaPageManager.Instance.quanpingParticle.Play();
            SpaPageManager.Instance.STEP_2 = true;
            SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
            AudioManager.Instance.PlaySoundEffect("lv6/just_go_to_bed");
        }
    }

    public void OnTool6Begin() {
        SpaPageManager.Instance.uiController.ShowHandTip(tool7.transform.position, new Vector3(1.8f, 0, 0), 2);
    }

    public void Tool7CanUse() {
        tool7.enabled = true;
        // Re-enables dragging and sets the drag target's tint to white.
        tool7.dragTarget.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        SpaPageManager.Instance.togetherParticle.transform.position = tool7.transform.position;
        SpaPageManager.Instance.togetherParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    public void OnHoverPhone(CollisionTriggerTool tool) {
        // The popup is parented under the object tagged Canvas; FindGameObjectWithTag returns null
        // if none exists, and .transform then throws. The tool is sent straight back and the hint
        // is hidden.
        BasePopUp.Show<PhonePopupController>("PhonePopup", GameObject.FindGameObjectWithTag("Canvas").transform);
        tool.drager.BackPosition();
        SpaPageManager.Instance.uiController.HideHandTip();
    }

    public void OnTool5Complete() {

    }
    public void OnTool1Complete(FoamTool tool) {
        tool.drager.OnTweenOverAction -= OnTool1Back;
        tool.drager.OnTweenOverAction += OnTool1Back;
        m_Tool1Com = true;

        //隐藏泡泡
        if (faceDiry) {
            faceDiry.DOFade(0.0f, 0.5f);
        }

        SpaPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.71f, 1.7f, 0.0f);
        SpaPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    private void OnTool1Back(UGUIDrag drager) {
        drager.OnTweenOverAction -= OnTool1Back;
        // Hands over from Tool1 to its sibling Tool2, hiding Tool1 and pointing the hint at (0.58,
        // 2.99, 0).
        GameObject tool2 = drager.transform.parent.Find("Tool2").gameObject;
        tool2.SetActive(true);
        drager.gameObject.SetActive(false);
        SpaPageManager.Instance.uiController.ShowHandTip(tool2.transform.position, new Vector3(0.58f, 2.99f, 0), 2);
    }

    public void CheckTool2Complete() {
        // STEP_1 needs both the foam step (m_Tool1Com) and this Tool2 return, while foamTool is
        // reset in either case.
        if (m_Tool1Com && !SpaPageManager.Instance.STEP_1) {
            SpaPageManager.Instance.quanpingParticle.Play();
            SpaPageManager.Instance.STEP_1 = true;
            SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
        foamTool.ResetStatus();
    }

    public void OnTool2Complete(FoamCleanTool tool) {
        SpaPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.71f, 1.7f, 0.0f);
        SpaPageManager.Instance.quanpingsmallParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        tool.drager.OnTweenOverAction -= OnTool2Back;
        tool.drager.OnTweenOverAction += OnTool2Back;
    }

    private void OnTool2Back(UGUIDrag drager) {
        drager.OnTweenOverAction -= OnTool2Back;
        CheckTool2Complete();
    }

    public void ChangeModelAnim() {
        // Track 1 plays on top of whatever track 0 is running rather than replacing it.
        serenaAnim.state.SetAnimation(1, "animation2", true);
    }

    public void OnHoverCloth(CollisionTriggerTool tool) {
        StartCoroutine(LoadTextureAndReplace("Level2/Femal/lv2_yifu.png", "yifu1"));
        // Hides the xiezi slot by zeroing its alpha; FindSlot returns null for an unknown name,
        // which would throw here.
        serenaAnim.skeleton.FindSlot("xiezi").a = 0;
        // Dragging is switched off and the tool is returned; OnTool5Back then awards STEP_3 and
        // sets canDrag back to true.
        tool.SetDragEnable(false);
        tool.drager.BackPosition();
        tool.drager.OnTweenOverAction += OnTool5Back;
        Destroy(tool.currentCollider);
        SpaPageManager.Instance.quanpingParticle.gameObject.SetActive(true);
        SpaPageManager.Instance.quanpingParticle.Play();
    }

    public IEnumerator LoadTextureAndReplace(string url, string slotName) {
        // Loads from the streaming-assets path with the legacy WWW API; the yield waits until the
        // request finishes.
        WWW www = new WWW(FileUtil.streamingAssetPath + url);
        yield return www;
        if (www.isDone) {
            // On a null or empty error the texture is clamped and applied to the slot; on failure
            // the slot keeps its old attachment. The request is disposed either way.
            if (www.error == null || www.error.Length == 0) {
                Texture2D texture = www.textureNonReadable;
                texture.wrapMode = TextureWrapMode.Clamp;
                CreateRegionAttachmentByTexture(serenaAnim.skeleton.FindSlot(slotName), texture);
            }
        }
        www.Dispose();
    }

    public void OnTool5Back(UGUIDrag drager) {
        drager.OnTweenOverAction -= OnTool5Back;
        if (!SpaPageManager.Instance.STEP_3) {
            SpaPageManager.Instance.quanpingParticle.Play();
            SpaPageManager.Instance.STEP_3 = true;
            SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
        drager.canDrag = true;
    }


    /// <summary>
    /// Returns null without changes if the slot is null, holds no RegionAttachment, or the texture
    /// is null. Otherwise it copies the current attachment's size, offset, path and transform so
    /// the new image takes the old one's place.
    /// </summary>
    public Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture) {
        if (slot == null) return null;
        RegionAttachment attachment = slot.Attachment as RegionAttachment;
        if (attachment == null || texture == null) {
            return null;
        }
        RegionAttachment newAttachment = new RegionAttachment(attachment.Name) {
            RendererObject = CreateRegion(texture),
            Width = attachment.Width,
            Height = attachment.Height,
            offset = attachment.offset,
            Path = attachment.Path,
            X = attachment.X,
            Y = attachment.Y,
            Rotation = attachment.Rotation,
            ScaleX = attachment.ScaleX,
            ScaleY = attachment.ScaleY,
        };
        // The UVs cover the whole texture, u 0 to 1 and v 1 to 0, with no rotation.
        newAttachment.SetUVs(0, 1, 1, 0, false);
        Material material = new Material(Shader.Find("Sprites/Default"));
        material.mainTexture = texture;
        (newAttachment.RendererObject as AtlasRegion).page.rendererObject = material;
        slot.Attachment = newAttachment;
        return material;
    }

    /// <summary>
    /// Describes the whole texture as one unrotated region on its own page with clamped wrap; the
    /// caller sets the page's material afterwards.
    /// </summary>
    AtlasRegion CreateRegion(Texture2D texture) {
        AtlasRegion region = new AtlasRegion();
        region.width = texture.width;
        region.height = texture.height;
        region.originalWidth = texture.width;
        region.originalHeight = texture.height;
        region.rotate = false;
        region.page = new AtlasPage();
        region.page.name = texture.name;
        region.page.width = texture.width;
        region.page.height = texture.height;
        region.page.uWrap = TextureWrap.ClampToEdge;
        region.page.vWrap = TextureWrap.ClampToEdge;
        return region;
    }
    public void TalkComplete() {
        // STEP_5 is set and reported only on the first call while it is unset.
        if (!SpaPageManager.Instance.STEP_5) {
            SpaPageManager.Instance.quanpingParticle.Play();
            SpaPageManager.Instance.STEP_5 = true;
            SpaPageManager.Instance.CheckLevelComplete();
            AudioManager.Instance.PlaySoundEffect("UI/magic");
        }
    }
    public void TalkNotComplete() {
        // Lets tool7's image receive pointer hits again so it can be touched once more.
        tool7.GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
    }
}
