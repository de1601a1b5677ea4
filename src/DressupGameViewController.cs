/*
 * Runs a dress-up level's character view. It zooms the head container, reacts to drag tools
 * hovering over face zones, swaps hair, blusher and cloth sprites loaded from paths built from
 * indices, and copies painted eye and lip textures from popups onto the face painters. The
 * blusher, eyeshadow and mouth hovers all work the same way: the tool is disabled and walked
 * through four points under a block layer, a one-shot handler is attached, and the tool is sent
 * back. When the tool arrives, that handler removes the block layer and opens a second bar or a
 * popup, and the popups later call RefreshEyeStyle or RefreshMouthStyle. The first completion of
 * each step sets a STEP flag on DressupPageManager and asks it to check level completion.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class DressupGameViewController : BaseView
{

	[Space]
	public AudioClip bgm;


	public Transform bella;
	public Transform container;
	public Material bellaMat1;//贴图
	public MeshRenderer serenaMesh;

	[Header("头发部分")]
	public Transform[] hairs;
	/// <summary>
	/// Counts hover calls and is reset to zero each time it reaches 70.
	/// </summary>
	int m_hoverHairTick;
	/// <summary>
	/// Current hair stage, advanced once per 70 hover calls; it selects which numbered sprites are
	/// loaded.
	/// </summary>
	int m_hairShowIndex;
	public RenderTexturePainter hair;

	[Header("眼睛部分")]
	public RenderTexturePainter leftEyeShadow;//渲染贴图
	public RenderTexturePainter rightEyeshadow;
	public SpriteRenderer leftEyelash;
	public SpriteRenderer rightEyelash;
	public SpriteRenderer leftSticker;
	public SpriteRenderer rightSticker;
	public SpriteRenderer leftEyeDeco;
	public SpriteRenderer rightEyeDeco;


	public SpriteRenderer cloth;



	[Header("腮红部分")]
	public SpriteRenderer blusher;

	[Header("嘴巴部分")]
	public RenderTexturePainter lipstickCanvas;

	[Header("工具")]
	public GameObject hairColorTool;


	public Material AnimMat;

	public void Showbella()
	{
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
		// Slides bella to local x -8.19 over 0.4 s, and OutBack makes it overshoot slightly before
		// settling.
		bella.DOLocalMoveX(-8.19f, 0.4f).SetEase(Ease.OutBack);
	}

	protected override void PreLoadComplete()
	{
		base.PreLoadComplete();

		// Both lookups are keyed by the exact asset path, so these strings must match the
		// preloaded entries.
		AnimMat.mainTexture = loadedTexture2D["Level5/face5.png"];
		hairs[0].GetComponent<SpriteRenderer>().sprite = loadedSprite["Level5/hair/1.png"];
		hairs[1].GetComponent<SpriteRenderer>().sprite = loadedSprite["Level5/hair/11.png"];
	}


	/// <summary>
	/// While true, ZoomIn does nothing, so a tool animation keeps the head zoomed until its
	/// sequence finishes.
	/// </summary>
	bool m_doAnimation;
	public void ZoomOutHead()
	{
		// Clears the flag so a later ZoomIn can undo this zoom.
		m_doAnimation = false;

		container.DOScale(1.5f, 0.4f).SetEase(Ease.OutQuart);
		container.DOLocalMove(new Vector3(-0.31f, -2.64f, 0), 0.4f).SetEase(Ease.OutQuart);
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
	/// Called on every hover tick, so progress depends on how long the tool stays over the hair. On
	/// the 70th call the stage advances; at stage 1, hairs[1] gets "Level5/hair/2.png" and hairs[0]
	/// gets "Level5/hair/21.png".
	/// </summary>
	public void OnHoverHair(CollisionTriggerTool tool)
	{
		m_hoverHairTick++;

		if (m_hoverHairTick == 70)
		{
			m_hairShowIndex++;
			m_hoverHairTick = 0;
			// Stages past hairs.Length still reset the counter but load nothing.
			if (m_hairShowIndex <= hairs.Length)
			{
				DressupPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.27f, 3.11f, 0);
				DressupPageManager.Instance.quanpingsmallParticle.Play();
				AudioManager.Instance.PlaySoundEffect("UI/shiny");

				string path1 = string.Format("Level5/hair/{0}.png", m_hairShowIndex + 1);
				StartCoroutine(LoadSpriteAndReplace(path1, hairs[1].GetComponent<SpriteRenderer>()));

				string path0 = string.Format("Level5/hair/{0}1.png", m_hairShowIndex + 1);
				StartCoroutine(LoadSpriteAndReplace(path0, hairs[0].GetComponent<SpriteRenderer>()));

				// Only stages 2 and 3 also load a third layer into hairs[2], for example
				// "Level5/hair/311.png" at stage 2.
				if (m_hairShowIndex == 2 || m_hairShowIndex == 3)
				{
					string path11 = string.Format("Level5/hair/{0}11.png", m_hairShowIndex + 1);
					StartCoroutine(LoadSpriteAndReplace(path11, hairs[2].GetComponent<SpriteRenderer>()));
				}

				// Stage 3 ends hair styling: the collider is destroyed so no more hovers arrive,
				// and the step is finished once the tool tweens home.
				if (m_hairShowIndex == 3)
				{
					// Removing before adding keeps exactly one subscription even if this branch
					// runs again.
					tool.drager.OnTweenOverAction -= OnTool1Back;
					tool.drager.OnTweenOverAction += OnTool1Back;

					tool.startDragVoicePath = null;
					Destroy(tool.currentCollider);
				}


			}
		}
	}

	void OnTool1Back(UGUIDrag drager)
	{
		// Unsubscribes itself, so it acts on only one return of the tool.
		drager.OnTweenOverAction -= OnTool1Back;
		// The STEP_1 check means the particles, the magic sound and the completion check happen
		// only the first time.
		if (!DressupPageManager.Instance.STEP_1)
		{
			DressupPageManager.Instance.quanpingParticle.Play();
			DressupPageManager.Instance.STEP_1 = true;
			DressupPageManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}

	}

	public void OnHairLightComplete(ScribbleTool tool)
	{
		tool.painterCanvas.ShowScribbleComplete();

		var dragger = tool.drager;
		// Detach-then-attach stops repeated completions from stacking duplicate handlers.
		dragger.OnEndDragAction -= OnColorHairToolEndDrag;
		dragger.OnEndDragAction += OnColorHairToolEndDrag;

		dragger.OnTweenOverAction -= OnColorHairToolTweenBack;
		dragger.OnTweenOverAction += OnColorHairToolTweenBack;

		if (tool.draggingTip)
		{
			tool.draggingTip.SetActive(false);
			tool.draggingTip = null;
		}

		DressupPageManager.Instance.quanpingsmallParticle.transform.position = new Vector3(0.22f, 3.45f, 0);
		DressupPageManager.Instance.quanpingsmallParticle.Play();
		AudioManager.Instance.PlaySoundEffect("UI/shiny");

		tool.startDragVoicePath = null;
	}

	/// <summary>
	/// Shows the block layer on the first drag release after the highlight is done, and then
	/// unsubscribes.
	/// </summary>
	void OnColorHairToolEndDrag(UGUIDrag drager, PointerEventData arg2)
	{
		drager.OnEndDragAction -= OnColorHairToolEndDrag;
		BlockLayer.Show("BlockLayer2");
	}

	/// <summary>
	/// Stays subscribed, so every later tween back of this tool also calls BlockLayer.Remove.
	/// </summary>
	void OnColorHairToolTweenBack(UGUIDrag drager)
	{
		BlockLayer.Remove();
	}


	public void ChangeHairColor(string i)
	{
		// For i = "3" the path is "Level1/haircolor/highlihts_3.png", and the texture is applied
		// to the hair painter once it loads.
		string path = "Level1/haircolor/highlihts_" + i + ".png";
		StartCoroutine(LoadTexture(path, (tex) =>
		{
			hair.sourceTexture = tex;
		}));

		GamePageManager.gamePageInstance.SetSounds("lv1/nice", "lv1/satisfying", "lv1/amazing");
		GamePageManager.gamePageInstance.PlayRandomSound();
	}

	/// <summary>
	/// Takes control of the dragged tool and walks it through the first four children of the
	/// current collider, 0.4 s each, for 1.6 s in total. The collider must have at least four
	/// children.
	/// </summary>
	public void OnHoverBlusherZone(CollisionTriggerTool tool)
	{
		m_doAnimation = true;
		tool.enabled = false;
		tool.SetDragEnable(false);

		var seq = DOTween.Sequence();
		var curCollider = tool.currentCollider.transform;

		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(0).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(1).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(2).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(3).position, 0.4f));
		seq.Play();

		// Blocks input until OnBlusherToolBack removes the layer after the tool has returned.
		BlockLayer.Show("BlockLayer2");
		seq.OnComplete(() =>
		{
			tool.drager.OnTweenOverAction -= OnBlusherToolBack;
			tool.drager.OnTweenOverAction += OnBlusherToolBack;

			// BackPosition starts the return tween, whose end raises OnTweenOverAction and so runs
			// the handler attached just above.
			tool.drager.BackPosition();
			tool.SetDragEnable(true);
			tool.enabled = true;
			m_doAnimation = false;

			// m_doAnimation is already false here, so ZoomIn actually resets scale and position.
			ZoomIn();
		});


	}


	void OnBlusherToolBack(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnBlusherToolBack;
		BlockLayer.Remove();
		// Opens the blusher icon bar, whose choices arrive through ChangeBlusher.
		DressupPageManager.Instance.uiController.ShowSecondBar(DressupPageManager.Instance.uiController.blusherIcons);
	}

	/// <summary>
	/// Same four-point tool walk as the blusher zone; the return handler opens the eye popup
	/// instead of a bar.
	/// </summary>
	public void OnHoverEyeshadowZone(CollisionTriggerTool tool)
	{
		m_doAnimation = true;
		tool.enabled = false;
		tool.SetDragEnable(false);

		var seq = DOTween.Sequence();
		var curCollider = tool.currentCollider.transform;

		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(0).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(1).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(2).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(3).position, 0.4f));
		seq.Play();

		BlockLayer.Show("BlockLayer2");
		seq.OnComplete(() =>
		{
			tool.drager.OnTweenOverAction -= OnEyeShadowToolBack;
			tool.drager.OnTweenOverAction += OnEyeShadowToolBack;

			tool.drager.BackPosition();
			tool.SetDragEnable(true);
			tool.enabled = true;
			m_doAnimation = false;

			ZoomIn();
		});

	}

	void OnEyeShadowToolBack(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnEyeShadowToolBack;
		BlockLayer.Remove();
		// The popup is given the tool's drag target and reports back through RefreshEyeStyle.
		BasePopUp.Show<MakeupEyePopupController>("MakeupEyePopup", drager.dragTarget);
	}


	/// <summary>
	/// Painters are initialised lazily, because canvasMat is used right after.
	/// </summary>
	public void RefreshEyeStyle(MakeupEyePopupController ctr)
	{
		if (!this.rightEyeshadow.isInited)
		{
			this.rightEyeshadow.Init();
		}

		if (!leftEyeShadow.isInited)
		{
			this.leftEyeShadow.Init();
		}

		// Destroys the previous canvas texture before replacing it.
		if (leftEyeShadow.canvasMat.mainTexture != null)
		{
			Destroy(leftEyeShadow.canvasMat.mainTexture);
		}

		if (rightEyeshadow.canvasMat.mainTexture != null)
		{
			Destroy(rightEyeshadow.canvasMat.mainTexture);
		}


		// Both eyes receive the same texture object from the popup's painter, not separate copies.
		leftEyeShadow.canvasMat.mainTexture = ctr.eyeshadowPaint.canvasMat.mainTexture;
		rightEyeshadow.canvasMat.mainTexture = ctr.eyeshadowPaint.canvasMat.mainTexture;

		leftEyeShadow.canvasMat.SetFloat("_BlendSrc", 5.0f);
		rightEyeshadow.canvasMat.SetFloat("_BlendSrc", 5.0f);


		leftEyeShadow.maskTexture = ctr.eyeshadowPaint.maskTexture;
		rightEyeshadow.maskTexture = ctr.eyeshadowPaint.maskTexture;

		// Sticker, eyelash and deco sprites are mirrored onto both sides from the popup's choices.
		leftSticker.sprite = ctr.stick.sprite;
		rightSticker.sprite = ctr.stick.sprite;

		leftEyelash.sprite = ctr.eyelash.sprite;
		rightEyelash.sprite = ctr.eyelash.sprite;

		leftEyeDeco.sprite = ctr.deco.sprite;
		rightEyeDeco.sprite = ctr.deco.sprite;

		// First application completes step 2; later refreshes only play the shine sound.
		if (!DressupPageManager.Instance.STEP_2)
		{
			DressupPageManager.Instance.quanpingParticle.Play();
			DressupPageManager.Instance.STEP_2 = true;
			DressupPageManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
		else
		{
			AudioManager.Instance.PlaySoundEffect("UI/shiny");
		}

		DressupPageManager.Instance.togetherParticle.transform.position = new Vector3(0.27f, 2.91f, 0);
		DressupPageManager.Instance.togetherParticle.Play();
	}

	/// <summary>
	/// Same four-point tool walk as the blusher zone; the return handler opens the lipstick popup.
	/// </summary>
	public void OnHoverMouthZone(CollisionTriggerTool tool)
	{
		m_doAnimation = true;
		tool.SetDragEnable(false);
		tool.enabled = false;

		var seq = DOTween.Sequence();
		var curCollider = tool.currentCollider.transform;

		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(0).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(1).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(2).position, 0.4f));
		seq.Append(tool.drager.dragTarget.DOMove(curCollider.GetChild(3).position, 0.4f));
		seq.Play();

		BlockLayer.Show("BlockLayer2");
		seq.OnComplete(() =>
		{
			tool.drager.OnTweenOverAction -= OnLipstickToolBack;
			tool.drager.OnTweenOverAction += OnLipstickToolBack;

			tool.drager.BackPosition();
			tool.SetDragEnable(true);
			tool.enabled = true;
			m_doAnimation = false;

			ZoomIn();
		});

	}

	void OnLipstickToolBack(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnLipstickToolBack;
		BlockLayer.Remove();
		BasePopUp.Show<MakeupLisptickPopupController>("MakeupMouthPopup", drager.dragTarget);
	}


	/// <summary>
	/// Mirrors RefreshEyeStyle for the single lip painter and completes step 4 the first time.
	/// </summary>
	public void RefreshMouthStyle(MakeupLisptickPopupController ctr)
	{
		if (!this.lipstickCanvas.isInited)
		{
			this.lipstickCanvas.Init();
		}

		if (lipstickCanvas.canvasMat.mainTexture != null)
		{
			Destroy(lipstickCanvas.canvasMat.mainTexture);
		}


		lipstickCanvas.canvasMat.mainTexture = ctr.lisptickPaint.canvasMat.mainTexture;

		lipstickCanvas.canvasMat.SetFloat("_BlendSrc", 5.0f);
		lipstickCanvas.maskTexture = ctr.lisptickPaint.maskTexture;

		if (!DressupPageManager.Instance.STEP_4)
		{
			DressupPageManager.Instance.quanpingParticle.Play();
			DressupPageManager.Instance.STEP_4 = true;
			DressupPageManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
		else
		{
			AudioManager.Instance.PlaySoundEffect("UI/shiny");
		}

		DressupPageManager.Instance.togetherParticle.transform.position = new Vector3(0.27f, 2.91f, 0);
		DressupPageManager.Instance.togetherParticle.Play();
	}

	public void ChangeBlusher(GameObject go)
	{
		// Takes the number after the last underscore and adds one, so "icon_0" loads
		// "Level5/blusher/1.png". With no underscore the whole name is parsed, and int.Parse
		// throws if the text is not numeric.
		int i = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1)) + 1;

		StartCoroutine(LoadSpriteAndReplace(string.Format("Level5/blusher/{0}.png", i), blusher));

		GamePageManager.gamePageInstance.SetSounds("lv1/perfect", "lv1/amazing", "lv1/stunning");
		GamePageManager.gamePageInstance.PlayRandomSound();

		AudioManager.Instance.PlaySoundEffect("UI/shiny");

		DressupPageManager.Instance.togetherParticle.transform.position = new Vector3(0.27f, 2.91f, 0);
		DressupPageManager.Instance.togetherParticle.Play();
	}

	/// <summary>
	/// The sequence has no tweens, so OnComplete runs almost at once and only sends the tool home.
	/// </summary>
	public void OnHoverClothZone(CollisionTriggerTool tool)
	{
		// No four-point walk here: the block layer is shown and the tool is sent straight home,
		// and unlike the other zones ZoomIn is not called.
		m_doAnimation = true;
		tool.enabled = false;
		tool.SetDragEnable(false);

		var seq = DOTween.Sequence();

		seq.Play();

		BlockLayer.Show("BlockLayer2");
		seq.OnComplete(() =>
		{
			tool.drager.OnTweenOverAction -= OnClothToolBack;
			tool.drager.OnTweenOverAction += OnClothToolBack;

			tool.drager.BackPosition();
			tool.SetDragEnable(true);
			tool.enabled = true;
			m_doAnimation = false;

		});
	}

	void OnClothToolBack(UGUIDrag drager)
	{
		drager.OnTweenOverAction -= OnClothToolBack;
		BlockLayer.Remove();
		// Opens the cloth icon bar, whose choices arrive through ChangeCloth.
		DressupPageManager.Instance.uiController.ShowSecondBar(DressupPageManager.Instance.uiController.clothIcons);
	}

	public void ChangeCloth(GameObject go)
	{
		// Uses the same index rule as ChangeBlusher: "item_2" loads "Level5/cloth/3.png".
		int i = int.Parse(go.name.Substring(go.name.LastIndexOf("_") + 1)) + 1;

		StartCoroutine(LoadSpriteAndReplace(string.Format("Level5/cloth/{0}.png", i), cloth));


		// Every cloth choice turns serenaMesh off, leaving the cloth sprite to show.
		serenaMesh.enabled = false;



		GamePageManager.gamePageInstance.SetSounds("lv1/perfect", "lv1/amazing", "lv1/stunning");
		GamePageManager.gamePageInstance.PlayRandomSound();

		AudioManager.Instance.PlaySoundEffect("UI/shiny");

		DressupPageManager.Instance.togetherParticle.transform.position = new Vector3(0.3f, 0.65f, 0);
		DressupPageManager.Instance.togetherParticle.Play();
	}

	/// <summary>
	/// Loads an image from the streaming assets folder and, if there is no error, puts it on
	/// serenaMesh in a new Sprites/Default material. The slotName argument is not read.
	/// </summary>
	public IEnumerator LoadTextureAndReplace(string url, string slotName)
	{
		var www = new WWW(FileUtil.streamingAssetPath + url);
		yield return www;
		if (www.isDone)
		{
			if (www.error == null || www.error.Length == 0)
			{
				var loadedTexture = www.textureNonReadable;
				// Clamp keeps edge pixels from wrapping around when the texture is sampled at its
				// borders.
				loadedTexture.wrapMode = TextureWrapMode.Clamp;
				var mat = new Material(Shader.Find("Sprites/Default"));
				mat.mainTexture = loadedTexture;
				serenaMesh.material = mat;
			}
		}
		// Runs whether or not loading succeeded, so the request is always released.
		www.Dispose();
	}

	public void FaceMaskComplete()
	{
		// Only the first call plays the mask animation and sounds and completes step 5; later
		// calls do nothing.
		if (!DressupPageManager.Instance.STEP_5)
		{
			bella.GetComponentInChildren<Animator>().Play("mask");
			AudioManager.Instance.PlaySoundEffect("lv1/trendystyle");
			DressupPageManager.Instance.quanpingParticle.Play();
			DressupPageManager.Instance.STEP_5 = true;
			DressupPageManager.Instance.CheckLevelComplete(true);
			AudioManager.Instance.PlaySoundEffect("UI/magic");
		}
	}



}
