using UnityEngine;

/// <summary>
/// The shop. Buying the full levels unlocks every level and tool: the purchase is kept in
/// PlayerPrefs and announced by the unlock events.
/// </summary>
public class IapPopUp : BasePopUp
{
    public enum IapShopType
    {
        Full_Level,
        Full_Content
    }

    public static IapPopUp Instance;

    const string PRODUCT_FULL_LEVEL = "full_level";

    void Awake()
    {
        Instance = this;
    }

    public static bool IsBought(IapShopType type)
    {
        // The one product on sale, the full levels, covers every shop type.
        return PlayerPrefs.GetInt("iap_" + PRODUCT_FULL_LEVEL, 0) == 1;
    }

    public void OnClickBuy()
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        Billing.AppStore.Purchase(PRODUCT_FULL_LEVEL, paid =>
        {
            if (!paid)
            {
                Debug.Log("purchase: not paid");
                return;
            }
            PlayerPrefs.SetInt("iap_" + PRODUCT_FULL_LEVEL, 1);
            PlayerPrefs.Save();
            Messenger.Broadcast("event_unlock_level");
            Messenger.Broadcast("event_unlock_content");
            if (this)
                Close();
        });
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Instance == this)
            Instance = null;
    }
}
