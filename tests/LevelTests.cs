/*
 * Each test builds a Play, optionally seeded with saved name and number pairs, drives it through
 * Do with a script of waits, clicks, keys and touches, and reads objects by name through Play.Get,
 * Play.X and the text that show returns. After Level() the level timer reads 1.7s. Some cases,
 * such as a slow finish or every bulb mix, are reached by setting GameEngine fields or calling its
 * methods directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The level's jobs, from the menu as a player gets there. The player appears at x 0 and runs 10
// units a second; see the README for the layout.
public class LevelTests
{
    /// <summary>
    /// Looked up anew on each read, so after a restart it returns the new GameEngine; tests that
    /// need the old one keep a reference.
    /// </summary>
    static GameEngine Engine { get { return Play.Get<GameEngine>("GameEngine"); } }

    /// <summary>
    /// Shown needs both renderer and collider enabled; in these tests the block matching the scene
    /// colour is the hidden one.
    /// </summary>
    static bool Shown(string name)
    {
        return Play.Get<Renderer>(name).enabled && Play.Get<Collider>(name).enabled;
    }

    [Fact]
    public void StartLoadsTheLevelAfterAShortDelayWithLevelGravity()
    {
        Play play = new Play();
        play.Do("wait 3.1; click Play; wait 2; click Level 1; click Start; wait 0.3");
        // 0.3 s after Start the menu scene is still loaded, though level gravity is already set;
        // by 0.4 s scene 1 is active.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(new Vector3(0, -100, 0), Physics.gravity);
        play.Do("wait 0.1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TheLevelStartsInTheBulbsColourAndTheDoorLetsThePlayerIn()
    {
        // The saved character 2, trail 3 and 7 lives reappear once the player is active: material
        // name, trail child and lives text.
        Play play = new Play(("Selected Character", 2), ("Selected Trail", 3), ("Lives", 7));
        play.Do("wait 3.1; click Play; wait 2; click Level 1; click Start; wait 1.7");
        GameObject player = Engine.thePlayer.gameObject;
        // 1.7 s into the level the player is still inactive while the start door opens; 0.2 s
        // later it is active.
        Assert.False(player.activeSelf);
        Assert.Equal("Door Open", Play.Get<Animator>("Start Door").state);
        Assert.Equal(Color.blue, Camera.main.backgroundColor);
        Assert.False(Shown("Blue Block"));
        Assert.True(Shown("Purple Block"));
        Collider crate = Play.Get<Collider>("Button Crate");
        Assert.True(crate.enabled && crate.isTrigger);
        Assert.False(Play.Get<Rigidbody>("Button Crate").useGravity);
        Assert.Equal("Blue Ghost", Play.Get<Renderer>("Button Crate").sharedMaterial.name);
        play.Do("wait 0.2; click Pause");
        Assert.True(player.activeSelf);
        Assert.Equal(("LEVEL 1", "7"), (Play.Get<Text>("Level Indicator").text, Play.Get<Text>("Lives Left").text));
        Assert.Equal("Character 2", player.GetComponentInChildren<Renderer>().sharedMaterial.name);
        Assert.NotNull(player.transform.Find("Trail 3(Clone)"));
    }

    [Fact]
    public void ThePlayerRunsJumpsOnceAndIsStoppedByAWall()
    {
        Play play = new Play().Level();
        play.Do("keydown D; wait 0.45; keyup D");
        Assert.Equal("PURPLE", Engine.currentColorName);
        // At 10 units a second, 0.45 s would reach 4.5; the asserted 4.33 is checked to two
        // decimal places.
        Assert.Equal(4.33f, Play.X("Player"), 2);
        play.Do("keydown A; wait 0.3; keyup A; wait 0.1");
        Assert.Equal(4.33f, Play.X("Player"), 2);
        play.Do("press Move Right; wait 0.1");
        Assert.Equal("Right Pressed", Play.Get<Image>("Move Right").sprite.name);
        Assert.InRange(Play.X("Player"), 5.2f, 5.5f);
        play.Do("release Move Right; keydown Space; wait 0.02");
        Assert.Equal("Right", Play.Get<Image>("Move Right").sprite.name);
        Assert.Contains(" velocity (0, 10, 0) tag Player", play.Do("show Player"));
        play.Do("keyup Space; wait 0.1; click Jump");
        // Clicking Jump in mid-air does not set the upward speed back to 10, so it stays below
        // 9.9.
        Assert.True(Play.Get<Rigidbody>("Player").velocity.y < 9.9f);
    }

    [Fact]
    public void ThePlayerPushesACrateAndRidesThePlatformItStandsOn()
    {
        Play play = new Play().Level();
        play.Do("keydown D; wait 2.9");
        Assert.True(Play.Get<Rigidbody>("Crate").velocity.x >= 5);
        play.Do("wait 2.8; keyup D; wait 0.1");
        Transform lift = Play.Get("Lift").transform;
        Assert.Same(lift, Play.Get("Player").transform.parent);
        float offset = Play.X("Player") - lift.position.x;
        play.Do("wait 2");
        Assert.True(lift.position.x > 62);
        // Parented to the lift, the player keeps the same x offset from it, to three decimals,
        // while the lift moves past x 62.
        Assert.Equal(offset, Play.X("Player") - lift.position.x, 3);
    }

    [Fact]
    public void TouchingABulbTogglesItAndTheEightMixesRecolourTheScene()
    {
        Play play = new Play().Level();
        play.Do("keydown D; wait 0.6; keyup D");
        Assert.Equal("PURPLE", Engine.currentColorName);
        Assert.Contains("Switch Sound", play.Do("show Red Bulb"));
        string[] toggles = { "GREEN", "BLUE", "RED", "BLUE", "GREEN", "BLUE", "RED" };
        string[] names = { "WHITE", "YELLOW", "GREEN", "CYAN", "BLUE", "BLACK", "RED" };
        Color[] colours = { Engine.white, Engine.yellow, Engine.green, Engine.cyan, Engine.blue, Engine.black, Engine.red };
        // From PURPLE (red and blue on) each toggle flips one bulb and the name is the additive
        // mix of those on: green on gives WHITE, blue off YELLOW, red off GREEN, blue on CYAN,
        // green off BLUE, blue off BLACK, red on RED.
        for (int i = 0; i < toggles.Length; i++)
        {
            Engine.TurnedOnLightbulb(toggles[i]);
            Assert.Equal((names[i], colours[i]), (Engine.currentColorName, Camera.main.backgroundColor));
        }
        Assert.False(Shown("Red Block"));
        Assert.True(Shown("Blue Block") && Shown("Purple Block"));
        Assert.Equal("SwitchOn", Play.Get<Animator>("Red Bulb").state);
        Assert.Equal("Bulb Off", Play.Get("Blue Bulb").transform.Find("Bulb").GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void APrismIsCollectedBankedUpTo999AndGone()
    {
        Play play = new Play(("Prisms", 998)).Level();
        play.Do("keydown D; wait 0.9");
        Assert.Null(Play.Get("Prism 1"));
        Assert.True(Play.Get("Sparkles(Clone)"));
        Assert.Contains("Prism Sound", play.Do("show Player"));
        play.Do("wait 1.7");
        // 998 banked plus 2 collected would be 1000, but both the bank and the saved Prisms value
        // stop at 999.
        Assert.Equal((2, 999, 999), (Engine.collected, Play.Info.bankedPrisms, PlayerPrefs.GetInt("Prisms")));
    }

    [Fact]
    public void TheHazardEndsTheRunUnlessTheShieldProtects()
    {
        Play play = new Play().Level();
        GameObject player = Play.Get("Player");
        play.Do("keydown A; wait 1.1");
        Assert.InRange(Play.X("Player"), -11.5f, -10.5f);
        // Near x -11 the player is still active with invincible set; 0.2 s later it is inactive
        // and the camera script is off.
        Assert.True(player.activeSelf && player.GetComponent<PlayerControls>().invincible);
        play.Do("wait 0.2");
        Assert.False(player.activeSelf);
        Assert.False(Play.Get<CameraControls>("Main Camera").enabled);
        Assert.Contains("Death Sound", play.Do("wait 0.5; show Fade Screen"));
        Assert.Equal(0, Play.Get<Image>("Fade Screen").alpha);
        // Fade Screen's alpha reads the target given to CrossFadeAlpha; the lose buttons wait at y
        // -800 and are above -700 0.6 s later.
        Assert.Equal(-800, Play.Get("Lose Buttons").transform.position.y);
        play.Do("wait 0.6");
        Assert.True(Engine.gameOver);
        Assert.True(Play.Get("Lose Buttons").transform.position.y > -700);
        Assert.Contains("Jump cannot be clicked", play.Do("click Jump"));
    }

    [Fact]
    public void TheExitScoresSavesAndShowsTheWin()
    {
        Play play = new Play().Level();
        play.Do("keydown D; wait 9");
        Assert.Equal("Close", Play.Get<Animator>("Exit Door").state);
        Assert.Null(Play.Get("Player"));
        Assert.Equal(3, Engine.starsEarned);
        Assert.Equal("3 / 3", Play.Get<Text>("Final Count").text);
        Assert.EndsWith("s / 20s", Play.Get<Text>("Final Time").text);
        // Saved after the exit: 3 stars for Level 1, current level 2 and a total of 3.
        Assert.Equal((3, 2, 3), (PlayerPrefs.GetInt("Level 1"), PlayerPrefs.GetInt("Current Level"), PlayerPrefs.GetInt("Total Stars")));
        Assert.Equal("0 Stars", Play.Get<Image>("Stars").sprite.name);
        Assert.Equal(-800, Play.Get("Win Buttons").transform.position.y);
        play.Do("wait 3");
        // Within 3 s the stars image counts up from 0 Stars to 3 Stars and the win buttons rise.
        Assert.Equal("3 Stars", Play.Get<Image>("Stars").sprite.name);
        Assert.True(Play.Get("Win Buttons").transform.position.y > -700);

        // Too slow for the second star, and no prism: one star, no record.
        play.Do("keyup D; click Replay; wait 2");
        Engine.collected = 0;
        Engine.seconds = 20.1f;
        Engine.LevelComplete();
        Assert.Equal(1, Engine.starsEarned);
        Assert.Equal(3, PlayerPrefs.GetInt("Total Stars"));
    }

    [Fact]
    public void TheTimerCountsTenthsAndPauseFreezesIt()
    {
        Play play = new Play().Level();
        Assert.Equal("1.7s", Play.Get<Text>("Timer Text").text);
        play.Do("click Pause; wait 1");
        Assert.Equal("1.7s", Play.Get<Text>("Timer Text").text);
        // Pause sets timeScale to 0, so a second of waiting leaves the timer at 1.7s, and the
        // controls give way to the pause menu.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Play.Get("Pause Menu"));
        Assert.Null(Play.Get("Controls"));
        play.Do("click Resume; wait 0.5");
        Assert.Equal("2.2s", Play.Get<Text>("Timer Text").text);
        Assert.True(Play.Get("Controls"));
        Assert.Null(Play.Get("Pause Menu"));
        Engine.seconds = 999.85f;
        play.Do("wait 0.1");
        // 999.85 plus 0.1 would be 999.95, yet seconds reads 999.9 and so does the text.
        Assert.Equal(999.9f, Engine.seconds);
        Assert.Equal("999.9s", Play.Get<Text>("Timer Text").text);
    }

    [Fact]
    public void RestartCostsALifeOrOffersAnAdThatRestartsWithFullLives()
    {
        Play play = new Play(("Lives", 1)).Level();
        GameEngine first = Engine;
        play.Do("click Pause; click Restart; wait 0.1");
        Assert.False(first);
        // With one life, Restart costs it: lives drop to 0, the old GameEngine is destroyed and
        // tests false, and timeScale is 1 again.
        Assert.Equal((0, 1f), (Play.Info.lives, Time.timeScale));
        GameEngine second = Engine;
        play.Do("wait 2; click Pause; click Restart");
        Assert.True(Play.Get("Ad Window"));
        play.Do("click No Thanks");
        Assert.Null(Play.Get("Ad Window"));
        Assert.True(Play.Get("Controls"));
        play.Do("click Restart; click Watch Ad; wait 1");
        Assert.True(second);
        play.Do("ad finished; wait 0.1");
        // While the ad plays, the current GameEngine survives a second of waiting; only after the
        // ad finishes is it replaced, with 10 lives shown.
        Assert.False(second);
        Assert.Equal(("10", 1f), (Play.Get<Text>("Lives Left").text, Time.timeScale));
    }

    [Fact]
    public void NextAndMenuGoBackAndTheMapCostsALife()
    {
        Play play = new Play().Level();
        play.Do("click Pause; click Map; wait 0.1");
        // Leaving through Map costs a life, leaving 9, and puts the level map at x 0 in scene 0; 5
        // s later the camera rig is past x 1079.
        Assert.Equal(9, Play.Info.lives);
        Assert.Equal((0, 0f), (SceneManager.GetActiveScene().buildIndex, Play.X("Level Map")));
        play.Do("wait 5");
        Assert.True(Play.X("Camera Rig") > 1079);
        play.Do("click Level 1; click Start; wait 2; keydown D; wait 9; keyup D; click Next; wait 0.1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Play.Get<Button>("Level 2").interactable);
        play.Do("click Level 2; click Start; wait 2; click Pause; click Menu; wait 0.1");
        // Menu from level 2 also returns to scene 0, but lives stay 9; the level map sits at x
        // 1620 and the title at y 1500.
        Assert.Equal((0, 9, 1620f), (SceneManager.GetActiveScene().buildIndex, Play.Info.lives, Play.X("Level Map")));
        Assert.Equal(1500, Play.Get("Title").transform.position.y);
    }

    [Fact]
    public void TheRestartTooltipShowsAndBobsAfterTheZonesDelay()
    {
        Play play = new Play().Level();
        play.Do("wait 9.5");
        Assert.Null(Play.Get("Restart Tooltip"));
        play.Do("wait 0.5");
        float y = Play.Get("Restart Tooltip").transform.position.y;
        play.Do("wait 0.1");
        Assert.NotEqual(y, Play.Get("Restart Tooltip").transform.position.y);
        // The tooltip is absent at 9.5 s and present at 10 s; it moves within 0.1 s and its first
        // y lies within 12.5 of 1700.
        Assert.InRange(y, 1700 - 12.5f, 1700 + 12.5f);
    }

    [Fact]
    public void PlatformBeltBounceSpinsOffsetsAndTheCameraMoveAsScripted()
    {
        Play play = new Play().Level();
        Assert.Equal(58, Play.X("Lift"));
        float cart = Play.X("Cart");
        float bouncer = Play.Get("Bouncer").transform.position.y;
        Quaternion prism = Play.Get("Prism 1").transform.rotation;
        Vector2 hazard = Play.Get<Renderer>("Static").material.mainTextureOffset;
        string door = play.Do("show Start Door");
        play.Do("wait 0.5");
        Assert.NotEqual(door, play.Do("show Start Door"));
        Assert.Contains(" rotation (0, 0, ", play.Do("show Windmill"));
        // Over 0.5 s the cart moves 1.5 left, 3 units a second, and the door texture's y offset
        // reaches about 2.15 × 0.5.
        Assert.Equal(cart - 1.5f, Play.X("Cart"), 2);
        Assert.True(Play.Get("Bouncer").transform.position.y > bouncer);
        Assert.NotEqual(prism, Play.Get("Prism 1").transform.rotation);
        Assert.NotEqual(Quaternion.identity, Play.Get("Windmill").transform.rotation);
        Assert.NotEqual(hazard, Play.Get<Renderer>("Static").material.mainTextureOffset);
        Assert.Equal(2.15f * 0.5f, Play.Get("Start Door").GetComponentInChildren<Renderer>().material.mainTextureOffset.y, 1);
        play.Do("wait 2.5");
        Assert.InRange(Play.X("Cart"), 45, 52);
        play.Do("keydown D; wait 0.5");
        Assert.Equal(new Vector3(Play.X("Player"), 5, 0), Play.Get("Main Camera").transform.position);
        play.Do("wait 5.5; keyup D; wait 4");
        Assert.InRange(Play.X("Lift"), 69.8f, 70);
        play.Do("wait 4");
        Assert.InRange(Play.X("Lift"), 69.8f, 70);
    }

    [Fact]
    public void CrateLandingSoundsUntagZoneAndIgnoredPairs()
    {
        Play play = new Play().Level();
        Assert.DoesNotContain("Land Sound", play.Do("show Crate"));
        play.Do("wait 3.2");
        // Land Sound appears only once the crate has landed, within 3.2 s; the crate's show line
        // gives position, drawn colour and tag.
        Assert.Contains("Land Sound", play.Do("show Crate"));
        Assert.DoesNotContain(" tag", play.Do("show Cart"));
        Assert.Contains("Crate (30, 1) draws Cyan tag Moveable", play.Do("show Crate"));
    }

    [Fact]
    public void TheJoystickFollowsOnePointer()
    {
        Play play = new Play().Level();
        play.Do("touch down 500 700");
        Image back = Play.Get<Image>("Joystick Background");
        Assert.True(back.enabled);
        Assert.Equal(new Vector3(200, 700, 0), back.transform.position);
        play.Do("touch drag 250 700");
        PlayerControls player = Play.Get<PlayerControls>("Player");
        // A drag 50 from the background at (200, 700) reads 0.5; (500, 900), about 361 away, reads
        // 1.
        Assert.Equal(0.5f, player.distance);
        play.Do("touch drag 500 900");
        Assert.Equal(1, player.distance);
        Play.Get<TouchPad>("TouchPad").OnPointerDown(new UnityEngine.EventSystems.PointerEventData { pointerId = 1, position = new Vector2(50, 50) });
        // A second pointer, id 1, pressing elsewhere leaves the background in place; lifting the
        // first hides it and sets distance back to 0.
        Assert.Equal(new Vector3(200, 700, 0), back.transform.position);
        play.Do("touch up");
        Assert.False(back.enabled);
        Assert.Equal(0, player.distance);
    }
}
