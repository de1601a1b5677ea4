/*
 * Tests of the shop, played with a billing answer set just for the test. They check that an unpaid
 * answer leaves a level and its tools locked, and that a paid answer starts the level, unlocks its
 * tool and content icons, and lets a locked lipstick colour be chosen and painted. Play and the
 * third test both put the answer back to unpaid in a finally block, so a thrown error cannot leave
 * later tests with a paid answer.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// A page played from a fresh working folder (map level 1) with the billing answer the test sets.
    static string Play(string scene, string script, bool paid)
    {
        var log = StoryPageTests.Prepare();
        // The answer is set before the scene plays, because the script's btnBuy click asks for it
        // during Play.
        Billing.AppStore.SetAnswerForTest(paid);
        try
        {
            Player.Play(scene, new StringReader(script));
        }
        finally
        {
            Billing.AppStore.SetAnswerForTest(false);
        }
        return log.ToString();
    }

    static bool Locked(string name)
    {
        // The lock overlay's own active flag: true means the item still shows as locked.
        return Player.Find(name, false).activeSelf;
    }

    [Fact]
    public void LockedLevelOpensTheShopAndStaysLockedOnTheUnpaidAnswer()
    {
        // SpaPage with no map level set (level 1), so the level is locked. The unpaid answer
        // closes the shop with no storyboard, no purchase and no change of level.
        var output = Play("SpaPage", "wait 2\nclick btnBuy\nwait 3\nclick btnCloseShop\nwait 8", false);
        Assert.Contains("billing: full_level not paid", output);
        Assert.DoesNotContain("sound: storyboard2", output);
        Assert.False(IapPopUp.IsBought(IapPopUp.IapShopType.Full_Level));
        Assert.True(Locked("Tool6Lock"));
        Assert.Null(Object.FindObjectOfType<IapPopUp>());
        Assert.Equal(1, UnlockManager.instance.GetUnlockMapLevel());
    }

    [Fact]
    public void PaidAnswerStartsTheLevelAndUnlocksItsToolsAndContentIcons()
    {
        // The paid answer lets the storyboard play and hides the tool lock.
        var output = Play("SpaPage", "wait 2\nclick btnBuy\nwait 8", true);
        Assert.Contains("sound: storyboard2", output);
        Assert.False(Locked("Tool6Lock"));

        // Played on DressupPage, the same paid answer preloads the game view and unlocks every
        // blusher and cloth icon; the true argument also reaches inactive icons.
        output = Play("DressupPage", "wait 2\nclick btnBuy\nwait 5", true);
        Assert.Contains("billing: full_level paid", output);
        Assert.True(DressupPageManager.Instance.gameViewController.isPreloaded);
        var ui = DressupPageManager.Instance.uiController;
        Assert.All(ui.blusherIcons.GetComponentsInChildren<ToolIconButton>(true).Concat(ui.clothIcons.GetComponentsInChildren<ToolIconButton>(true)),
            icon => Assert.False(icon.isLocked));
    }

    [Fact]
    public void LockedColourOpensTheShopAndPaintingIsIgnoredWhileItIsOpen()
    {
        // Set up by hand instead of Play, because the paid answer must be given partway through
        // the scene.
        StoryPageTests.Prepare();
        UnlockManager.instance.SetMapLevel(5);
        Player.Play("DressupPage", new StringReader("wait 3\ndrag mouthTool mouthZone 2\nwait 2.5\nclick btnLipstick\nwait 1.2"));
        var lips = Object.FindObjectOfType<MakeupLisptickPopupController>();
        var texture = lips.lisptickPaint.sourceTexture;
        Assert.True(Locked("color_2Lock"));
        // The locked colour opens the shop and keeps the old texture. A stroke made while the shop
        // is open paints nothing.
        Player.Run("click color_2");
        Player.Run("wait 2");
        Assert.NotNull(IapPopUp.Instance);
        Assert.Same(texture, lips.lisptickPaint.sourceTexture);
        Player.Run("drag templisptickPaint templisptickPaint 0.3");
        Assert.Equal(0f, lips.lisptickPaint.coverage);

        // Paid only for the btnBuy click, then put back even if the click throws.
        Billing.AppStore.SetAnswerForTest(true);
        try
        {
            Player.Run("click btnBuy");
        }
        finally
        {
            Billing.AppStore.SetAnswerForTest(false);
        }
        Player.Run("wait 3");
        // Once bought, the lock is gone, the colour swaps the paint texture, and a stroke now
        // covers some of the lips.
        Assert.False(Locked("color_2Lock"));
        Player.Run("click color_2");
        Player.Run("wait 0.5");
        Assert.NotSame(texture, lips.lisptickPaint.sourceTexture);
        Player.Run("drag templisptickPaint templisptickPaint 0.3");
        Assert.True(lips.lisptickPaint.coverage > 0);
    }
}
