using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StoryPageTests
{
    internal static StringWriter Start(string scene, string assets = null)
    {
        Player.Setup(assets);
        var log = new StringWriter();
        Engine.log = log;
        Engine.prefsPath = Path.Combine(Path.GetTempPath(), "story-game-tests.prefs");
        PlayerPrefs.DeleteAll();
        Player.Play(scene, new StringReader(""));
        return log;
    }

    internal static string Play(string scene, string script, string assets = null)
    {
        var log = Start(scene, assets);
        Player.Play(scene, new StringReader(script));
        return log.ToString();
    }

    static string[] Lines(string output, string prefix)
    {
        return output.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(prefix)).ToArray();
    }

    [Fact]
    public void StoryPlaysItsFourPagesThenLoadsTheMap()
    {
        var output = Play("StoryPage", "wait 25");
        Assert.Equal(new[] { "sound: story1", "sound: story2", "sound: story3", "sound: story4" }, Lines(output, "sound: Story").Concat(Lines(output, "sound: story")).ToArray());
        Assert.Equal("scene: MapPage", output.Trim().Split('\n').Last().Trim());
    }
}
