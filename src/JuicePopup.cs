/*
 * Runs a drag-and-drop juice-making minigame as a popup, moving through fixed stages: pour the
 * kettle into the ice box, freeze it, cut two fruits into a bowl, load ice and fruit into a
 * blender, blend, pour into a cup and add a straw. Each stage is a hover handler or click handler
 * that plays DOTween sequences and coroutines, then slides the next props in and unlocks the next
 * draggable or button. The stages share state fields: a cut counter, a fruit index, a blend
 * counter, machine-loaded flags and the last sound started. A pointing hand hint is killed and
 * restarted at each stage to show the next drag. The handlers only work in the order the unlocks
 * allow.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class JuicePopup : BasePopUp
{
    [Space]
    public Image kettle;
    [Space]
    public Image iceBox;
    [Space]
    public Image freezer;
    [Space]
    public Image cover;
    [Space]
    public Image juice;

    public RectTransform handTip;
    public Transform startBtn;
    public Transform[] fruit;
    public Transform bowl;
    public Transform board;
    public Transform knitf;
    public Transform straw;
    public Transform machine;
    public Transform machineBtn;
    public Transform cup;
    public RectTransform progress;

    public Animator iceAnim;
    public Animator fruitAnim;
    public ParticleSystem particle1;

    /// <summary>
    /// Set true only at the end of StartFreezing. Until then the blender ignores hovers; afterwards
    /// the freezer ignores them.
    /// </summary>
    private bool iceDone;
    /// <summary>
    /// Counts knife cuts on the current fruit, starting at 1. It also picks the child "part" +
    /// m_step and its slide target.
    /// </summary>
    private int m_step = 0;
    /// <summary>
    /// Number of fruits delivered to the bowl. It also indexes fruit[] for the next fruit to show.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Counter for the blending animation. Init sets it to 1 so MixAction reaches 8 after seven
    /// ticks.
    /// </summary>
    private int m_mixIndex = 0;
    private Transform m_curFruit;
    /// <summary>
    /// Slot 0 is set when the ice box has been poured into the blender, slot 1 when the bowl has
    /// been poured.
    /// </summary>
    private bool[] m_machineLoaded;
    /// <summary>
    /// Name of the last long sound started, so PopupClose can stop it.
    /// </summary>
    private string m_curAudio;
    /// <summary>
    /// Wait before unlocking the blender button. It is set by whichever item was poured last, so
    /// the button appears after that pour finishes.
    /// </summary>
    private float m_delayTime;


    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnShow() 
    {
        base.OnShow();

        StartCoroutine(Init());
    }

    /// <summary>
    /// Waits one frame so layout is in place, slides the kettle in, then starts the looping hint
    /// after one second. State is reset only after that second has passed.
    /// </summary>
    private IEnumerator Init() 
    {
        yield return new WaitForEndOfFrame();

        kettle.transform.DOLocalMoveX(143, 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);

        yield return new WaitForSeconds(1);

        if (handTip)
        {
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(185, -87);
            handTip.DOAnchorPos(new Vector2(-90, -87), 1.6f).SetLoops(-1);
        }

        // This is replaced before any cutting, because ShowFruitTool calls ShowFruit, which sets
        // m_curFruit to fruit[m_index] (fruit[0]).
        m_curFruit = fruit[1];
        m_step = 0;
        iceDone = false;
        m_mixIndex = 1;
        m_machineLoaded = new bool[2];
    }

    /// <summary>
    /// The kettle has been dropped on the ice box. It moves and tilts, switches to the pouring
    /// sprite for two seconds, then returns to its drag start and starts ReadyFreezing.
    /// </summary>
    public void OnHoverIceBox(CollisionTriggerTool tool)
    {
        Transform trans = tool.transform;
        tool.SetDragEnable(false);

        // Rotation is set back to identity inside the callback, right after the 45-degree tilt, so
        // the pouring sprite is drawn upright.
        Sequence s = DOTween.Sequence();
        s.Append(trans.DOLocalMove(new Vector3(-47, 92, 0), 0.4f));
        s.Append(trans.DOLocalRotate(new Vector3(0, 0, 45), 0.4f));
        s.AppendCallback(()=> {
            tool.GetComponent<Image>().sprite = Resources.Load<Sprite>("lv3_ kettle_2");

            trans.rotation = Quaternion.identity;
            trans.GetChild(0).gameObject.SetActive(true);
            iceBox.transform.GetChild(0).GetComponent<Animator>().enabled = true;

            AudioManager.Instance.PlaySoundEffect("effect/milk");

            m_curAudio = "effect/milk";
        });
        s.AppendInterval(2f);
        s.AppendCallback(() =>
        {
            tool.GetComponent<Image>().sprite = Resources.Load<Sprite>("lv3_ kettle_1");
            iceBox.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            trans.GetChild(0).gameObject.SetActive(false);

            tool.drager.BackPosition();

            StartCoroutine(ReadyFreezing());
        });

        s.Play();

        // The collider is destroyed at once, while the sequence is still playing, so the kettle
        // cannot trigger this pour a second time.
        Destroy(tool.currentCollider);
    }

    /// <summary>
    /// Slides the kettle and ice box aside and the freezer in, then makes the ice box draggable,
    /// with a vertical hint toward the freezer.
    /// </summary>
    public IEnumerator ReadyFreezing() 
    {
        yield return new WaitForSeconds(1);

        kettle.transform.DOLocalMoveX(653, 0.4f);
        iceBox.transform.DOLocalMove(new Vector3(-4, 188, 0), 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.1f);

        yield return new WaitForSeconds(0.5f);

        freezer.transform.DOLocalMoveX(6, 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);

        yield return new WaitForSeconds(0.5f);

        iceBox.GetComponent<UGUIDrag>().enabled = true;

        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(52, 134);
            handTip.DOAnchorPos(new Vector2(52, -130), 1.6f).SetLoops(-1);
        }
    }

    /// <summary>
    /// The ice box is placed in the freezer. The freezer ignores it once freezing has finished.
    /// </summary>
    public void OnHoverFreezer(CollisionTriggerTool tool) 
    {
        if (iceDone) 
        {
            return;
        }
        tool.SetDragEnable(false);
        Transform trans = tool.transform;
        Transform dest = tool.currentCollider.transform;

        Sequence s = DOTween.Sequence();
        s.Append(trans.DOLocalMove(new Vector3(1, -60, 0), 0.4f));
        s.AppendCallback(()=> {
            // The ice box is reparented under the freezer collider and made its first sibling, so
            // it is drawn beneath the freezer's other children. The start button is enabled only
            // after the box has settled.
            trans.SetParent(dest);
            trans.SetAsFirstSibling();

            startBtn.GetComponent<UITouchScale>().enabled = true;
        });
        s.Play();

        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(216, -202);
            handTip.DOAnchorPos(new Vector2(244, -202), 1.2f).SetLoops(3);
        }
    }

    /// <summary>
    /// Starts the freeze. The button is disabled and its sprite swapped at once, so it cannot be
    /// pressed twice. StartFreezing begins only after the progress bar has slid in.
    /// </summary>
    public void OnClickStart() 
    {
        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(false);
        }

        cover.gameObject.SetActive(true);
        startBtn.GetComponent<UITouchScale>().enabled = false;
        startBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("lv3_ freezerOff");

        Sequence s = DOTween.Sequence();
        s.Append(progress.DOLocalMoveX(0, 0.4f));
        s.AppendCallback(()=> {
            progress.GetChild(0).GetComponent<Animator>().enabled = true;

            StartCoroutine(StartFreezing());
            AudioManager.Instance.PlaySoundEffect("effect/Freezer running");

            m_curAudio = "effect/Freezer running";
        });
        s.Play();
    }

    /// <summary>
    /// The freeze takes about six seconds in all: the cover changes after three and is hidden after
    /// three more. The ice box then gets the ice sprite, is taken back from the freezer and moved
    /// aside, and the freezer leaves.
    /// </summary>
    public IEnumerator StartFreezing() 
    {
        yield return new WaitForSeconds(3);

        cover.sprite = Resources.Load<Sprite>("lv3_ cover_2");

        yield return new WaitForSeconds(3);

        cover.gameObject.SetActive(false);

        AudioManager.Instance.PlaySoundEffect("effect/FreezerDing");

        progress.DOLocalMoveX(708, 0.4f);
        progress.GetChild(0).GetComponent<Animator>().enabled = false;
        startBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>("lv3_ freezerOn");
        iceBox.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("lv3_ice");

        yield return new WaitForSeconds(1);

        // The ice box must come out of the freezer hierarchy before the freezer slides off at 757,
        // or it would move away with it.
        iceBox.transform.SetParent(container);
        iceBox.transform.SetSiblingIndex(2);

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
        yield return iceBox.transform.DOLocalMove(new Vector3(136, 208, 0), 0.4f).WaitForCompletion();

        freezer.transform.DOLocalMoveX(757, 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);

        StartCoroutine(ShowFruitTool());

        // The flag is raised only after the freezer has left. This keeps OnHoverMachine from
        // accepting the ice box before then.
        iceDone = true;
    }

    /// <summary>
    /// The knife has been dropped on the current fruit. Each drop makes one cut: m_step goes up and
    /// the matching "part" child slides to its x target. The knife stays undraggable until it has
    /// returned to (47, 110), so cuts cannot overlap.
    /// </summary>
    public void OnHoverFruit(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);

        Transform trans = tool.transform;
        Transform dest = tool.currentCollider.transform;

        // A collider named "appleCollider" takes two cuts. Any other fruit collider takes four.
        if (dest.gameObject.name == "appleCollider")
        {
            float[] moveX = new float[2] { -61, -15 };

            Sequence s = DOTween.Sequence();
            s.Append(trans.DOLocalMove(new Vector3(34, -57, 0), 0.4f));
            s.AppendCallback(() =>
            {
                // Worked example: on the first drop m_step becomes 1, so Parts/part1 slides to
                // moveX[0] = -61. On the second drop part2 slides to -15.
                m_step++;

                Animator anim = trans.GetComponent<Animator>();
                anim.Play(string.Empty);
                AudioManager.Instance.PlaySoundEffect("effect/Peel");

                Transform parts = m_curFruit.Find("Parts");
                Transform part = parts.Find("part" + m_step);

                part.DOLocalMoveX(moveX[m_step - 1], 0.4f).SetDelay(0.2f);
            });
            s.AppendInterval(0.5f);
            s.Append(trans.DOLocalMove(new Vector3(47, 110, 0), 0.4f))
            .OnComplete(() =>
            {
                tool.SetDragEnable(true);

                // After the second cut, m_step is reset so the next fruit starts again at part1.
                // The knife stays on screen, and the fruit becomes draggable toward the bowl.
                if (m_step == 2)
                {
                    m_step = 0;

                    Destroy(tool.currentCollider);
                    if (handTip)
                    {
                        handTip.DOKill();
                        handTip.gameObject.SetActive(true);
                        handTip.anchoredPosition = new Vector2(47, -101);
                        handTip.DOAnchorPos(new Vector2(-125, 184), 1.2f).SetLoops(3);
                    }

                    m_curFruit.GetComponent<UGUIDrag>().enabled = true;
                }
            });
            s.Play();
        }
        else
        {
            float[] moveX = new float[4] { -23.2f, 13.8f, 56.8f, 95.2f };
            Sequence s = DOTween.Sequence();
            s.Append(trans.DOLocalMove(new Vector3(34, -57, 0), 0.4f));
            s.AppendCallback(() =>
            {
                m_step++;

                Animator anim = trans.GetComponent<Animator>();
                anim.Play(string.Empty);
                AudioManager.Instance.PlaySoundEffect("effect/Peel");

                Transform parts = m_curFruit.Find("Parts");
                Transform part = parts.Find("part" + m_step);

                part.DOLocalMoveX(moveX[m_step - 1], 0.4f).SetDelay(0.2f);
            });
            s.AppendInterval(0.5f);
            s.Append(trans.DOLocalMove(new Vector3(47, 110, 0), 0.4f))
            .OnComplete(() =>
            {
                tool.SetDragEnable(true);

                // The four-cut branch does not reset m_step. Instead it slides the knife off and
                // detaches it, so no further cutting follows.
                if (m_step == 4)
                {
                    Destroy(tool.currentCollider);
                    if (handTip)
                    {
                        handTip.DOKill();
                        handTip.gameObject.SetActive(true);
                        handTip.anchoredPosition = new Vector2(47, -101);
                        handTip.DOAnchorPos(new Vector2(-125, 184), 1.2f).SetLoops(3);
                    }
                    knitf.DOLocalMoveX(759, 0.4f);
                    knitf.SetParent(container);
                    m_curFruit.GetComponent<UGUIDrag>().enabled = true;

                }
            });
            s.Play();
        }
    }

    /// <summary>
    /// A cut fruit has been dropped on the bowl. It flies to the collider's world position, then
    /// shrinks to zero with a back-ease. The bowl child with the same name grows in its place, so
    /// the bowl's "fruit" children must share the names of the fruit objects.
    /// </summary>
    public void OnHoverBowl(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        Transform part = tool.transform;
        Transform dest = tool.currentCollider.transform;

        part.DOMove(dest.position, 0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/Click");
        part.DOScale(Vector3.zero, 0.5f).SetDelay(0.5f).SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                Transform currentfruit = bowl.Find("fruit").Find(part.name);
                currentfruit.DOScale(1, 0.5f).SetDelay(0.5f);

                // When m_index reaches 2, both fruits are in and the scene moves to the blender.
                // Below 2, the next fruit in fruit[] slides in for cutting.
                m_index ++;
                if (m_index == 2)
                {
                    HideFruitTool();
                    Destroy(tool.currentCollider);
                }
                else 
                {
                    ShowFruit();                    
                }
            });

        // This runs at once, before the tweens finish: the dragged fruit leaves its original
        // parent immediately.
        tool.transform.SetParent(container);
    }

    /// <summary>
    /// Sets the fruit to be cut from m_index and slides it in. An object named "Banana" stops at x
    /// = -69; any other stops at x = 1.
    /// </summary>
    public void ShowFruit()
    {
        m_curFruit = fruit[m_index];

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
        if (m_curFruit.name == "Banana")
        {
            m_curFruit.DOLocalMoveX(-69, 0.4f);
        }
        else 
        {
            m_curFruit.DOLocalMoveX(1, 0.4f);
        }
    }

    /// <summary>
    /// Brings in the cutting board, then the first fruit half a second later, then the knife and
    /// bowl after another half second.
    /// </summary>
    public IEnumerator ShowFruitTool()
    {
        board.DOLocalMoveX(2, 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);

        yield return new WaitForSeconds(0.5f);

        ShowFruit();
        yield return new WaitForSeconds(0.5f);

        knitf.DOLocalMoveX(47, 0.4f);
        bowl.DOLocalMoveX(-142, 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.1f);
    }

    /// <summary>
    /// Clears the cutting board, brings the blender in after 0.5 s, and makes both the bowl and the
    /// ice box draggable toward it.
    /// </summary>
    public void HideFruitTool()
    {
        board.DOLocalMoveX(759, 0.4f);
        board.SetParent(container);

        machine.DOLocalMoveX(0, 0.4f).SetDelay(0.5f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.5f);

        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(-131, 192);
            handTip.DOAnchorPos(new Vector2(47, 32), 1.2f).SetLoops(3);
        }

        bowl.GetComponent<UGUIDrag>().enabled = true;

        // The ice box's drag was turned off when it was dropped in the freezer. This turns it back
        // on so it can be carried to the blender.
        iceBox.GetComponent<CollisionTriggerTool>().SetDragEnable(true);
    }

    public void ShowLine() 
    {
    }

    public void HideLine()
    {
    }

    /// <summary>
    /// The ice box or the bowl has been dropped on the blender. Each one pours with its own
    /// animation and then slides out. Once both slots are loaded, the blender button is unlocked
    /// after the last pour's delay.
    /// </summary>
    public void OnHoverMachine(CollisionTriggerTool tool)
    {
        if (!iceDone)
        {
            return;
        }
        tool.SetDragEnable(false);

        Transform trans = tool.transform;
        // The branch is chosen by object name. Any tool not named "IceBox" is handled as the bowl.
        if (trans.name == "IceBox")
        {
            trans.DOLocalMove(new Vector3(30, 324, 0), 0.4f);
            trans.DOLocalRotate(new Vector3(0, 0, 50), 0.4f);

            Sequence s = DOTween.Sequence();
            s.AppendInterval(0.5f);
            s.AppendCallback(()=> {
                Image img = trans.Find("Water").GetComponent<Image>();
                img.CrossFadeAlpha(0, 2.1f, false);

                iceAnim.enabled = true;
                iceAnim.Play("iceAnim");
            });
            s.AppendInterval(2.5f);
            s.AppendCallback(()=> {
                iceBox.transform.DOLocalMoveX(847, 0.4f);
                iceBox.transform.SetParent(container);
                AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
            });

            s.Play();

            AudioManager.Instance.PlaySoundEffect("effect/ices drop",1,0.15f);
            // Ice is recorded in slot 0. Its wait is 3.0 s, covering the 0.5 s plus 2.5 s
            // intervals before the box slides out.
            m_machineLoaded[0] = true;

            m_curAudio = "effect/ices drop";
            m_delayTime = 3.0f;
        }
        else 
        {
            trans.DOLocalMove(new Vector3(171, 262, 0), 0.4f);
            trans.DOLocalRotate(new Vector3(0, 0, 40), 0.4f);

            Sequence s = DOTween.Sequence();
            s.AppendInterval(0.5f);
            s.AppendCallback(()=> {
                fruitAnim.enabled = true;
                fruitAnim.Play("juiceAnim");
                AudioManager.Instance.PlaySoundEffect("effect/ice drop",1, 0.5f);
            });
            s.AppendInterval(1);
            s.AppendCallback(() => {
                // The bowl's cut fruit is moved under the juice image, so it stays in the blender
                // after the bowl slides away. OnClickMachine later fades the fruit animator's
                // children.
                bowl.Find("fruit").SetParent(juice.transform);
                fruitAnim.enabled = false;
                fruitAnim.transform.localPosition = new Vector3(9, -15, 0);

                bowl.DOLocalMoveX(847, 0.4f);
                bowl.SetParent(container);
                AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);
            });
            s.Play();

            m_machineLoaded[1] = true;
            m_delayTime = 1.5f;
        }

        // Worked example: if the bowl is poured after the ice, m_delayTime is 1.5, so the button
        // turns on 1.5 s after that drop.
        if (m_machineLoaded[0] && m_machineLoaded[1])
        {
            Destroy(tool.currentCollider);

            Sequence s = DOTween.Sequence();
            s.AppendInterval(m_delayTime);
            s.AppendCallback(() =>
            {
                machineBtn.GetComponent<UITouchScale>().enabled = true;
                if (handTip)
                {
                    handTip.DOKill();
                    handTip.gameObject.SetActive(true);
                    handTip.anchoredPosition = new Vector2(11.6f, -154.4f); 
                    handTip.DOAnchorPos(new Vector2(92.7f , -154.4f), 1.2f).SetLoops(-1);
                }
            });
            s.Play();
        }

        // Removing the drag and trigger components means this item can never be dropped again,
        // whether or not the blender is now full.
        Destroy(tool.drager);
        Destroy(tool);
    }

    /// <summary>
    /// Starts blending: shows the machine cover, plays the blender sound and schedules MixAction
    /// 0.3 s from now and every 0.4 s after. Meanwhile the ice and fruit pieces fade out over 0.8
    /// s.
    /// </summary>
    public void OnClickMachine(UITouchScale btn) 
    {
        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(false);
        }

        btn.enabled = false;

        machine.Find("machineCover").gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect("effect/blender");

        m_curAudio = "effect/blender";

        InvokeRepeating("MixAction",0.3f, 0.4f);

        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(false);
        }

        Transform iceGroup = iceAnim.transform;

        for (int i = 0; i < iceGroup.childCount; i++)
        {
            iceGroup.GetChild(i).GetComponent<Image>().CrossFadeAlpha(0, 0.8f, false);
        }

        Transform fruitGroup = fruitAnim.transform;

        for (int i = 0; i < fruitGroup.childCount; i++)
        {
            fruitGroup.GetChild(i).GetComponent<Image>().CrossFadeAlpha(0, 0.8f, false);
        }
    }

    /// <summary>
    /// Each tick alternates the juice sprite by the parity of m_mixIndex. Starting from 1, the
    /// ticks give 2, 3 and so on up to 8, which is seven ticks ending at about 2.7 s. At 8 the
    /// repeat is cancelled, the final juice sprite is set and the cup is brought in.
    /// </summary>
    public void MixAction() 
    {
        m_mixIndex++;
        if (m_mixIndex % 2 == 1)
        {
            juice.sprite = Resources.Load<Sprite>("lv3_juice1");
        }
        else
        {
            juice.sprite = Resources.Load<Sprite>("lv3_juice2");
        }

        if (m_mixIndex == 8) 
        {
            machine.Find("machineCover").GetComponent<Image>().CrossFadeAlpha(0,0.5f,true);

            juice.sprite = Resources.Load<Sprite>("lv3_juice");

            machine.Find("machineCover").gameObject.SetActive(false);

            CancelInvoke("MixAction");

            StartCoroutine(ShowCup());

            // m_mixIndex is set to 0 here, not 1. This only matters if blending is started again
            // without Init running.
            m_mixIndex = 0;
        }
    }

    /// <summary>
    /// Brings the cup in, moves the blender aside and makes the blender draggable for pouring, with
    /// a looping hint.
    /// </summary>
    public IEnumerator ShowCup() 
    {
        yield return new WaitForEndOfFrame();

        cup.DOLocalMoveX(126, 0.4f);
        machine.DOLocalMoveX(-129, 0.4f);
        machine.GetComponent<UGUIDrag>().enabled = true;

        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);

        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(-90, -45);
            handTip.DOAnchorPos(new Vector2(174, 7), 1.6f).SetLoops(-1);
        }
    }

    /// <summary>
    /// The blender has been dropped on the cup. It moves and tilts over 0.6 s. Then the pour plays:
    /// particles, the cup animation and the juice image fading over 1.5 s. After 2.5 s the blender
    /// slides off, the collider's transform moves to x = 13, and ShowStraw starts.
    /// </summary>
    public void OnHoverCup(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);

        AudioManager.Instance.PlaySoundEffect("effect/milk");
        m_curAudio = "effect/milk";

        Transform trans = tool.transform;
        Transform dest = tool.currentCollider.transform;

        trans.DOLocalMove(new Vector3(-68, 194, 0), 0.6f);
        trans.DOLocalRotate(new Vector3(0, 0, -70), 0.6f);

        Sequence s = DOTween.Sequence();
        s.AppendCallback(()=> {
            particle1.gameObject.SetActive(true);
            particle1.Play();

            cup.GetComponent<Animator>().enabled = true;
            cup.GetComponent<Animator>().Play("cupAnim");

            juice.CrossFadeAlpha(0, 1.5f, false);
        });

        s.Append(trans.DOLocalMoveX(-800, 0.4f).SetDelay(2.5f));
        // OnComplete is attached to the whole sequence, so the straw appears only after the
        // blender has left and the collider object has moved.
        s.Append(dest.DOLocalMoveX(13, 0.4f))
            .OnComplete(() =>
        {
            StartCoroutine(ShowStraw());
        });
        // The 0.6 s delay on the sequence lines the pour callback up with the end of the tilt
        // tween.
        s.Play().SetDelay(0.6f);

        // The blender is detached at once, so it is no longer under its original parent while it
        // slides off.
        machine.SetParent(container);
    }

    public IEnumerator ShowStraw() 
    {
        yield return new WaitForEndOfFrame();

        straw.DOLocalMoveX(225, 0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0);

        yield return new WaitForSeconds(0.8f);

        if (handTip)
        {
            handTip.DOKill();
            handTip.gameObject.SetActive(true);
            handTip.anchoredPosition = new Vector2(263, -54);
            handTip.DOAnchorPos(new Vector2(65, 18), 1.6f).SetLoops(-1);
        }
    }

    /// <summary>
    /// The straw has been dropped on the cup. It is parented to the collider so it moves with it.
    /// The block layer is shown and Complete runs the ending.
    /// </summary>
    public void OnHoverStraw(CollisionTriggerTool tool) 
    {
        tool.SetDragEnable(false);

        Transform trans = tool.transform;

        trans.DOLocalMove(new Vector3(115, 212, 0), 0.6f);
        trans.SetParent(tool.currentCollider.transform);

        BlockLayer.Show("BlockLayer2");
        StartCoroutine(Complete());

        Destroy(tool.currentCollider);
    }

    /// <summary>
    /// The ending: the cup grows and drops by 100, is reparented to the object tagged "Canvas" and
    /// renamed, then the full-screen particle effect and sound play. About 2.5 s in, the block
    /// layer is removed and the popup closes.
    /// </summary>
    private IEnumerator Complete()
    {
        yield return new WaitForSeconds(1.5f);

        cup.DOScale(1.2f, 1);
        cup.DOLocalMoveY(cup.localPosition.y - 100, 1);

        yield return new WaitForSeconds(0.5f);

        // Moving the cup under the Canvas-tagged object takes it out of this popup's hierarchy
        // before Close. YellowComplete then receives that cup.
        cup.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        cup.name = "yelloJuice";

        FoodmakePageManager.Instance.quanpingsmallParticle.transform.position = Vector3.up;
        FoodmakePageManager.Instance.quanpingsmallParticle.Play();

        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash", 1, 0);

        yield return new WaitForSeconds(1);

        BlockLayer.Remove(0f);

        // close
        onCloseEvent.AddListener(() =>
        {
            // The listener is added just before Close, so the completion callback is tied to this
            // successful finish.
            FoodmakePageManager.Instance.viewController.YellowComplete(cup);
        });
        Close();
    }

    /// <summary>
    /// Closes early. It stops the last sound recorded in m_curAudio, if any, then closes the popup.
    /// Sounds that were never recorded there are not stopped.
    /// </summary>
    public void PopupClose() 
    {
        if (!string.IsNullOrEmpty(m_curAudio))
        {
            AudioManager.Instance.StopSoundEffect(m_curAudio);
        }

        Close();
    }

}
