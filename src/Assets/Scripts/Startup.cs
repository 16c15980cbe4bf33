/*
 * Builds the object graph and returns the canvas: a camera, a music manager with named empty
 * clips, an inactive Resources root holding the pawn, level manager, force button and tile
 * templates, and a canvas of panels whose buttons call GameManager methods. Resources.Load finds
 * the templates there by path, and Instantiate turns them into live root objects. Private fields
 * are set by reflection through Fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using System.Reflection;

// The start: builds in code what Unity's scene and prefabs hold, with blank placeholder art and sound.
public static class Startup
{
    static readonly string[] switchedTiles = { "LogTrapPrefab", "SpikeTrapPrefab", "WaterWallLeft", "WaterWallRight" };
    static readonly string[] otherTiles = { "EmptyTilePrefab", "RoadPrefab", "WallPrefab", "TemplePrefab", "WallTurnLeft", "WallTurnRight", "WaterPrefab" };

    // Returns the UI canvas, whose panels the host shows and whose buttons it clicks.
    public static GameObject Load()
    {
        var camera = new GameObject("Main Camera");
        // Turns the camera's forward from (0,0,1) to (0,-1,0), so it looks straight down.
        camera.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);

        var music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.audioSource = music.gameObject.AddComponent<AudioSource>();
        music.introMusic = Clip("introMusic");
        music.fireMusic = Clip("fireMusic");
        music.waterMusic = Clip("waterMusic");
        music.successMusic = Clip("successMusic");
        music.failMusic = Clip("failMusic");

        var resources = new GameObject("Resources");
        // Deactivated before any child is added, so AddComponent's wake step skips every template
        // and their Awake waits for a clone; the children keep their own active flag, so clones
        // made as new roots are active.
        resources.SetActive(false);
        var pawn = Child("Pawn", resources).AddComponent<PawnScript>();
        var model = Child("Model", pawn.gameObject);
        model.AddComponent<Renderer>().sharedMaterial = new Material();
        // The pawn refers to its own Model child; cloning switches references into the copied tree
        // to the copies, so each cloned pawn drives its own model.
        pawn.modelTransform = model.transform;
        pawn.pawnEnters = new[] { Clip("pawnEnters") };
        pawn.pawnExits = new[] { Clip("pawnExits") };
        pawn.pawnDies = new[] { Clip("pawnDies") };
        var levelManager = Child("LevelManager", resources).AddComponent<LevelManager>();
        levelManager.pawnPrefab = pawn;
        var forceButton = Child("ForceButton", resources).AddComponent<ForceButtonScript>();
        Fill(forceButton, ("image", forceButton.gameObject.AddComponent<Image>()), ("button", forceButton.gameObject.AddComponent<Button>()));
        var prefabs = Child("Prefabs", resources);
        foreach (var name in otherTiles.Concat(switchedTiles))
        {
            var tile = Child(name, prefabs);
            var renderer = tile.AddComponent<Renderer>();
            renderer.sharedMaterial = new Material();
            // Only the four switchable tiles get an Animator; the rest have null set explicitly.
            var animator = switchedTiles.Contains(name) ? tile.AddComponent<Animator>() : null;
            Fill(tile.AddComponent<TileScript>(), ("renderer", renderer), ("animator", animator));
        }
        Child("BurningParticles", prefabs).AddComponent<ParticleSystem>();

        var canvas = new GameObject("Canvas");
        // GameManager is an active root, so any Awake it has runs inside this AddComponent, before
        // Fill below sets its fields; its Start comes only at the first Host.Frame, after Load
        // returns.
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        // Splash is a plain child, not a Panel, so it stays active and is the screen shown first;
        // clicking it calls RemoveSplashScreenNow.
        var splash = Child("Splash", canvas);
        splash.AddComponent<Button>().onClick.AddListener(game.RemoveSplashScreenNow);
        var mainMenu = Panel("MainMenu", canvas, ("Play", game.StartGame), ("Level0", () => game.LoadLevel(0)),
            ("Level1", () => game.LoadLevel(1)), ("Quit", game.ExitGame));
        var levelUI = Panel("LevelUI", canvas);
        game.safePilgrims = Child("Safe", levelUI).AddComponent<Text>();
        game.alivePilgrims = Child("Alive", levelUI).AddComponent<Text>();
        var forcePanel = Child("ForcePanel", levelUI).AddComponent<ForcePanelScript>();
        Fill(forcePanel, ("grid", forcePanel.gameObject.AddComponent<GridLayoutGroup>()), ("buttonPrefab", forceButton));
        Fill(game, ("forcePanel", forcePanel), ("levelManagerPrefab", levelManager), ("levelUI", levelUI),
            ("menuPause", Panel("Pause", canvas, ("Resume", () => game.PauseGame(false)), ("Restart", game.ResetLevel), ("Exit", game.ExitLevel))),
            ("menuLevelFail", Panel("LevelFailed", canvas, ("Retry", game.ResetLevel), ("Exit", game.ExitLevel))),
            ("menuLevelDone", Panel("LevelDone", canvas, ("Next", game.NextLevel), ("Exit", game.ExitLevel))),
            ("mainMenu", mainMenu), ("splashScreen", splash), ("credits", Panel("Credits", canvas)),
            ("mainCamera", camera.AddComponent<Camera>()), ("fireAudio", Clip("fireAudio")), ("waterAudio", Clip("waterAudio")),
            ("buttonEffectAudio", game.gameObject.AddComponent<AudioSource>()));
        return canvas;
    }

    static GameObject Child(string name, GameObject parent)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static GameObject Panel(string name, GameObject canvas, params (string name, UnityAction action)[] buttons)
    {
        var panel = Child(name, canvas);
        // These buttons are named after their labels and have no Image, so the host's Label falls
        // back to the GameObject name; the panel itself starts hidden.
        foreach (var button in buttons) Child(button.name, panel).AddComponent<Button>().onClick.AddListener(button.action);
        panel.SetActive(false);
        return panel;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // Sets serialized fields, private ones too, as Unity's loader does.
    static void Fill(object target, params (string name, object value)[] fields)
    {
        // A name that matches no field makes GetField return null and the call throw; private
        // fields are found only where declared on the target's own type, not on its base classes.
        foreach (var field in fields)
            target.GetType().GetField(field.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, field.value);
    }
}
