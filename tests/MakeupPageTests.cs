/*
 * Tests that drive the MakeupPage scene from its opening storyboard. They check the storyboard and
 * checklist popups, the ring puzzle, the water popup, the step flags and the talk that ends the
 * level. Open adds a 10.5 s wait so scripts start after the storyboard; one test skips it in order
 * to watch the storyboard load. The page is reached through MakeupPageManager.Instance.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MakeupPageTests
{
    /// <summary>
    /// 10.5 s covers the storyboard that opens the page.
    /// </summary>
    const string Start = "wait 10.5\n";
    /// <summary>
    /// Opens the ring puzzle and fits four of its five parts; the fifth is left out so one test can
    /// add it alone.
    /// </summary>
    const string Ring = "drag bagTool bag 0.3\nwait 5\ndrag part1 slot1\nwait 2.5\ndrag part2 slot2\nwait 2.5\n"
        + "drag part3 slot3\nwait 2.5\ndrag part4 slot4\nwait 2.5\n";

    static StringWriter Open(string script)
    {
        var log = StoryPageTests.Prepare();
        Player.Play("MakeupPage", new StringReader(Start + script));
        return log;
    }

    static MakeupPageManager Page => MakeupPageManager.Instance;

    [Fact]
    public void LevelPlaysFromItsStoryboardToTheMap()
    {
        // No map level is set, so the level starts from Prepare's fresh state and ends by
        // unlocking map level 2.
        var script = "drag toothbrush teeth 0.3\nwait 5\ndrag cup mouth 0.3\nwait 3\nclick glass\nwait 5\ndrag cup mouth 0.3\nwait 6\n"
            + Ring + "drag part5 slot5\nwait 7\ndrag comb hair 0.3\nwait 6\ndrag colorTool hairPaint 0.3\nwait 4\n"
            + "drag clothes body 0.3\nwait 7\nclick btnNext\nwait 2\nclick btnNext\nwait 2\nclick btnNext\nwait 4\n";
        var output = Open(script).ToString();
        Assert.DoesNotContain("exception:", output);
        Assert.Contains("sound: storyboard1", output);
        Assert.Contains("sound: Serena", output);
        Assert.EndsWith("scene: MapPage", output.Trim());
        Assert.Equal(2, UnlockManager.instance.GetUnlockMapLevel());
    }

    [Fact]
    public void PopupShowsItsContentAfterPreloadAndItsCloseRemovesItsBlockLayer()
    {
        StoryPageTests.Prepare();
        // Only 0.5 s in: the storyboard has no texture yet and its container is at scale 0.
        Player.Play("MakeupPage", new StringReader("wait 0.5"));
        var board = Object.FindObjectOfType<StoryBoardPopup>();
        Assert.Null(board.image.texture);
        Assert.Equal(0f, board.container.localScale.x);
        Player.Run("wait 1");
        Assert.Equal("Level1/1.png", board.image.texture.name);
        Player.Run("wait 9");
        // Nine seconds later the board is destroyed, so the Unity object compares to false.
        Assert.False(board);

        // The checklist opens from btnProgress. Closing it removes the popup and its BlockLayer.
        Player.Run("click btnProgress");
        Player.Run("wait 2.5");
        Player.Run("click btnClose");
        Player.Run("wait 2");
        Assert.Null(Object.FindObjectOfType<CheckListPopup>());
        Assert.Null(Object.FindObjectOfType<BlockLayer>());
    }

    [Fact]
    public void CheckLevelCompleteSpinsTheBadgeEachStepAndStartsTheTalkOnlyOnTheFifth()
    {
        Open("");
        // Four steps set directly: CheckLevelComplete says false, yet the badge spins (z angle not
        // 0 after 0.5 s) and the story stays hidden.
        Page.STEP_1 = Page.STEP_2 = Page.STEP_3 = Page.STEP_4 = true;
        Assert.False(Page.CheckLevelComplete());
        Player.Run("wait 0.5");
        Assert.NotEqual(0f, Page.uiController.btnProgress.localEulerAngles.z);
        Player.Run("wait 3");
        Assert.False(Page.storyController.gameObject.activeSelf);

        // The fifth step makes it true, and 3 s later the talk's next button is shown.
        Page.STEP_5 = true;
        Assert.True(Page.CheckLevelComplete());
        Player.Run("wait 3");
        Assert.True(Page.storyController.talkUIController.btnNext.activeSelf);
    }

    [Fact]
    public void RingPuzzleCompletesOnItsFifthPieceOnly()
    {
        Open(Ring + "wait 5");
        var ring = Object.FindObjectOfType<RingPopupController>();
        // Four of five parts give progress 0.8 (4 / 5), with step three still unset.
        Assert.Equal(0.8f, ring.proBar.progress, 3);
        Assert.False(Page.STEP_3);
        Player.Run("drag part5 slot5");
        Player.Run("wait 7");
        Assert.True(ring.isComplete);
        Assert.True(Page.STEP_3);
        Assert.Null(Object.FindObjectOfType<BlockLayer>());
    }

    [Fact]
    public void CupFirstDropOpensTheWaterPopupAndOnlyADropAfterTheDrinkCounts()
    {
        // The first cup drop opens the water popup. It is closed here before anything is drunk.
        Open("drag cup mouth 0.3\nwait 3");
        var water = Object.FindObjectOfType<WaterPopupController>();
        Assert.True(water);
        water.Close();
        Player.Run("wait 3");
        // A second drop without drinking reopens the popup and leaves STEP_2 unset.
        Player.Run("drag cup mouth 0.3");
        Player.Run("wait 6");
        Assert.False(Page.STEP_2);
        Assert.True(Object.FindObjectOfType<WaterPopupController>());

        // After clicking the glass, the next drop counts.
        Player.Run("click glass");
        Player.Run("wait 5");
        Player.Run("drag cup mouth 0.3");
        Player.Run("wait 6");
        Assert.True(Page.STEP_2);
    }

    [Fact]
    public void ToolDroppedAwayFromItsZoneGoesBackAndChangesNoStep()
    {
        var log = Open("drag toothbrush bag 0.3\nwait 1\nshow toothbrush");
        // Dropped on the bag, the toothbrush is back at (0.85, 3.00, 0.00). No step is set and no
        // popup opens.
        Assert.Contains("toothbrush RectTransform: active=True position=(0.85, 3.00, 0.00)", log.ToString());
        Assert.False(Page.STEP_1 || Page.STEP_2 || Page.STEP_3 || Page.STEP_4 || Page.STEP_5);
        Assert.Null(Object.FindObjectOfType<BasePopUp>());
    }
}
