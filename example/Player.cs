/*
 * Drives the stub engine from typed text and prints what it shows. Start registers the scenes,
 * queues scene 0 and runs frames. Run turns one command into input fields on EngineHost and then
 * runs one or more frames. Screen walks the active object tree into indented lines. Input must be
 * set before the Step meant to see it, because Frame clears the one-frame fields when it ends.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Scripts.Entities.Map;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: starts scene 0, turns typed commands into input and frames, and prints
/// the screen as text.
/// </summary>
public static class Player
{
    /// <summary>
    /// Seconds of game time per frame at scale 1, that is 50 frames a second.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Start()
    {
        Scenes.Register();
        EngineHost.QuitRequested = false;
        EngineHost.MousePosition = new Vector3(-100f, -100f, 0f);
        SceneManager.LoadScene(0);
        Step();
        // Set only after the first Step, so those first frames run at whatever scale
        // Time.timeScale already held.
        Time.timeScale = 1f;
    }

    /// <summary>One frame; after a scene load, also the new scene's first frame, as it is first shown.</summary>
    private static void Step()
    {
        // True means a scene was loaded at the end. Loading only sends Awake and OnEnable, so this
        // second frame gives the new scene its Start and first Update.
        if (EngineHost.Frame(FrameTime))
        {
            EngineHost.Frame(FrameTime);
        }
    }

    public static void Run(string line)
    {
        // Runs of spaces are harmless, and a blank line gives no words, hence the null case below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "press" when words.Length == 2:
                Press(words[1]);
                break;
            // Both numbers must parse, or the line falls to default. Button down and up go in two
            // separate frames, after PointAt has moved the pointer; with no map, nothing is sent.
            case "click" when words.Length == 3 && int.TryParse(words[1], out var column) && int.TryParse(words[2], out var row):
                if (PointAt(column, row))
                {
                    EngineHost.MouseButtonDown = true;
                    Step();
                    EngineHost.MouseButtonUp = true;
                    Step();
                }
                break;
            // Only moves the pointer and runs one frame, with no button flag set.
            case "hover" when words.Length == 3 && int.TryParse(words[1], out var column) && int.TryParse(words[2], out var row):
                if (PointAt(column, row))
                {
                    Step();
                }
                break;
            // The name must match a KeyCode member; the key counts as released for one frame.
            case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key):
                EngineHost.KeyUp = key;
                Step();
                break;
            // Invariant culture keeps the decimal point fixed. 1 gives 50 frames and 0.1 gives 5;
            // anything under half a frame, or negative, runs none.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--)
                {
                    Step();
                }
                break;
            case "show":
                Console.Write(Screen());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    private static void Press(string name)
    {
        // Takes the first Button whose object has that name, so names shown on screen should be
        // unique.
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            Console.WriteLine("no button " + name + " on the screen");
            return;
        }
        // One frame to move the pointer onto the button, then one to click it.
        EngineHost.PointerOverUI = true;
        Step();
        // The trigger's callbacks run even when the button isn't interactable; only onClick is
        // held back.
        var trigger = button.GetComponent<EventTrigger>();
        trigger?.pointerEnter?.Invoke();
        trigger?.pointerClick?.Invoke();
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
        else
        {
            Console.WriteLine(name + " can't be pressed");
        }
        // Set again because the first Step cleared it.
        EngineHost.PointerOverUI = true;
        Step();
    }

    private static bool PointAt(int column, int row)
    {
        var tilemap = UnityEngine.Object.FindObjectOfType<Tilemap>();
        if (tilemap == null)
        {
            Console.WriteLine("no map on the screen");
            return false;
        }
        EngineHost.MousePosition = tilemap.GetCellCenterWorld(new Vector3Int(column, row, 0));
        return true;
    }

    public static string Screen()
    {
        var text = new StringBuilder();
        foreach (var root in EngineHost.Roots)
        {
            Describe(root, 0, text);
        }
        return text.ToString();
    }

    private static void Describe(GameObject o, int depth, StringBuilder text)
    {
        // Skipping an inactive object also skips its whole subtree.
        if (!o.activeSelf)
        {
            return;
        }
        var pad = new string(' ', depth * 2);
        var label = o.GetComponent<Text>();
        var button = o.GetComponent<Button>();
        var image = o.GetComponent<Image>();
        var bar = o.GetComponent<IndicatorFillPercentageUI>();
        var audio = o.GetComponent<AudioSource>();
        var tilemap = o.GetComponent<Tilemap>();
        var caption = o.transform.childCount > 0 ? o.transform.GetChild(0).GetComponent<Text>() : null;
        // Text under a button is left out here, because the button's own line shows it as a
        // caption, taken from the button's first child.
        if (label != null && o.transform.parent?.GetComponent<Button>() == null)
        {
            text.AppendLine($"{pad}{o.name}: {label.text}");
        }
        if (button != null)
        {
            // White, the default, prints nothing, so only tinted buttons show a colour.
            var colour = image != null && !image.color.Equals(Color.white) ? " " + Hex(image.color) : "";
            text.AppendLine($"{pad}[{o.name}]{(caption == null ? "" : " " + caption.text)}{(button.interactable ? "" : " (can't be pressed)")}{colour}");
        }
        else if (image != null && image.enabled)
        {
            text.AppendLine($"{pad}image {o.name}: {image.sprite?.name} {Hex(image.color)}");
        }
        if (bar != null)
        {
            text.AppendLine($"{pad}bar {o.name}: {Math.Round(bar.RepresentedValue * 100)}%");
        }
        if (audio != null)
        {
            Sounds(o.name, audio, pad, text);
        }
        if (tilemap != null)
        {
            DescribeMap(tilemap, pad, text);
            return;
        }
        for (int i = 0; i < o.transform.childCount; i++)
        {
            Describe(o.transform.GetChild(i).gameObject, depth + 1, text);
        }
    }

    private static void Sounds(string name, AudioSource audio, string pad, StringBuilder text)
    {
        if (audio.isPlaying)
        {
            text.AppendLine($"{pad}sound {name}: {audio.clip.name}");
        }
        foreach (var clip in audio.oneShots)
        {
            text.AppendLine($"{pad}sound {name}: {clip.name} (one shot)");
        }
    }

    /// <summary>Each cell: terrain, people, disinformed and sceptic shares, highlight and heat colour.</summary>
    private static void DescribeMap(Tilemap tilemap, string pad, StringBuilder text)
    {
        var tiles = Enumerable.Range(0, tilemap.transform.childCount)
            .Select(i => tilemap.transform.GetChild(i).GetComponent<BaseTileController>())
            .Where(tile => tile != null)
            .ToList();
        var bounds = tilemap.cellBounds;
        // Both loops treat the bounds' max as exclusive; rows are printed from the top down.
        for (int row = bounds.max.y - 1; row >= bounds.min.y; row--)
        {
            var cells = Enumerable.Range(bounds.min.x, bounds.max.x - bounds.min.x).Select(column =>
            {
                var centre = tilemap.GetCellCenterWorld(new Vector3Int(column, row, 0));
                // A tile belongs to the cell whose centre equals its position exactly.
                var tile = tiles.FirstOrDefault(t => t.transform.position.Equals(centre));
                if (tile == null)
                {
                    return "-";
                }
                var select = tile.GetComponent<TileSelectController>();
                // With the selection sprite off there is no mark; when it is on, its colour tells
                // hover (HoverColor) from selected.
                var highlight = !select.SelectSpriteRenderrer.enabled ? ""
                    : select.SelectSpriteRenderrer.color.Equals(select.HoverColor) ? " hover" : " selected";
                var heat = select.HeatSpriteRenderrer.enabled ? Hex(select.HeatSpriteRenderrer.color) : "no heat";
                var info = tile.TileInfo;
                return $"{tile.Type} {info.TotalPopulation} d{Math.Round(info.DisinformedPercentage * 100)}% s{Math.Round(info.SkepticsPercentage * 100)}% {heat}{highlight}";
            });
            // Odd rows get three extra spaces so they print offset from even rows.
            text.AppendLine($"{pad}row {row}: {((row & 1) == 1 ? "   " : "")}{string.Join(" | ", cells)}");
        }
        foreach (var tile in tiles)
        {
            Sounds($"tile {tile.name} at ({tile.transform.position.x}, {tile.transform.position.y})", tile.GetComponent<AudioSource>(), pad, text);
        }
    }

    /// <summary>
    /// Zero alpha prints as clear. Otherwise alpha is dropped and each channel is scaled to 0–255
    /// and rounded, so (1, 0.8, 0) gives #FFCC00.
    /// </summary>
    private static string Hex(Color c) => c.a == 0f ? "clear" : $"#{(int)Math.Round(c.r * 255):X2}{(int)Math.Round(c.g * 255):X2}{(int)Math.Round(c.b * 255):X2}";
}
