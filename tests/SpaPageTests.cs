/*
 * Tests that drive the SpaPage scene from its tool bar at map level 2. They set step flags
 * directly or play the tools, then check CheckLevelComplete, the phone call popup, the
 * foam-then-rinse order and the story that ends the level. Start adds a 12 s wait so scripts begin
 * once the tools can be used. SetSteps and Count share the page through SpaPageManager.Instance
 * and read the log that Prepare returns.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SpaPageTests
{
    // Foam and rinse, comb, four drops then the clothes, the dirty edges (the scribble clean is locked unpaid).
    const string Steps = "drag Tool1 faceDiry 0.5\nwait 1\ndrag Tool2 faceDiry 0.5\nwait 1\ndrag Tool3 hair 3.2\nwait 1\n" +
        "drag Tool4 water1 3.2\nwait 0.5\ndrag Tool4 water2 3.2\nwait 0.5\ndrag Tool4 water3 3.2\nwait 0.5\n" +
        "drag Tool4 water4 3.2\nwait 1\ndrag Tool5 serena 0.5\nwait 1\ndrag edgeTool dirtyEdge1 6.6\nwait 1\n" +
        "drag edgeTool dirtyEdge2 6.6\nwait 1\n";
    /// <summary>
    /// Drags the phone to its zone and answers the call.
    /// </summary>
    const string Call = "drag tool7 phoneZone 0.3\nwait 3\nclick btnGet\nwait 1\n";
    /// <summary>
    /// Six next clicks, one second apart, for the call's dialogue.
    /// </summary>
    static readonly string SixLines = string.Concat(Enumerable.Repeat("click btnNext\nwait 1\n", 6));

    /// The spa page from its start (map level 2, as if level 1 was played) to the bar of tools, then script.
    static StringWriter Start(string script = "")
    {
        var log = StoryPageTests.Prepare();
        UnlockManager.instance.SetMapLevel(2);
        Player.Play("SpaPage", new StringReader("wait 12\n" + script));
        return log;
    }

    static void Run(string script)
    {
        foreach (var line in script.Split('\n'))
            Player.Run(line);
    }

    static SpaPageManager Page => SpaPageManager.Instance;

    /// <summary>
    /// The first four steps are always set; the fifth only for 5. So SetSteps(4) gives four true
    /// and STEP_5 false.
    /// </summary>
    static void SetSteps(int count)
    {
        Page.STEP_1 = Page.STEP_2 = Page.STEP_3 = Page.STEP_4 = true;
        Page.STEP_5 = count == 5;
    }

    /// <summary>
    /// The line is used as a regex as it is given, anchored to whole lines. It must hold no regex
    /// special characters.
    /// </summary>
    static int Count(StringWriter log, string line) => Regex.Matches(log.ToString(), "^" + line + "$", RegexOptions.Multiline).Count;

    [Fact]
    public void SpaLevelPlaysEveryStepThePhoneCallAndTheDialogueToTheMap()
    {
        // "show SpaPageManager" prints the flags after the tools, with STEP_5 still false. After
        // the call, the phone image stops taking rays, and four more next clicks end the level at
        // map level 3.
        var log = Start(Steps + "show SpaPageManager\n" + Call + SixLines + "wait 2\nshow tool7\n" +
            string.Concat(Enumerable.Repeat("click btnNext\nwait 1\n", 4)) + "wait 3");
        var output = log.ToString();
        Assert.Contains("STEP_1=True STEP_2=True STEP_3=True STEP_4=True STEP_5=False", output);
        Assert.Contains("sound: storyboard2", output);
        Assert.Contains("sound: Elaine2-3", output);
        Assert.Contains("tool7 Image: active=True enabled=True sprite=none alpha=1 raycastTarget=False", output);
        Assert.Contains("sound: my life not peace", output);
        Assert.DoesNotContain("exception:", output);
        Assert.EndsWith("scene: MapPage", output.Trim());
        Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());
    }

    [Fact]
    public void FourStepsWakeThePhoneAndTheFifthStartsTheStory()
    {
        var log = Start();
        // The popup count before the phone is used, so that new openings can be told apart.
        int opened = Count(log, "sound: pop_up_open");
        // With no steps done, the phone opens nothing.
        Run("drag tool7 phoneZone 0.3\nwait 2");
        Assert.Equal(opened, Count(log, "sound: pop_up_open"));
        Page.STEP_1 = Page.STEP_2 = Page.STEP_3 = true;
        Assert.False(Page.CheckLevelComplete());

        // Four steps complete the check, enable the phone and keep the story hidden; the phone now
        // opens one popup.
        SetSteps(4);
        Assert.True(Page.CheckLevelComplete());
        Assert.True(Page.viewController.tool7.enabled);
        Assert.False(Page.storyController.gameObject.activeSelf);
        Run("drag tool7 phoneZone 0.3\nwait 2");
        Assert.Equal(opened + 1, Count(log, "sound: pop_up_open"));

        // Five steps show the story after 1 s, with its first line of voice.
        SetSteps(5);
        Assert.True(Page.CheckLevelComplete());
        Run("wait 1");
        Assert.True(Page.storyController.gameObject.activeSelf);
        Assert.Contains("sound: regina will go to you", log.ToString());
    }

    [Fact]
    public void RinseCountsOnlyAfterTheFoam()
    {
        Start();
        // Rinsing before any foam does not set STEP_1.
        Page.viewController.CheckTool2Complete();
        Assert.False(Page.STEP_1);

        Run("drag Tool1 faceDiry 0.5\nwait 1");
        Assert.False(Page.STEP_1);
        // Foam then rinse sets STEP_1 and clears the foam canvas to coverage 0.
        Run("drag Tool2 faceDiry 0.5\nwait 1");
        Assert.True(Page.STEP_1);
        Assert.Equal(0f, Page.viewController.foamTool.painterCanvas.coverage);
    }

    [Fact]
    public void PhoneClosedBeforeItsTalkEndsStaysUsable()
    {
        var log = Start();
        SetSteps(4);
        Page.CheckLevelComplete();
        // With the call's talk still open, the phone refuses the pointer.
        Run(Call + "click btnNext\nwait 0.5\ndrag tool7 phoneZone 0.3");
        Assert.Contains("tool7: takes no pointer now", log.ToString());

        // Closing early gives the phone back its raycastTarget without setting STEP_5. A full call
        // with all six lines then sets it.
        Run("click btnClose\nwait 3");
        Assert.True(Page.viewController.tool7.GetComponent<Image>().raycastTarget);
        Assert.False(Page.STEP_5);
        Run(Call + SixLines + "wait 2");
        Assert.True(Page.STEP_5);
    }

    [Fact]
    public void StorySkipEndsTheLevelOnce()
    {
        var log = Start();
        SetSteps(5);
        Page.CheckLevelComplete();
        // Skip is clicked twice, and next after it. The ending still runs only once: one MagicWand
        // sound, a complete count of 1, and map level 3.
        Run("wait 1\nclick btnNext\nwait 0.5\nclick btnSkip\nwait 0.3\nclick btnSkip\nclick btnNext\nwait 4");
        Assert.Equal(1, Count(log, "sound: MagicWand"));
        Assert.Equal(1, PlayerPrefs.GetInt("LvCompleteCount", 0));
        Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());
        Assert.EndsWith("scene: MapPage", log.ToString().Trim());
    }
}
