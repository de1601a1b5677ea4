// The example's shop popup (IapPopUp): a buy button (btnBuy) and a close button (btnCloseShop). The purchase
// goes to the billing stand-in, which answers unpaid.
using UnityEngine;

public static partial class Prefabs
{
    static GameObject IapPopUp()
    {
        var p = Kit.Popup<IapPopUp>("IapPopUp");
        Kit.Button(p.container, "btnBuy", p.OnClickBuy, 0, -200);
        Kit.Button(p.container, "btnCloseShop", p.Close, 250, 300);
        return p.gameObject;
    }
}
