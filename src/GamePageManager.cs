using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class of the level pages: the five step flags, the shared particles, the praise sounds,
/// the scene lock and the unlock events.
/// </summary>
public class GamePageManager : BasePageManager
{
    public static GamePageManager gamePageInstance;

    [Header("关卡步骤")]
    public bool STEP_1;
    public bool STEP_2;
    public bool STEP_3;
    public bool STEP_4;
    public bool STEP_5;

    [Header("粒子")]
    public ParticleSystem quanpingParticle;
    public ParticleSystem quanpingsmallParticle;
    public ParticleSystem togetherParticle;
    public ParticleSystem levelfinishParticle;

    List<string> m_sounds = new List<string>();
    string m_lastSound;
    Action m_lockListener;

    protected override IEnumerator Start()
    {
        gamePageInstance = this;
        Messenger.AddListener("event_unlock_content", OnUnlockContents);
        Messenger.AddListener("event_unlock_level", OnUnlockLevels);
        return base.Start();
    }

    //解锁成功的回调(道具等)
    protected virtual void OnUnlockContents()
    {
    }

    //解锁成功的回调(关卡)
    protected virtual void OnUnlockLevels()
    {
    }

    /// <summary>
    /// The praise sounds PlayRandomSound picks from.
    /// </summary>
    public void SetSounds(params string[] paths)
    {
        m_sounds = new List<string>(paths);
    }

    /// <summary>
    /// Plays one of the set sounds at random, never the one played last while others remain.
    /// </summary>
    public void PlayRandomSound()
    {
        var choices = m_sounds.FindAll(s => s != m_lastSound);
        if (choices.Count == 0)
            choices = m_sounds;
        if (choices.Count == 0)
            return;
        m_lastSound = choices[UnityEngine.Random.Range(0, choices.Count)];
        AudioManager.Instance.PlaySoundEffect(m_lastSound);
    }

    public void ResetSoundRandCount()
    {
        m_lastSound = null;
    }

    /// <summary>
    /// Runs onUnlocked when the level (the number in its name, "Level2" -> 2) is open: the map has
    /// reached it or the full levels were bought. Otherwise the shop opens and onUnlocked waits for
    /// the level unlock event, once.
    /// </summary>
    public void ShowSceneLock(string level, Action onUnlocked)
    {
        string digits = "";
        foreach (char c in level)
        {
            if (char.IsDigit(c))
                digits += c;
        }
        int number = digits.Length > 0 ? int.Parse(digits) : 0;

        if (UnlockManager.instance.GetUnlockMapLevel() >= number || IapPopUp.IsBought(IapPopUp.IapShopType.Full_Level))
        {
            if (onUnlocked != null)
                onUnlocked();
            return;
        }

        BasePopUp.Show<IapPopUp>("IapPopUp");
        RemoveLockListener();
        m_lockListener = () =>
        {
            RemoveLockListener();
            if (onUnlocked != null)
                onUnlocked();
        };
        Messenger.AddListener("event_unlock_level", m_lockListener);
    }

    void RemoveLockListener()
    {
        if (m_lockListener != null)
            Messenger.RemoveListener("event_unlock_level", m_lockListener);
        m_lockListener = null;
    }

    /// <summary>
    /// The end of a level: the map opens up to mapLevel (a higher saved level is left as it is),
    /// the finished level is counted, the finish effect plays for 2 s and the map loads.
    /// </summary>
    protected IEnumerator FinishLevel(int mapLevel)
    {
        if (UnlockManager.instance.GetUnlockMapLevel() < mapLevel)
        {
            BasePageManager.sharedData["UnlockedMap"] = mapLevel;
            UnlockManager.instance.SetMapLevel(mapLevel);
        }
        UnlockManager.instance.SaveLvCompleteCount();

        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();

        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        Loading.Create("MapPage");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Messenger.RemoveListener("event_unlock_content", OnUnlockContents);
        Messenger.RemoveListener("event_unlock_level", OnUnlockLevels);
        RemoveLockListener();
        if (gamePageInstance == this)
            gamePageInstance = null;
    }
}
