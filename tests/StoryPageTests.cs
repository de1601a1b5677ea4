/*
 * Tests run the StoryPage scene from short scripts of waits and clicks, then check the engine log,
 * game time and scene objects: narration sounds, the closing load of MapPage, skip button timing,
 * a missing background image, stacked BlockLayer overlays and view preloading. Each test calls
 * Prepare first to reset the shared engine state, so the assembly attribute runs the tests one at
 * a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoryPageTests
{
    /// A fresh engine world with the example's registries, its own player progress and a captured log.
    internal static StringWriter Prepare(string assets = null)
    {
        // Player setup comes first, then the log writer is swapped so that only this test's output
        // is captured.
        Player.Setup(assets);
        var log = new StringWriter();
        Engine.log = log;
        Engine.prefsPath = Path.Combine(Path.GetTempPath(), "story-game-tests.prefs");
        // Clears stored progress so no test sees what an earlier one saved.
        PlayerPrefs.DeleteAll();
        return log;
    }

    /// <summary>
    /// Script lines such as "wait 1.2" and "click btnSkip" are read from the string, and the whole
    /// captured log comes back as one string.
    /// </summary>
    internal static string Play(string scene, string script, string assets = null)
    {
        var log = Prepare(assets);
        Player.Play(scene, new StringReader(script));
        return log.ToString();
    }

    static string[] Sounds(string output)
    {
        // Keeps only trimmed "sound: " lines, in log order, so narration order can be compared as
        // an array.
        return output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("sound: ")).ToArray();
    }

    static readonly string[] Narrations = { "sound: story1", "sound: story2", "sound: story3", "sound: story4" };

    [Fact]
    public void StoryNarratesFourPagesThenLoadsTheMap()
    {
        var output = Play("StoryPage", "wait 25");
        Assert.Equal(Narrations, Sounds(output));
        Assert.EndsWith("scene: MapPage", output.Trim());
        // The script waits 25 seconds, yet the test accepts any game time from 20 to 25.
        Assert.InRange(Time.time, 20f, 25f);
        Assert.DoesNotContain("exception:", output);
    }

    [Fact]
    public void SkipAdvancesPageByPageToTheMap()
    {
        // Four rounds of waiting 1.2 seconds and clicking, then 1 more second, make 5.8 seconds of
        // script, well under the 7-second limit checked below.
        var output = Play("StoryPage", string.Concat(Enumerable.Repeat("wait 1.2\nclick btnSkip\n", 4)) + "wait 1");
        Assert.Equal(Narrations, Sounds(output));
        Assert.EndsWith("scene: MapPage", output.Trim());
        Assert.True(Time.time < 7f);
    }

    [Fact]
    public void SkipTakesNoClickWhileItGrowsIn()
    {
        // The click at 0.3 seconds comes while the button is still growing in, so after 3 more
        // seconds only the first narration has played.
        var output = Play("StoryPage", "wait 0.3\nclick btnSkip\nwait 3");
        Assert.Contains("btnSkip: takes no pointer now", output);
        Assert.Equal(Narrations.Take(1), Sounds(output));
    }

    [Fact]
    public void MissingPageImageLeavesTheBackgroundEmptyAndTheStoryGoesOn()
    {
        var assets = Path.Combine(Path.GetTempPath(), "story-game-assets");
        // An old copy is deleted first because File.Copy throws if the target file already exists.
        if (Directory.Exists(assets))
            Directory.Delete(assets, true);
        foreach (var file in Directory.GetFiles(Player.FindAssets(), "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(assets, Path.GetRelativePath(Player.FindAssets(), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        File.Delete(Path.Combine(assets, "StreamingAssets/StoryPage/bg3.jpg"));

        // At 14.5 seconds the third page should be showing, so its missing bg3.jpg leaves the
        // sprite empty while the text texture still loads.
        var output = Play("StoryPage", "wait 14.5\nshow bg\nshow text\nwait 10", assets);
        Assert.Contains("bg SpriteRenderer: active=True enabled=True sprite=none", output);
        Assert.Contains("texture=StoryPage/c.png", output);
        Assert.EndsWith("scene: MapPage", output.Trim());
    }

    [Fact]
    public void BlockLayerRemovesTheNewestLayerFirst()
    {
        Prepare();
        BlockLayer.Show();
        // Each Show needs a Step before its BlockLayer object can be found.
        Engine.Step();
        var first = Object.FindObjectOfType<BlockLayer>();
        BlockLayer.Show();
        Engine.Step();
        var second = Object.FindObjectsOfType<BlockLayer>().Single(b => b != first);

        BlockLayer.Remove(0.5f);
        Engine.Step();
        // Unity objects compare false once destroyed, so this shows the newest layer survives one
        // step of its 0.5-second removal and is gone after the full 0.5 seconds.
        Assert.True(second);
        Engine.Run(0.5f);
        Assert.False(second);
        Assert.True(first);

        BlockLayer.Remove();
        Engine.Step();
        Assert.False(first);
    }

    [Fact]
    public void StandingBlockLayerSwallowsTheSkipPress()
    {
        var log = Prepare();
        Player.Play("StoryPage", new StringReader("wait 1.2"));
        BlockLayer.Show();
        // Play and Run feed the same running scene, so these lines go on from where "wait 1.2"
        // stopped.
        Player.Run("click btnSkip");
        Player.Run("wait 1");
        Assert.Contains("btnSkip: press swallowed by BlockLayer", log.ToString());
        Assert.DoesNotContain("sound: story2", log.ToString());

        BlockLayer.Remove();
        Player.Run("wait 0.1");
        Player.Run("click btnSkip");
        Player.Run("wait 1");
        Assert.Contains("sound: story2", log.ToString());
    }

    [Fact]
    public void PreloadCompletesWithNothingToLoadOrAMissingFile()
    {
        Prepare();
        var empty = new GameObject("empty").AddComponent<BaseView>();
        bool raised = false;
        empty.OnPreloaded += () => raised = true;
        // With nothing to load, the view reports preloaded and raises OnPreloaded before
        // StartPreLoad returns.
        empty.StartPreLoad();
        Assert.True(empty.isPreloaded && raised);

        var view = new GameObject("view").AddComponent<BaseView>();
        // The sprite entry points at a file that is not there, so only the Texture2D entry is
        // expected to load.
        view.preLoadTextures = new[] { Kit.Asset("StoryPage/none.png", BasePageManager.AssetType.Sprite), Kit.Asset("StoryPage/page1.png", BasePageManager.AssetType.Texture2D) };
        view.StartPreLoad();
        Engine.Run(0.2f);
        Assert.True(view.isPreloaded);
        Assert.Equal(new[] { "StoryPage/page1.png" }, view.loadedTexture2D.Keys);
        Assert.Empty(view.loadedSprite);
    }
}
