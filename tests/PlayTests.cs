/*
 * Plays the game end to end through its UI. Each test clears the host, loads Startup's scene,
 * advances time in 0.1 s frames and clicks buttons picked by label. It then checks which top-level
 * panels are active, the goal counters, tiles, pilgrims, music and the sounds printed to the
 * console. A button's label is its sprite name, falling back to its object name, so a force
 * button's label changes when its sprite is swapped. The tests reach the game through static
 * singletons, so each test depends on the constructor clearing the host first.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game played as a player would: Startup's scene, frames of 0.1 s, clicks on the buttons by their labels.
// Times are seconds after the level was loaded.
public class PlayTests
{
    /// <summary>
    /// Root of the loaded scene; its direct children are the panels that Panels reports. A test
    /// that reloads the scene must reassign it.
    /// </summary>
    GameObject canvas;
    /// <summary>
    /// Collects everything written to the console after construction, such as the "Sound: ..."
    /// lines that tests look for.
    /// </summary>
    readonly StringWriter heard = new StringWriter();

    /// <summary>
    /// The host is cleared before loading so that no object or singleton from an earlier test
    /// remains. The console is redirected only after loading, so output printed during the load is
    /// not captured.
    /// </summary>
    public PlayTests()
    {
        Host.Clear();
        canvas = Startup.Load();
        Console.SetOut(heard);
    }

    /// <summary>
    /// The frame count is seconds times ten, rounded, so Run(2.9f) runs 29 frames and Run(0.2f)
    /// runs 2. Rounding keeps a product like 28.999 from losing a frame.
    /// </summary>
    void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 10); frame++) Host.Frame(0.1f);
    }

    Button[] Buttons() => canvas.GetComponentsInChildren<Button>();

    static string Label(Button button) => button.GetComponent<Image>()?.sprite?.name ?? button.gameObject.name;

    string[] Labels() => Buttons().Select(Label).ToArray();

    /// <summary>
    /// Single throws when no button, or more than one, carries the label, so a wrong label fails
    /// the test at the click.
    /// </summary>
    void Click(string label) => Buttons().Single(b => Label(b) == label).onClick.Invoke();

    /// <summary>
    /// One frame follows the key press so that the game's per-frame input handling sees it.
    /// </summary>
    void Escape()
    {
        Host.Press(KeyCode.Escape);
        Run(0.1f);
    }

    /// <summary>
    /// Only direct children of the canvas that are themselves active count, and they are listed in
    /// child order.
    /// </summary>
    string[] Panels() => canvas.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name).ToArray();

    static string Safe => GameManager.Instance.safePilgrims.text;
    static string Alive => GameManager.Instance.alivePilgrims.text;
    static AudioSource Music => MusicManager.instance.audioSource;
    static PawnScript[] Pilgrims() => LevelManager.instance.gameObject.GetComponentsInChildren<PawnScript>();
    /// <summary>
    /// Positions are map coordinates: TileAt(0, 2) is column 0, row 2.
    /// </summary>
    static Tile TileAt(float x, float y) => GameManager.Instance.map.GetTile(new Vector2(x, y));
    /// <summary>
    /// The tests read a tile's on or off state from this colour: switched-off tiles show 0.5 grey
    /// at half alpha, and switched-on tiles show white.
    /// </summary>
    static Color ColorAt(float x, float y) => TileAt(x, y).script.GetComponent<Renderer>().material.color;
    static Color ColorOf(PawnScript pilgrim) => pilgrim.modelTransform.GetComponent<Renderer>().material.color;

    void Play(int level)
    {
        // The level buttons sit on the main menu, so the splash is clicked away first.
        Click("Splash");
        Click("Level" + level);
    }

    // Level 0: Water before the first pilgrim reaches the log trap, Fire before it reaches the spike trap.
    void WinLevel0()
    {
        // Water comes at 5 s and fire at 22 s, and the run ends at 36 s, when one pilgrim is
        // already safe.
        Play(0);
        Run(5);
        Click("waterButton");
        Run(17);
        Click("fireButton");
        Run(14);
    }

    [Fact]
    public void SplashGivesWayToTheMainMenuAfterThreeSecondsOrAClick()
    {
        Assert.Equal(new[] { "Splash" }, Panels());
        // At 2.9 s the splash still shows. At 3.1 s the main menu has replaced it.
        Run(2.9f);
        Assert.Equal(new[] { "Splash" }, Panels());
        Run(0.2f);
        Assert.Equal(new[] { "MainMenu" }, Panels());
        Assert.Equal("introMusic", Music.clip.name);
        Assert.True(Music.isPlaying);

        // The splash is already gone, so the scene is loaded again to check that a click skips the
        // wait.
        Host.Clear();
        canvas = Startup.Load();
        Click("Splash");
        Assert.Equal(new[] { "MainMenu" }, Panels());
    }

    [Fact]
    public void PlayAndTheLevelButtonsLoadTheLevelWithItsGoalCountersForcesAndCamera()
    {
        Click("Splash");
        Click("Play");
        Assert.Equal(new[] { "LevelUI" }, Panels());
        Assert.Equal("0/2", Safe); // a bare Exit: every pilgrim
        Assert.Equal("2", Alive);
        Assert.Equal(new[] { "fireButton", "waterButton" }, Labels());
        Assert.Equal(24, GameManager.Instance.map.Tiles.Count());
        Assert.Same(TileType.WallTile, TileAt(0, 2).Type); // the file's top line is the top row
        Assert.Same(TileType.FireTrap, TileAt(2, 1).Type);
        Assert.Equal("TemplePrefab(Clone)", TileAt(7, 1).script.gameObject.name);
        var camera = Camera.main.transform.position;
        // Level 0 is 8 by 3 tiles (24 in all), so the camera sits at half the width (4) and half
        // the height (1.5). Rounding to three places absorbs float error.
        Assert.Equal((4f, 12f, 1.5f), ((float)Math.Round(camera.x, 3), (float)Math.Round(camera.y, 3), (float)Math.Round(camera.z, 3)));

        // Pause, then Exit to the main menu, where the Level1 button is.
        Escape();
        Click("Exit");
        Click("Level1");
        Assert.Equal("0/1", Safe); // Exit1, though two pilgrims come
        Assert.Equal("1", Alive);
        Assert.Same(TileType.ObjectiveTile, TileAt(4, 5).Type);
        Assert.Same(TileType.WaterWallRight, TileAt(2, 6).Type);
    }

    [Fact]
    public void PilgrimsAppearOnTimeBadOnesDarkenedTurnAtWallsAndDieInAWall()
    {
        Play(1);
        // At 1.9 s no pilgrim exists. By 2.4 s the bad one has appeared at (0, 1), tinted red.
        Run(1.9f);
        Assert.Empty(Pilgrims());
        Run(0.5f);
        var bad = Pilgrims().Single();
        Assert.False(bad.isGood);
        Assert.Equal(new Vector2(0, 1), bad.PawnTile());
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), ColorOf(bad));

        // The level time is now 12.9 s.
        Run(10.5f);
        Assert.Equal(0, bad.Direction.x, 3); // turned left by the turning wall at (3, 1)
        Assert.Equal(1, bad.Direction.y, 3);
        var good = Pilgrims().Single(p => p.isGood);
        Assert.Equal(new Color(1, 1, 1, 1), ColorOf(good));

        Click("fireButton"); // the water wall at (2, 3) goes off and the bad pilgrim walks into it
        Run(8);
        Assert.Equal(3, Mathf.RoundToInt(bad.transform.position.z));
        Click("waterButton");
        Run(0.1f);
        // One frame after water switches the wall back on, the bad pilgrim standing in it is gone
        // and the good one remains.
        Assert.True(bad == null);
        Assert.True(good != null);
    }

    [Fact]
    public void ForcesSwitchTheTilesTheButtonsAndTheMusic()
    {
        Play(0);
        Click("fireButton");
        Assert.True(TileAt(2, 1).IsOn);
        Assert.False(TileAt(5, 1).IsOn);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), ColorAt(5, 1));
        Assert.False(TileAt(5, 1).script.GetComponent<Animator>().GetBool("IsOn"));
        // The particle field is non-public, so it is read by reflection.
        var fire = typeof(TileScript).GetField("particlesystem", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal("BurningParticles(Clone)", ((GameObject)fire.GetValue(TileAt(5, 1).script)).name);
        Assert.Equal(new[] { "fireButtonClick", "waterButton" }, Labels());
        Assert.Equal("fireMusic", Music.clip.name);
        Assert.Contains("Sound: fireAudio", heard.ToString());
        // The burning particles on the switched-off water tile are gone 1.1 s later.
        Run(1.1f);
        Assert.True((GameObject)fire.GetValue(TileAt(5, 1).script) == null);

        Click("waterButton");
        Assert.False(TileAt(2, 1).IsOn);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), ColorAt(2, 1));
        Assert.True(TileAt(5, 1).IsOn);
        Assert.Equal(new Color(1, 1, 1, 1), ColorAt(5, 1));
        Assert.Equal(new[] { "fireButton", "waterButtonClick" }, Labels());
        Assert.Equal("waterMusic", Music.clip.name);
    }

    [Fact]
    public void ATrapThatIsOnKillsAndTooFewGoodPilgrimsLeftLoses()
    {
        Play(0);
        // At 10.3 s both pilgrims are alive. By 10.8 s one has died, leaving fewer good pilgrims
        // than the goal needs.
        Run(10.3f);
        Assert.Equal(2, Pilgrims().Length);
        Assert.Equal("2", Alive);
        Run(0.5f); // the first pilgrim steps on the log trap
        Assert.Single(Pilgrims());
        Assert.Equal("1", Alive);
        Assert.Equal(new[] { "LevelFailed" }, Panels());
        Assert.Equal("failMusic", Music.clip.name);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GoodPilgrimsInTheTempleWinAndNextLoadsTheNextLevel()
    {
        WinLevel0();
        Assert.Equal("1/2", Safe);
        // At 39 s the second pilgrim reaches the temple, reaching the goal of 2/2.
        Run(3);
        Assert.Equal("2/2", Safe);
        Assert.Equal(new[] { "LevelDone" }, Panels());
        Assert.Contains("Sound: successMusic", heard.ToString());
        Assert.Equal(0, Time.timeScale);

        // Next loads level 1 (40 tiles) and sets the time scale back to 1.
        Click("Next");
        Assert.Equal(new[] { "LevelUI" }, Panels());
        Assert.Equal(1, GameManager.Instance.level);
        Assert.Equal(40, GameManager.Instance.map.Tiles.Count());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ABadPilgrimInTheTempleLoses()
    {
        Play(1);
        // Fire comes at 10 s, water at 31 s, and the level fails by 40.5 s.
        Run(10);
        Click("fireButton"); // the bad pilgrim leaves the ring through the water wall
        Run(21);
        Click("waterButton"); // and turns to the temple at the next one
        Run(9.5f);
        Assert.Equal(new[] { "LevelFailed" }, Panels());
        Assert.Equal("0/1", Safe);
        Assert.Equal("1", Alive);

        Escape(); // Esc on the result screen neither pauses nor lets the good pilgrim walk on to the temple
        Escape();
        Run(11);
        Assert.Equal(new[] { "LevelFailed" }, Panels());
        Assert.Equal("0/1", Safe);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeGoesOn()
    {
        Play(0);
        // Paused at 1 s. Five seconds of frames while paused spawn nothing. After resuming, the
        // first pilgrim appears within 2.5 s.
        Run(1);
        Escape();
        Assert.Equal(new[] { "LevelUI", "Pause" }, Panels());
        Assert.Equal(0, Time.timeScale);
        Run(5);
        Assert.Empty(Pilgrims());

        Escape();
        Assert.Equal(new[] { "LevelUI" }, Panels());
        Run(2.5f);
        Assert.Single(Pilgrims());

        Escape();
        Click("Resume");
        Assert.Equal(new[] { "LevelUI" }, Panels());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RetryAndRestartLoadTheLevelAfreshAndExitReturnsToTheMainMenu()
    {
        Play(0);
        // By 11 s the log trap has killed a pilgrim in level 0, so the failure screen with Retry
        // is showing.
        Run(11);
        Click("Retry");
        Run(0.1f);
        Assert.Equal(new[] { "LevelUI" }, Panels());
        Assert.Equal(("0/2", "2"), (Safe, Alive));
        Assert.Empty(Pilgrims());
        Assert.Equal(new[] { "fireButton", "waterButton" }, Labels());
        Assert.Equal(1, Time.timeScale);

        // Four seconds into the retried level, the pause menu's Restart also reloads it.
        Run(4);
        Escape();
        Click("Restart");
        Run(0.1f);
        Assert.Equal(new[] { "LevelUI" }, Panels());
        Assert.Empty(Pilgrims());

        Escape();
        Click("Exit");
        Assert.Equal(new[] { "MainMenu" }, Panels());
        // Leaving the level removes its LevelManager and brings back the intro music.
        Assert.True(LevelManager.instance == null);
        Assert.Equal("introMusic", Music.clip.name);
    }

    [Fact]
    public void QuitShowsTheCreditsAndQuitsThreeSecondsLater()
    {
        var quit = false;
        // The handler is subscribed before Quit is clicked. The flag must stay false at 2.9 s and
        // be true by 3.1 s.
        Application.quitting += () => quit = true;
        Click("Splash");
        Click("Quit");
        Assert.Contains("Credits", Panels());
        Run(2.9f);
        Assert.False(quit);
        Run(0.2f);
        Assert.True(quit);
    }
}
