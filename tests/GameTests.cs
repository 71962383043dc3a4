/*
 * Tests that drive the game the way the example's console does. The constructor resets the shared
 * static state, captures console output and starts at Inicio. Each test then either loads a scene
 * directly or steps through menus with Program.Do, and checks the active scene, which objects
 * GameObject.Find can see, sprite and text contents, PlayerPrefs values and the captured messages.
 * Clear skips the race and calls the clear routine directly with a chosen time left, so the
 * best-time rules can be checked one case at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The game's state is static (GlobalVars, PlayerPrefs, Time), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes through the example's own commands, as a player would.
/// </summary>
public class GameTests
{
    readonly StringWriter said = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from this reset.
    /// Console.SetOut must come before Program.Start so that the first scene line lands in said.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GlobalVars.sound = GlobalVars.vib = true;
        GlobalVars.riderElegido = 1;
        Time.timeScale = 1;
        AudioListener.pause = false;
        Console.SetOut(said);
        // Calling Program.Start also runs Program's static constructor, which hooks Build to
        // sceneLoaded; without it, Open would load empty scenes.
        Program.Start();
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Program.Do(line);
    }

    /// <summary>
    /// Skips the menus that lead to a scene, but PlayerPrefs and GlobalVars carry over from earlier
    /// steps.
    /// </summary>
    static void Open(string scene) => SceneManager.LoadScene(scene);

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// GameObject.Find skips inactive objects, so this is false both for hidden panels and for
    /// names the scene lacks.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Throws a NullReferenceException when no active object has that name.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Make names each sprite after the public field it fills, so the result is a field name such
    /// as soundON.
    /// </summary>
    static string Sprite(string image) => Get<Image>(image).sprite.name;

    static void Leads(string from, string line, string to)
    {
        Open(from);
        Play(line);
        Assert.Equal(to, Scene);
    }

    // Job 1
    [Fact]
    public void TitleReadsStoredSettingsAndGoesToMenu()
    {
        // The title is expected to read sound from the stored 0, and to set vib back to true when
        // no vib value is stored.
        PlayerPrefs.SetInt("sound", 0);
        GlobalVars.vib = false;
        Program.Start();
        Assert.False(GlobalVars.sound);
        Assert.True(GlobalVars.vib);
        Play("onStart");
        Assert.Equal("Menu", Scene);
    }

    // Job 2
    [Fact]
    public void MenuButtonsAndEscapeLeadToTheirScenes()
    {
        Leads("Menu", "onNewGame", "Bikes");
        Leads("Menu", "onSettings", "Settings");
        Leads("Menu", "onControls", "Controls");
        Leads("Menu", "onStart", "Menu");
        // esc runs one 0.02 s frame, and GetKeyUp(Escape) is true only during that frame's Update.
        Leads("Menu", "esc", "Inicio");
    }

    // Job 3
    [Fact]
    public void ControlsGoBackToMenu()
    {
        Leads("Controls", "onBack", "Menu");
        Leads("Controls", "esc", "Menu");
    }

    // Job 4
    [Fact]
    public void SettingsToggleAndSave()
    {
        GlobalVars.sound = false;
        Open("Settings");
        Assert.Equal("soundOFF", Sprite("sound"));
        Assert.Equal("vibON", Sprite("vib"));
        Play("onSound", "onVib");
        Assert.Equal("soundON", Sprite("sound"));
        Assert.Equal("vibOFF", Sprite("vib"));
        Play("onSave");
        Assert.Equal("Menu", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("vib", 1));
        Assert.True(GlobalVars.sound);
        Assert.False(GlobalVars.vib);
    }

    // Job 5
    [Fact]
    public void RiderPickerWrapsAndGoesOnlyWithUnlockedRiders()
    {
        // Only rider 2 has a stored unlock. From rider 1, goIzq wraps to rider 3, which is locked,
        // so goGo stays in Bikes; goDer twice steps 3, 1, 2.
        PlayerPrefs.SetInt("rider2block", 0);
        Open("Bikes");
        Assert.Equal("rider1", Sprite("riderImage"));
        Assert.False(Shown("locked"));
        Play("goIzq", "goGo");
        Assert.Equal("rider3", Sprite("riderImage"));
        Assert.True(Shown("locked"));
        Assert.Equal("Bikes", Scene);
        Play("goDer", "goDer");
        Assert.Equal("rider2", Sprite("riderImage"));
        Assert.False(Shown("locked"));
        Play("goGo");
        Assert.Equal("Level", Scene);
        Assert.Equal(2, GlobalVars.riderElegido);
        Leads("Bikes", "goBack", "Menu");
        Leads("Bikes", "esc", "Menu");
    }

    // Job 6
    [Fact]
    public void AdsUnlockRidersForGood()
    {
        Open("Bikes");
        Play("goDer", "goRider");
        Assert.True(Shown("unlockEmer") && Shown("ventana1"));
        Play("doNo");
        Assert.False(Shown("unlockEmer") || Shown("ventana1"));
        Play("goRider", "doYes");
        Assert.Contains("rewarded video", said.ToString());
        Assert.False(Shown("unlockEmer") || Shown("ventana1") || Shown("locked"));
        Assert.Equal(0, PlayerPrefs.GetInt("rider2block", 1));
        Play("goDer", "goRider", "doYes");
        Assert.Contains("interstitial", said.ToString());
        Assert.False(Shown("locked"));
        Assert.Equal(0, PlayerPrefs.GetInt("rider3block", 1));
        // esc returns to Menu and onNewGame reopens Bikes at rider 1; goIzq then wraps to rider 3,
        // which is now unlocked.
        Play("esc", "onNewGame", "goIzq", "goGo");
        Assert.Equal(3, GlobalVars.riderElegido);
    }

    // Job 7
    [Fact]
    public void TrackPickerStoresTheTrackAndLoadsIt()
    {
        // Button index id stores LevelID id and loads Game(id+1); for example, doSnow stores 1 and
        // loads Game2.
        string[] tracks = { "doMountain", "doSnow", "doDessert" };
        for (var id = 0; id < tracks.Length; id++)
        {
            Open("Level");
            Assert.True(Shown("mode"));
            Assert.False(Shown("loading"));
            Play(tracks[id]);
            Assert.Equal("Game" + (id + 1), Scene);
            Assert.Equal(id, PlayerPrefs.GetInt("LevelID", -1));
        }
        Leads("Level", "goBack", "Bikes");
        Leads("Level", "esc", "Bikes");
    }

    // Job 8
    [Fact]
    public void RaceStandsFrozenUntilTheTap()
    {
        GlobalVars.sound = false;
        PlayerPrefs.SetInt("LevelID", 2);
        Open("Game3");
        Assert.True(AudioListener.pause);
        Assert.False(Get<AudioSource>("BackgroundForest").isPlaying);
        // Two seconds of frames pass before the tap, and the clock must still read the full 120.
        Play("wait 2");
        Assert.Equal(120, GlobalVars.tiempoPartida);
        Assert.True(Shown("Tap"));
        Play("onTapStart");
        Assert.False(Shown("Tap"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, CrossPlatformInputManager.GetAxis("Vertical"));
        // 0.2 s is 10 frames, by which time the throttle axis must be back to 0.
        Play("wait 0.2");
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
        PlayerPrefs.SetInt("LevelID", 0);
        Open("Game1");
        Assert.True(Get<AudioSource>("BackgroundForest").isPlaying);
    }

    // Job 9
    [Fact]
    public void CountdownShowsTimeLeftAndEndsTheRace()
    {
        Open("Game1");
        // 44.5 s is 2225 frames, leaving 75.5 s, which shows as 01:15. Another 80 s passes 120 in
        // all, so the race ends at 00:00 with time stopped.
        Play("onTapStart", "wait 44.5");
        Assert.Equal("01:15", Get<Text>("timeBar").text);
        Assert.False(Shown("GameOverMenu"));
        Play("wait 80");
        Assert.True(Shown("GameOverMenu"));
        Assert.Equal("00:00", Get<Text>("timeBar").text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(AudioListener.pause);
    }

    // Job 10
    [Fact]
    public void CheckpointsLeadToTheClearAndTheLimitEndsTheRace()
    {
        Open("Game1");
        // Hit only finds active objects, so a checkpoint can't be touched until the one before it
        // has been passed.
        Assert.True(Shown("CheckPoint1"));
        Assert.False(Shown("CheckPoint2") || Shown("CheckPoint3"));
        Play("hit CheckPoint1");
        Assert.False(Shown("CheckPoint1"));
        Assert.True(Shown("CheckPoint2"));
        Assert.Contains("100 ms", said.ToString());
        Play("hit CheckPoint2", "hit CheckPoint3");
        Assert.True(Shown("GameClearedMenu"));
        Assert.Contains("250 ms", said.ToString());
        Open("Game1");
        Play("hit Limit");
        Assert.True(Shown("GameOverMenu"));
        Assert.False(Shown("GameClearedMenu"));
    }

    // Job 11
    [Fact]
    public void ClearingShowsAndStoresTheBestTime()
    {
        PlayerPrefs.SetInt("LevelID", 1);
        Open("Game2");
        // 120 - 30.5 leaves 89.5 s, so the best is 01:29, stored under Minutes1 and Seconds1 after
        // LevelID 1.
        Play("onTapStart", "wait 30.5", "hit CheckPoint1", "hit CheckPoint2", "hit CheckPoint3");
        Assert.Equal("BEST: 01:29", Get<Text>("bestTime").text);
        Assert.Equal("CURRENT: 01:29", Get<Text>("currentTime").text);
        Assert.Equal(1, PlayerPrefs.GetFloat("Minutes1"));
        Assert.Equal(29, PlayerPrefs.GetFloat("Seconds1"));
    }

    // Job 12
    [Fact]
    public void PauseResumeRetryAndExit()
    {
        Open("Game1");
        Play("onTapStart", "SetPause");
        Assert.True(Shown("PauseMenu"));
        Assert.False(Get<AudioSource>("BackgroundForest").isPlaying);
        var left = GlobalVars.tiempoPartida;
        // While paused, two seconds of frames must not move the clock.
        Play("wait 2");
        Assert.Equal(left, GlobalVars.tiempoPartida);
        Play("Resume");
        Assert.False(Shown("PauseMenu"));
        Assert.True(Get<AudioSource>("BackgroundForest").isPlaying);
        Assert.Equal(1, Time.timeScale);
        Play("wait 10", "Retry");
        Assert.Equal("Game1", Scene);
        Assert.Equal(120, GlobalVars.tiempoPartida);
        Assert.True(Shown("Tap"));
        Play("Exit");
        Assert.Equal("Inicio", Scene);
        Assert.Equal(1, Time.timeScale);
        PlayerPrefs.SetInt("LevelID", 2);
        Open("Game3");
        Play("onTapStart", "SetPause", "Resume");
        Assert.False(Get<AudioSource>("BackgroundForest").isPlaying);
    }

    // The rules that the jobs rest on.

    string Clear(int levelId, float timeLeft)
    {
        // Sets the track and time left, then runs one frame at normal speed before clearing. The
        // frame takes at most 0.02 s off, so 89.5 still shows 29 seconds.
        PlayerPrefs.SetInt("LevelID", levelId);
        GlobalVars.tiempoPartida = timeLeft;
        Time.timeScale = 1;
        Engine.Frame(0.02f);
        Get<UIController>("UIController").SetLevelClear();
        return Get<Text>("bestTime").text;
    }

    [Fact]
    public void BestTimeKeepsTheMostTimeLeftPerTrack()
    {
        Open("Game1");
        // The best per track is the most time left: 70.5 and 50.5 keep 01:29, while 100.5 and
        // 125.5 replace it. Track 1 keeps its own best, so track 0's 02:05 survives a later 1.5.
        Assert.Equal("BEST: 01:29", Clear(0, 89.5f));
        Assert.Equal(3, PlayerPrefs.GetInt("First0"));
        Assert.Equal("BEST: 01:29", Clear(0, 70.5f));
        Assert.Equal("BEST: 01:29", Clear(0, 50.5f));
        Assert.Equal("BEST: 01:40", Clear(0, 100.5f));
        Assert.Equal("BEST: 02:05", Clear(0, 125.5f));
        Assert.Equal("BEST: 00:07", Clear(1, 7.5f));
        Assert.Equal("CURRENT: 00:07", Get<Text>("currentTime").text);
        Assert.Equal("BEST: 02:05", Clear(0, 1.5f));
    }

    [Fact]
    public void CheckpointsIgnoreOtherObjectsAndVibrateOnlyWhenOn()
    {
        GlobalVars.vib = false;
        Open("Game1");
        var bike = GameObject.Find("Bike1");
        var points = bike.GetComponent<CheckPointsController>().listaCheckPoints;
        // Touching CheckPoint3 before the others must leave CheckPoint1 active and show no clear.
        bike.SendMessage("OnTriggerEnter", points[2].GetComponent<Collider>());
        Assert.True(points[0].activeSelf);
        Assert.False(points[2].activeSelf || Shown("GameClearedMenu"));
        Play("hit CheckPoint1", "hit Limit");
        Assert.True(Shown("CheckPoint2") && Shown("GameOverMenu"));
        Assert.DoesNotContain("vibrates", said.ToString());
    }

    [Fact]
    public void AnAdClosedWithoutRewardLeavesTheRiderLocked()
    {
        Open("Bikes");
        Play("goDer", "goRider");
        // Closing the ad without a reward must close both windows and store no unlock.
        Get<RidersController>("RidersController").OnAdCloseReward();
        Assert.False(Shown("unlockEmer") || Shown("ventana1"));
        Assert.True(Shown("locked"));
        Play("goGo");
        Assert.Equal("Bikes", Scene);
        Assert.Equal(-1, PlayerPrefs.GetInt("rider2block", -1));
    }

    [Fact]
    public void LeavingSettingsWithEscapeStoresNothing()
    {
        Open("Settings");
        // Both toggles are dropped on esc: the globals stay true and neither key is stored.
        Play("onSound", "onVib", "esc");
        Assert.Equal("Menu", Scene);
        Assert.True(GlobalVars.sound && GlobalVars.vib);
        Assert.Equal(-1, PlayerPrefs.GetInt("sound", -1));
        Assert.Equal(-1, PlayerPrefs.GetInt("vib", -1));
    }
}
