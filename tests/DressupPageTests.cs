/*
 * Tests that drive the DressupPage scene, from its start with map level 5, through script
 * fragments and raw pointer frames. They check the hair styles chosen, the step flags, the magic
 * sounds, the second icon bar and the lipstick paint canvases. Start adds a 3 s wait in front of
 * every script. Count and ScreenOf turn the log and world positions into numbers that the frame
 * loops can compare.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class DressupPageTests
{
    /// <summary>
    /// Opens the eye popup; 2.5 s lets it finish opening.
    /// </summary>
    const string OpenEye = "drag eyeTool eyeZone 2\nwait 2.5\n";
    const string OpenMouth = "drag mouthTool mouthZone 2\nwait 2.5\n";
    /// <summary>
    /// Closes the open popup and waits long enough for the next tool to be usable.
    /// </summary>
    const string Close = "click btnClose\nwait 2.5\n";

    /// The page played from its start with map level 5 reached, as after the cleaning level.
    static StringWriter Start(string script)
    {
        var log = StoryPageTests.Prepare();
        UnlockManager.instance.SetMapLevel(5);
        Player.Play("DressupPage", new StringReader("wait 3\n" + script));
        return log;
    }

    static int Count(StringWriter log, string line)
    {
        // Counts whole log lines only. Multiline ^ and \r?$ accept LF or CRLF endings, and Escape
        // keeps characters such as '.' literal, so "sound: shiny" does not match a longer line
        // that starts with it.
        return Regex.Matches(log.ToString(), "^" + Regex.Escape(line) + "\r?$", RegexOptions.Multiline).Count;
    }

    static Vector3 ScreenOf(string name)
    {
        // Gives the screen point that Engine's pointer calls take for a named object's world
        // position.
        return Camera.main.WorldToScreenPoint(Player.Find(name).transform.position);
    }

    [Fact]
    public void DressingUpBellaOpensMapLevelSix()
    {
        // Every step in order: comb and hair colour, the eye popup, blusher, the mouth popup,
        // cloth and the face mask. icon_1 picks file 2.png for both the blusher and the cloth.
        var log = Start("drag comb hairZone 7.2\nwait 1\nclick hairColor2\ndrag hairLight hair 0.5\nwait 1\n" +
            OpenEye + "click shadow_1\ndrag eyeshadowPaint eyeshadowPaint 0.3\nclick eyelash_0\nclick sticker_1\nclick deco_0\n" + Close +
            "drag blusherTool blusherZone 2\nwait 1.5\nclick icon_1\nwait 0.5\nshow blusher\n" +
            OpenMouth + "click color_1\nwait 0.3\ndrag templisptickPaint templisptickPaint 0.3\n" + Close +
            "drag clothTool clothZone 0.3\nwait 1.5\nclick icon_1\nwait 0.5\nshow cloth\ndrag faceMaskTool faceZone 0.3\nwait 5");
        var output = log.ToString();
        Assert.Contains("sprite=Level5/blusher/2.png", output);
        Assert.Contains("sprite=Level5/cloth/2.png", output);
        Assert.DoesNotContain("exception:", output);
        Assert.EndsWith("scene: MapPage", output.Trim());
        Assert.Equal(6, UnlockManager.instance.GetUnlockMapLevel());
    }

    [Fact]
    public void CombGivesAHairstyleEverySeventyHoverFramesAndTheStepAfterTheThird()
    {
        var log = Start("");
        // The comb is pressed and moved into hairZone but never released, so each Step below is
        // one frame of hovering.
        Engine.PointerDown(Player.Find("comb"), ScreenOf("comb"), true);
        Engine.Step();
        Engine.PointerMove(ScreenOf("hairZone"));
        var styledAt = new System.Collections.Generic.List<int>();
        // Records each frame where a new "sound: shiny" line appears. Expected: frames 70, 140 and
        // 210, and none by frame 280, so three styles at most.
        for (int frame = 1; frame <= 280; frame++)
        {
            int before = Count(log, "sound: shiny");
            Engine.Step();
            if (Count(log, "sound: shiny") > before)
                styledAt.Add(frame);
        }
        Assert.Equal(new[] { 70, 140, 210 }, styledAt);
        // Three styles alone do not finish the step while the comb is still held.
        Assert.False(DressupPageManager.Instance.STEP_1);
        var hairs = DressupPageManager.Instance.gameViewController.hairs;
        Assert.Equal("Level5/hair/41.png", hairs[0].GetComponent<SpriteRenderer>().sprite.texture.name);
        Assert.Equal("Level5/hair/4.png", hairs[1].GetComponent<SpriteRenderer>().sprite.texture.name);
        Assert.Equal("Level5/hair/411.png", hairs[2].GetComponent<SpriteRenderer>().sprite.texture.name);

        // Only the release, plus 0.5 s, sets STEP_1 and plays one magic sound.
        Engine.PointerUp();
        Engine.Run(0.5f);
        Assert.True(DressupPageManager.Instance.STEP_1);
        Assert.Equal(1, Count(log, "sound: magic"));
    }

    [Fact]
    public void EyeAndMouthStylesCountTheirStepOnce()
    {
        // Two eye visits with different stickers: STEP_2 is set once (one magic sound), and the
        // sticker shown is the last one picked.
        var log = Start(OpenEye + "click sticker_0\n" + Close + OpenEye + "click sticker_1\n" + Close);
        var page = DressupPageManager.Instance;
        Assert.True(page.STEP_2);
        Assert.Equal(1, Count(log, "sound: magic"));
        Assert.Equal("sticker_1", page.gameViewController.rightSticker.sprite.name);

        // Two mouth visits with nothing chosen still set STEP_4, and the magic sound rises only to
        // two.
        foreach (var line in (OpenMouth + Close + OpenMouth + Close).Split('\n'))
            Player.Run(line);
        Assert.True(page.STEP_4);
        Assert.Equal(2, Count(log, "sound: magic"));
        Assert.False(page.STEP_1 || page.STEP_3 || page.STEP_5);
        Assert.DoesNotContain("exception:", log.ToString());
    }

    [Fact]
    public void SecondBarHoldsOneBarAtATime()
    {
        // Blusher bar first, then cloth. The bar's parent keeps only the cloth icons, and the
        // blusher bar is inactive.
        Start("drag blusherTool blusherZone 2\nwait 1.5\ndrag clothTool clothZone 0.3\nwait 1.5\n");
        var ui = DressupPageManager.Instance.uiController;
        var content = ui.clothIcons.parent;
        Assert.Equal(1, content.childCount);
        Assert.True(ui.clothIcons.gameObject.activeSelf);
        Assert.False(ui.blusherIcons.gameObject.activeSelf);

        // The lipstick popup's second bar also holds one child, the lipstick icons, with the
        // sticker colours hidden.
        foreach (var line in (OpenMouth + "click btnLipstick\nwait 1.2").Split('\n'))
            Player.Run(line);
        var popup = Object.FindObjectOfType<MakeupLisptickPopupController>();
        Assert.Equal(1, popup.secondContent.childCount);
        Assert.Equal(popup.lisptickIcon, popup.secondContent.GetChild(0));
        Assert.False(popup.stickercolorIcons.gameObject.activeSelf);
    }

    [Fact]
    public void LipstickStrokeReachesTheLipsOnlyOnRelease()
    {
        Start(OpenMouth + "click stick_0\nwait 0.3\n");
        var popup = Object.FindObjectOfType<MakeupLisptickPopupController>();
        var at = ScreenOf("templisptickPaint");
        // Presses on the temporary canvas, moves 80 px right and holds for 0.3 s. The stroke
        // covers only the temporary canvas.
        Engine.PointerDown(popup.templisptickPaint.gameObject, at, true);
        Engine.Step();
        Engine.PointerMove(at + new Vector3(80, 0, 0));
        Engine.Run(0.3f);
        float stroke = popup.templisptickPaint.coverage;
        Assert.True(stroke > 0);
        Assert.Equal(0, popup.lisptickPaint.coverage);

        // On release the stroke's coverage is moved onto the lips canvas (to 2 decimals), and the
        // temporary canvas returns to 0.
        Engine.PointerUp();
        Engine.Step();
        Assert.Equal(stroke, popup.lisptickPaint.coverage, 2);
        Assert.Equal(0, popup.templisptickPaint.coverage);

        Player.Run("click btnClose");
        Player.Run("wait 2.5");
        // After the popup closes, the game view's lipstick material shows the popup's very render
        // texture, not a copy.
        Assert.Same(popup.lisptickPaint.renderTexture, DressupPageManager.Instance.gameViewController.lipstickCanvas.canvasMat.mainTexture);
    }
}
