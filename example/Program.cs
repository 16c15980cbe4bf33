/*
 * Startup.Load builds the scene and returns its canvas, and a background thread queues what the
 * user types. Each pass of the main loop handles queued lines first, then advances one frame by
 * the real time elapsed, then renders the canvas's active panels and, once a level exists, the
 * tile map as text. The loop runs until Application.quitting fires.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// The console host: it runs the game's frames in real time, turns typed lines into clicks and the Escape key,
// and prints the screen whenever it changes.
class Program
{
    /// <summary>
    /// Maps each tile prefab's name to its map character; a tile whose Prefab is not a key here
    /// makes Screen throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<string, char> symbols = new Dictionary<string, char>
    {
        ["EmptyTilePrefab"] = ' ', ["RoadPrefab"] = '.', ["WallPrefab"] = '#', ["WaterPrefab"] = '~', ["TemplePrefab"] = 'T',
        ["WallTurnLeft"] = '<', ["WallTurnRight"] = '>', ["LogTrapPrefab"] = 'F', ["SpikeTrapPrefab"] = 'S',
        ["WaterWallLeft"] = 'L', ["WaterWallRight"] = 'R',
    };
    const string legend = "Map: . road  # wall  ~ water  T temple  < > walls that turn pilgrims left and right  F log trap (on with Fire)\n"
        + "     S spike trap (on with Water)  L R water walls that turn left and right (on with Water)  lower case: off\n"
        + "     G good pilgrim  B bad pilgrim";

    static void Main()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        var canvas = Startup.Load();
        var typed = new ConcurrentQueue<string>();
        // Console.ReadLine blocks, so reading runs on its own thread and hands lines over through
        // the concurrent queue; IsBackground lets the process end when Main returns even while a
        // read is pending.
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;) typed.Enqueue(line.Trim());
        }) { IsBackground = true }.Start();
        Console.WriteLine("Type a button's label to click it, or esc to press Escape.");
        var clock = Stopwatch.StartNew();
        var last = TimeSpan.Zero;
        string shown = null;
        var legendShown = false;
        while (!quit)
        {
            // Input is drained before the frame, so an Escape press made by Type lands in the down
            // set of the very next Host.Frame.
            Thread.Sleep(33);
            while (typed.TryDequeue(out var line)) Type(canvas, line);
            var now = clock.Elapsed;
            Host.Frame((float)(now - last).TotalSeconds);
            last = now;
            var screen = Screen(canvas);
            if (screen == shown) continue;
            // The legend is printed once, just before the first changed screen that has a level
            // loaded.
            if (!legendShown && LevelManager.instance != null) Console.WriteLine(legend);
            legendShown |= LevelManager.instance != null;
            Console.WriteLine(shown = screen);
        }
    }

    static string Label(Button button) => button.GetComponent<Image>()?.sprite?.name ?? button.gameObject.name;

    static void Type(GameObject canvas, string line)
    {
        var buttons = canvas.GetComponentsInChildren<Button>();
        // Labels compare ignoring case, and with duplicate labels the first in hierarchy order
        // wins; esc is tested first, so a button labelled esc cannot be clicked.
        var button = buttons.FirstOrDefault(b => Label(b).Equals(line, StringComparison.OrdinalIgnoreCase));
        if (line.Equals("esc", StringComparison.OrdinalIgnoreCase)) Host.Press(KeyCode.Escape);
        else if (button == null) Console.WriteLine("You can type: " + string.Join(", ", buttons.Select(Label).Append("esc")));
        else
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                // A listener's exception is logged instead of escaping, so the host loop keeps
                // running.
                UnityEngine.Debug.LogError(e.Message);
            }
        }
    }

    static string Screen(GameObject canvas)
    {
        var screen = new StringBuilder("----\n");
        foreach (Transform panel in canvas.transform)
        {
            if (!panel.gameObject.activeSelf) continue;
            screen.Append("[" + panel.gameObject.name + "]");
            foreach (var text in panel.gameObject.GetComponentsInChildren<Text>()) screen.Append($"  {text.gameObject.name}: {text.text}");
            foreach (var button in panel.gameObject.GetComponentsInChildren<Button>()) screen.Append($"  <{Label(button)}>");
            screen.AppendLine();
        }
        if (LevelManager.instance == null) return screen.ToString();
        // The map text needs the tiles to fill a full rectangle with x from 0 to width-1: they are
        // ordered top row (largest y) first, left to right, then cut every width characters.
        var tiles = GameManager.Instance.map.Tiles.ToList();
        var width = (int)tiles.Max(t => t.Position.x) + 1;
        var rows = tiles.OrderByDescending(t => t.Position.y).ThenBy(t => t.Position.x)
            .Select(t => t.IsOn ? symbols[t.Type.Prefab] : char.ToLower(symbols[t.Type.Prefab])).ToArray();
        foreach (var pilgrim in LevelManager.instance.gameObject.GetComponentsInChildren<PawnScript>())
        {
            var tile = pilgrim.PawnTile();
            // Rows count from the top. Example: 12 tiles of width 4 make 3 rows, so a pilgrim on
            // tile (2,0) goes to index (3-1-0)*4+2 = 10, the third character of the bottom line.
            rows[(rows.Length / width - 1 - (int)tile.y) * width + (int)tile.x] = pilgrim.isGood ? 'G' : 'B';
        }
        for (int row = 0; row < rows.Length; row += width) screen.AppendLine("  " + new string(rows, row, width));
        return screen.ToString();
    }
}
