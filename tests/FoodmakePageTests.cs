/*
 * Tests that drive the FoodmakePage scene, from its start at map level 3, with script fragments
 * for freezing the ice, cutting fruit, blending and serving. They check the machine button, the
 * fruit drag switches, part positions, the cup's drop and a LineRenderer fed by raw pointer
 * events. Open plays a first script; Run then plays further lines, one by one, in the same scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FoodmakePageTests
{
    /// <summary>
    /// Fills the ice box from the kettle, puts it in the freezer and starts it; 9.5 s lets the
    /// freezing end.
    /// </summary>
    const string Freeze = "wait 3\ndrag kettle IceBox\nwait 5.5\ndrag IceBox freezer\nwait 1\nclick startBtn\nwait 9.5\n";
    /// <summary>
    /// A format string: {0} is the zone that the knife is dragged to.
    /// </summary>
    const string Cut = "drag knitf {0}\nwait 1.5\n";
    /// <summary>
    /// Static readonly rather than const because it is built by calling Cuts. It gives two apple
    /// cuts and four banana cuts, each fruit followed by its drag into the bowl.
    /// </summary>
    static readonly string Fruits = Cuts("appleCollider", 2) + "drag Apple bowl\nwait 2\n" + Cuts("Banana", 4) + "drag Banana bowl\nwait 2.5\n";
    const string Pour = "click machineBtn\nwait 3.5\ndrag machine cup\nwait 5\n";
    const string Serve = Pour + "drag straw cup\nwait 10\n";
    /// <summary>
    /// Ice first, then the fruit bowl, into the machine.
    /// </summary>
    const string Blend = "drag IceBox machine\nwait 3.5\ndrag bowl machine\nwait 2\n";

    static string Cuts(string zone, int n)
    {
        // Cuts("Banana", 2) gives "drag knitf Banana\nwait 1.5\ndrag knitf Banana\nwait 1.5\n".
        return string.Concat(Enumerable.Repeat(string.Format(Cut, zone), n));
    }

    /// The page from its start at map level 3, then the script's lines one by one.
    static StringWriter Open(string script = "")
    {
        var log = StoryPageTests.Prepare();
        UnlockManager.instance.SetMapLevel(3);
        Player.Play("FoodmakePage", new StringReader(script));
        return log;
    }

    static void Run(string script)
    {
        foreach (var line in script.Split('\n'))
            Player.Run(line);
    }

    static T Get<T>(string name) where T : Component
    {
        return Player.Find(name, false).GetComponent<T>();
    }

    [Fact]
    public void JuiceMadeFromThePageStartReachesMapLevelFour()
    {
        var output = Open(Freeze + Fruits + Blend + Serve).ToString();
        Assert.EndsWith("scene: MapPage", output.Trim());
        Assert.Equal(4, UnlockManager.instance.GetUnlockMapLevel());
        Assert.DoesNotContain("exception:", output);
    }

    [Fact]
    public void StrawInTheCupDropsTheCupOneHundredUnits()
    {
        // Stops before the straw so the cup's y can be read first.
        Open(Freeze + Fruits + Blend + Pour);
        var cup = Get<Transform>("cup");
        var y = cup.localPosition.y;
        Run("drag straw cup\nwait 3");
        Assert.Equal(y - 100, cup.localPosition.y, 1);
    }

    [Fact]
    public void MachineIgnoresTheIceBoxUntilTheFreezingEnds()
    {
        // The ice box is filled but not yet frozen.
        var log = Open("wait 3\ndrag kettle IceBox\nwait 5.5");
        var iceBox = Get<Transform>("IceBox");
        var at = iceBox.position;
        // The machine refuses it: the box stays in place, keeps both trigger tools, and no ice
        // drops. Freezing still works after this.
        Run("drag IceBox machine\nwait 1");
        Assert.True(at == iceBox.position);
        Assert.Equal(2, iceBox.gameObject.GetComponents<CollisionTriggerTool>().Length);
        Assert.DoesNotContain("ices drop", log.ToString());

        Run("drag IceBox freezer\nwait 1\nclick startBtn\nwait 1");
        Assert.Contains("sound: Freezer running", log.ToString());
    }

    [Fact]
    public void BlenderButtonWakesOnlyAfterBothTheIceAndTheFruitAreIn()
    {
        // With only the fruit in, the blender button's touch scale is off and a click plays no
        // blender sound.
        var log = Open(Freeze + Fruits + "drag bowl machine\nwait 2");
        var button = Get<UITouchScale>("machineBtn");
        Assert.False(button.enabled);
        Run("click machineBtn\nwait 1");
        Assert.DoesNotContain("sound: blender", log.ToString());

        Run("drag IceBox machine\nwait 3.5");
        Assert.True(button.enabled);
        Run("click machineBtn\nwait 1");
        Assert.Contains("sound: blender", log.ToString());
    }

    [Fact]
    public void AppleTakesTwoCutsAndBananaFour()
    {
        // After one apple cut the apple cannot be dragged yet. The second cut enables it, with
        // part2 moved to x -15.
        Open(Freeze + Cuts("appleCollider", 1));
        var apple = Get<UGUIDrag>("Apple");
        Assert.False(apple.enabled);
        Run(Cuts("appleCollider", 1));
        Assert.True(apple.enabled);
        Assert.Equal(-15, apple.transform.Find("Parts/part2").localPosition.x);

        // Three banana cuts are not enough; the fourth enables the drag and puts part4 at x 95.2.
        Run("drag Apple bowl\nwait 2\n" + Cuts("Banana", 3));
        var banana = Get<UGUIDrag>("Banana");
        Assert.False(banana.enabled);
        Run(Cuts("Banana", 1));
        Assert.True(banana.enabled);
        Assert.Equal(95.2f, banana.transform.Find("Parts/part4").localPosition.x, 3);
    }

    [Fact]
    public void LineHoldsThePressAndReleasePoints()
    {
        Open("wait 0.5");
        var line = Object.FindObjectOfType<LineRenderer>();
        // A press on no object at (100, 200), moved to (600, 900). While held, point 0 is still
        // zero.
        Engine.PointerDown(null, new Vector2(100, 200), false);
        Engine.Step();
        Engine.PointerMove(new Vector2(600, 900));
        Engine.Step();
        Assert.Equal(Vector3.zero, line.GetPosition(0));

        // Only the release writes both points, each the world point of its screen position at
        // depth 1.
        Engine.PointerUp();
        Engine.Step();
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 200, 1)), line.GetPosition(0));
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(600, 900, 1)), line.GetPosition(1));
    }
}
