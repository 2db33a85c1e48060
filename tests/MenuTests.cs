/*
 * Drives the menu through Play, which resets the host, seeds PlayerPrefs and types ';'-separated
 * commands into a Shell. After each step, the tests find scene objects by name and check their
 * positions, alpha, sprites and text. Each test builds its own Play, so each one starts from a
 * fresh host. The 'wait' commands step the clock, so a check can fall just before or just after a
 * transition ends. A test that expects an object to be gone relies on GameObject.Find returning
 * null, or on Unity's false truth value for a missing object. The last test runs
 * Example.Program.Run twice on one prefs file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's jobs, typed into the example host as a player would.
public class MenuTests
{
    /// <summary>
    /// Play.Get&lt;T&gt; reads a component from the found object, so the named object must be on
    /// screen.
    /// </summary>
    static string Sprite(string name) { return Play.Get<Image>(name).sprite.name; }

    /// <summary>
    /// Looks up the child named Stars through the level button's transform, so the test can read
    /// its Image even when that Image is disabled, as Level 3's is below.
    /// </summary>
    static Image Stars(string level) { return Play.Get(level).transform.Find("Stars").GetComponent<Image>(); }

    [Fact]
    public void TheSplashLogoShowsForThreeSecondsOnceThenTheScreenFades()
    {
        Play play = new Play();
        // At 2.9 seconds the splash is still running, so the logo is present and the fade screen
        // is opaque. The next 0.2 seconds cross the three-second mark.
        play.Do("wait 2.9");
        Assert.True(Play.Get("Logo"));
        Assert.Equal(1, Play.Get<Image>("Fade Screen").alpha);
        play.Do("wait 0.2");
        Assert.False(Play.Get("Logo"));
        Assert.Equal(0, Play.Get<Image>("Fade Screen").alpha);
        // Coming back to the menu from a level must not replay the splash, so 0.1 seconds later
        // the fade is still clear and there is no logo.
        play.Level().Do("click Pause; click Menu; wait 0.1");
        Assert.Equal(0, Play.Get<Image>("Fade Screen").alpha);
        Assert.False(Play.Get("Logo"));
    }

    [Fact]
    public void PlaySlidesTheMenuOffThenTheMapInAndBackReversesIt()
    {
        Play play = new Play();
        // The 3.1-second wait clears the splash before Play is clicked. At 0.9 seconds the title
        // is already above y 2000 while the map still sits at x 1620, so the menu leaves before
        // the map arrives.
        play.Do("wait 3.1; click Play; wait 0.9");
        Assert.True(Play.Get("Title").transform.position.y > 2000);
        Assert.Equal(1620, Play.X("Level Map"));
        // After 5 more seconds the map should reach x 0 and the camera rig x 1080; the bounds of 1
        // leave room for float error.
        play.Do("wait 5");
        Assert.True(Play.X("Level Map") < 1);
        Assert.True(Play.X("Camera Rig") > 1079);
        // Back reverses the order: the map leaves while the title is still up, then the title
        // drops to y 1500 or below and the rig returns to x 0.
        play.Do("click Back; wait 0.9");
        Assert.True(Play.X("Level Map") > 1000);
        Assert.True(Play.Get("Title").transform.position.y > 2000);
        play.Do("wait 5");
        Assert.True(Play.Get("Title").transform.position.y < 1501);
        Assert.True(Play.X("Camera Rig") < 1);
    }

    [Fact]
    public void TheMapShowsSavedProgressWorldsAndScrollsToTheLastLevel()
    {
        // With Current Level 3, buttons up to Level 3 are interactable and later ones are not.
        // Levels 1 and 2 show their saved star sprites. A total of 30 stars reveals World 2 but
        // not World 3, whose gate reads 60.
        Play play = new Play(("Current Level", 3), ("Level 1", 3), ("Level 2", 1), ("Total Stars", 30));
        Assert.True(Play.Get<Button>("Level 3").interactable);
        Assert.False(Play.Get<Button>("Level 4").interactable);
        Assert.False(Play.Get<Button>("Level 50").interactable);
        Assert.Equal(("3 Stars", "1 Star"), (Stars("Level 1").sprite.name, Stars("Level 2").sprite.name));
        Assert.False(Stars("Level 3").enabled);
        Assert.True(Play.Get("World 2"));
        Assert.False(Play.Get("World 3"));
        Assert.Equal("60", Play.Get("World 3 Gate").GetComponentInChildren<Text>().text);
        // Returning to the map from Level 3 leaves the level list scrolled to x -600.
        play.Level("Level 3").Do("click Pause; click Map; wait 0.1");
        Assert.Equal(-600, Play.Get("Level List").transform.localPosition.x);
    }

    [Fact]
    public void ALevelButtonOpensItsWindowOrTheAdOfferWithoutLives()
    {
        // Level 1 is seeded with 2 stars, 2 of 3 prisms and a time of 8.5 of 20 seconds, which the
        // window formats as '2 / 3' and '8.5s / 20s'.
        Play play = new Play(("Current Level", 2), ("Level 1", 2), ("Level Prisms 1", 2), ("Level Max Prisms 1", 3));
        PlayerPrefs.SetFloat("Level Time 1", 8.5f);
        PlayerPrefs.SetFloat("Level Max Time 1", 20);
        play.Do("wait 3.1; click Play; wait 2; click Level 1");
        Assert.Equal(("LEVEL 1", "2 Stars"), (Play.Get<Text>("Level Title").text, Sprite("Level Stars")));
        Assert.Equal(("2 / 3", "8.5s / 20s"), (Play.Get<Text>("Best Prisms").text, Play.Get<Text>("Best Time").text));
        // While the level window is open, Back cannot be clicked, and the shell reports why.
        Assert.Contains("Back cannot be clicked", play.Do("click Back"));
        play.Do("click Cancel; click Level 2");
        // Level 2 has no saved time, which shows as ' - -'.
        Assert.Equal(" - -", Play.Get<Text>("Best Time").text);
        play.Do("click Cancel; click Endless");
        Assert.Equal("ENDLESS MODE", Play.Get<Text>("Level Title").text);
        play.Do("click Cancel");
        Assert.False(Play.Get("Level Window"));
        // With no lives, a level button opens the ad offer instead of the level window. No Thanks
        // closes the offer and makes Back reachable again.
        Play.Info.lives = 0;
        play.Do("click Level 1");
        Assert.True(Play.Get("Ad Window"));
        Assert.False(Play.Get("Level Window"));
        play.Do("click No Thanks");
        Assert.False(Play.Get("Ad Window"));
        Assert.True(Play.Get("Back"));
    }

    [Fact]
    public void TheShopSellsForPrismsOrStarsAndSelectsWhatIsOwned()
    {
        // The 60 seeded prisms buy Character 1 at 50, leaving 10. After that, Trail 2 and
        // Character 8 stay locked and the balance stays at 10.
        Play play = new Play(("Prisms", 60), ("Total Stars", 10));
        play.Do("wait 3.1; click Shop");
        Assert.Equal(("50", "10"), (Play.Get("Unlock Character 1").GetComponentInChildren<Text>().text, Play.Get("Unlock Character 7").GetComponentInChildren<Text>().text));
        Assert.Null(Play.Get("Character 1"));
        play.Do("click Unlock Character 1");
        Assert.True(Play.Get("Character 1"));
        Assert.Equal(10, Play.Info.bankedPrisms);
        play.Do("click Unlock Trail 2; click Unlock Character 8");
        Assert.Null(Play.Get("Trail 2"));
        Assert.Null(Play.Get("Character 8"));
        Assert.Equal(10, Play.Info.bankedPrisms);
        // Character 7 is priced at 10 stars, and the 10 seeded stars are enough to unlock it and
        // Trail 7 without touching prisms.
        play.Do("click Unlock Character 7; click Unlock Trail 7");
        Assert.True(Play.Get("Character 7") && Play.Get("Trail 7"));
        Assert.Contains("cannot be clicked", play.Do("click Unlock Character 1"));
        // Selecting an item moves the selector onto it and saves its index under Selected
        // Character and Selected Trail.
        play.Do("click Character 7; click Trail 7");
        Assert.Equal(Play.X("Character 7"), Play.X("Character Selector"));
        Assert.Equal((7, 7), (PlayerPrefs.GetInt("Selected Character"), PlayerPrefs.GetInt("Selected Trail")));
        play.Do("click Close Shop");
        Assert.Null(Play.Get("Shop Window"));
    }

    [Fact]
    public void OnlyAFinishedAdRefillsLives()
    {
        Play play = new Play(("Lives", 0));
        // A skipped or failed ad closes the window and leaves lives at 0. With 'ad none' the
        // window also closes.
        play.Do("wait 3.1; click Play; wait 2; click Level 1; click Watch Ad; ad skipped; wait 0.1");
        Assert.Equal(0, Play.Info.lives);
        Assert.Null(Play.Get("Ad Window"));
        play.Do("click Level 1; click Watch Ad; ad failed; wait 0.1");
        Assert.Equal(0, Play.Info.lives);
        Assert.Null(Play.Get("Ad Window"));
        play.Do("ad none; click Level 1; click Watch Ad; wait 0.1");
        Assert.Null(Play.Get("Ad Window"));
        play.Do("ad ready");
        // Once an ad is ready, the window stays open until 'ad finished', which refills lives to
        // 10 in both the label and prefs.
        play.Do("click Level 1; click Watch Ad; wait 1");
        Assert.True(Play.Get("Ad Window"));
        play.Do("ad finished; wait 0.1");
        Assert.Null(Play.Get("Ad Window"));
        Assert.Equal(("10", 10), (Play.Get<Text>("Lives").text, PlayerPrefs.GetInt("Lives")));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play play = new Play();
        play.Do("wait 3.1; click Quit; wait 1");
        Assert.True(play.shell.ended);
    }

    [Fact]
    public void UnknownOrImpossibleCommandsSayWhyAndTheGameGoesOn()
    {
        Play play = new Play();
        // Each bad command adds one reason line, in order, and the commands after it still run;
        // the '#' line adds nothing.
        string said = play.Do("jump; keydown Q; ad finished; touch down 1 2; show Nothing; wait soon; click Logo; # a comment");
        Assert.Equal("unknown command: jump\nunknown key: Q (A, D or Space)\nno ad is on show\nthere is no joystick on screen\n"
            + "Nothing is not on screen\nwait takes seconds, such as: wait 1.5\nLogo cannot be clicked\n", said);
        Assert.False(play.shell.ended);
    }

    [Fact]
    public void ProgressWrittenInOneRunIsThereInTheNext()
    {
        // Both runs share one temp prefs file, seeded with 70 prisms in tab-separated form.
        string prefs = Path.GetTempFileName();
        File.WriteAllText(prefs, "int\tPrisms\t70\n");
        // The first run buys and selects Character 2; its output is thrown away.
        Example.Program.Run(prefs, new StringReader("wait 3.1\nclick Shop\nclick Unlock Character 2\nclick Character 2\n"), TextWriter.Null);
        StringWriter output = new StringWriter();
        // The second run must show 20 prisms (70 minus 50) and the selector at Character 2, which
        // proves both values came back from the file.
        Example.Program.Run(prefs, new StringReader("wait 3.1\nshow Prisms\nclick Shop\nshow Character Selector\n"), output);
        // The file is deleted before the asserts run, so a failing assert does not leave it
        // behind.
        File.Delete(prefs);
        Assert.Contains("Prisms (200, 1850) text \"20\"", output.ToString());
        Assert.Contains("Character Selector (290, 1360)", output.ToString());
    }
}
