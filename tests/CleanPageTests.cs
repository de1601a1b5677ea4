/*
 * Tests that drive the CleanPage scene with script lines (wait, click, drag) and with raw pointer
 * events, then check the page's step flags, sprite alphas, collider switches, the room's x
 * position and the log text. Start fills a fresh log, sets map level 4 and plays a script to its
 * end. Player.Run and the Engine calls then carry on in that same running scene, so each test's
 * order of calls is its timeline.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CleanPageTests
{
    /// <summary>
    /// The first four stains only; the fifth is kept apart so one test can clean it alone and watch
    /// step one finish after it.
    /// </summary>
    const string Stains = "wait 13\ndrag tool1 stain1 3.2\nwait 0.8\ndrag tool1 stain2 3.2\nwait 0.8\ndrag tool1 stain3 3.2\nwait 0.8\n" +
        "drag tool1 stain4 3.2\nwait 0.8\n";

    /// <summary>
    /// Every step up to the sheets: the fifth stain, rubbish, close, the flower to the vase and
    /// both cloths to the chest. It stops before any tap on a sheet.
    /// </summary>
    const string ToSheets = Stains + "drag tool1 stain5 3.2\nwait 0.8\nclick rubbish\nwait 2\nclick btnClose\nwait 2\n" +
        "drag flower vase 0.3\nwait 1.2\ndrag cloth1 chest 0.3\nwait 0.8\ndrag cloth2 chest 0.3\nwait 0.8\n";

    /// The page from its scene's start, with the map open up to level 4.
    static StringWriter Start(string script)
    {
        // Prepare comes first. ShopTests notes that a fresh start is at map level 1, so the level
        // set next is not undone.
        var log = StoryPageTests.Prepare();
        UnlockManager.instance.SetMapLevel(4);
        // Play returns only after the whole script has run; later Player.Run lines go on in the
        // same scene.
        Player.Play("CleanPage", new StringReader(script));
        return log;
    }

    static CleanPageManager Page => Object.FindObjectOfType<CleanPageManager>();

    static SpriteRenderer Sprite(string name) => Player.Find(name)?.GetComponent<SpriteRenderer>();

    [Fact]
    public void LevelPlaysToMapLevelFiveAndEachSheetGoesAfterTwoTaps()
    {
        // One tap leaves drape1 at half alpha (0.5). The second tap and a 0.1 s wait remove it,
        // but STEP_5 stays false while three sheets remain.
        var log = Start(ToSheets + "click drape1");
        Assert.True(Page.STEP_4);
        Assert.Equal(0.5f, Sprite("drape1").color.a, 3);
        Player.Run("click drape1");
        Player.Run("wait 0.1");
        Assert.Null(Player.Find("drape1"));
        Assert.False(Page.STEP_5);

        // Two taps for each of the other three sheets, then 20 s for the ending to reach the map.
        foreach (var line in "click drape2\nclick drape2\nclick drape3\nclick drape3\nclick drape4\nclick drape4\nwait 20".Split('\n'))
            Player.Run(line);
        var output = log.ToString();
        Assert.Contains("sound: pay back", output);
        Assert.EndsWith("scene: MapPage", output.Trim());
        Assert.Equal(5, UnlockManager.instance.GetUnlockMapLevel());
        Assert.DoesNotContain("exception:", output);
    }

    [Fact]
    public void StepsComeInOrderAndStepOneWaitsForTheToolBackAfterTheFifthStain()
    {
        // Before any stain is cleaned, the drape, the rubbish and the flower refuse the pointer:
        // drape1 keeps alpha 1 and the flower stays at x 2.42.
        var log = Start("wait 13\nclick drape1\nclick rubbish\ndrag flower vase");
        Assert.Contains("drape1: takes no pointer now", log.ToString());
        Assert.Contains("rubbish: takes no pointer now", log.ToString());
        Assert.Equal(1f, Sprite("drape1").color.a);
        Assert.Equal(2.42f, Player.Find("flower").transform.position.x, 2);

        // Skip(1) drops the "wait 13" that Start has already played.
        foreach (var line in Stains.Split('\n').Skip(1))
            Player.Run(line);
        Assert.Null(Player.Find("stain4"));
        Assert.False(Page.STEP_1);

        // The fifth stain vanishes at once, but STEP_1 and the rubbish collider turn on only after
        // 0.4 s more. The drape colliders still stay off.
        Player.Run("drag tool1 stain5 3.2");
        Assert.Null(Player.Find("stain5"));
        Assert.False(Page.STEP_1);
        Assert.False(Sprite("rubbish").GetComponent<Collider2D>().enabled);
        Player.Run("wait 0.4");
        Assert.True(Page.STEP_1);
        Assert.True(Sprite("rubbish").GetComponent<Collider2D>().enabled);
        Assert.False(Sprite("drape1").GetComponent<Collider2D>().enabled);
        Assert.DoesNotContain("exception:", log.ToString());
    }

    /// A press on the room's background at screen x from, moved to x to, held, released.
    static void Slide(float from, float to)
    {
        // Every press and move uses screen y 568. Only x changes.
        Engine.PointerDown(Player.Find("bg"), new Vector2(from, 568), false);
        Engine.Step();
        // Eight equal moves, one frame each. From 20 to 748 that is steps of 91: 111, 202, and so
        // on up to 748.
        for (int i = 1; i <= 8; i++)
        {
            Engine.PointerMove(new Vector2(from + (to - from) * i / 8, 568));
            Engine.Step();
        }
        // One second of frames still held, so the room's motion has time to play out before the
        // release.
        Engine.Run(1);
        Engine.PointerUp();
        Engine.Step();
    }

    [Fact]
    public void RoomSlidesWithinItsLimitsAndNotFromUIOrAnotherCollider()
    {
        var log = Start("wait 13");
        var room = Player.Find("room").transform;
        // -3.49 is where the room starts and also its left limit, as the two slides back below
        // show.
        Assert.Equal(-3.49f, room.position.x, 3);

        // One full slide right lands between 2 and 3.5. A second one stops at the right limit,
        // 3.8.
        Slide(20, 748);
        Assert.InRange(room.position.x, 2f, 3.5f);
        Slide(20, 748);
        Assert.Equal(3.8f, room.position.x, 3);
        Slide(748, 20);
        Slide(748, 20);
        Assert.Equal(-3.49f, room.position.x, 3);

        // Drags that start on tool1 or stain2 leave the room where it is. Only a drag that starts
        // on bg moves it.
        Player.Run("drag tool1 btnProgress 1");
        Player.Run("wait 0.5");
        Player.Run("drag stain2 btnProgress 1");
        Assert.Equal(-3.49f, room.position.x, 3);
        Player.Run("drag bg btnProgress 1");
        Assert.True(room.position.x > 0);
        Assert.DoesNotContain("exception:", log.ToString());
    }
}
