using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static player loop, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scenes with its own typed commands.</summary>
static class Play
{
    public static void Menu(int seed = 1)
    {
        Random.InitState(seed);
        Player.Start();
    }

    /// <summary>A new game with the help panel closed and the clock running.</summary>
    public static void NewGame(int seed = 1)
    {
        Menu(seed);
        Run("press NewGame", "key Escape");
    }

    public static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Player.Run(line);
        }
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static Button Button(string name) => Object.FindObjectsOfType<Button>().SingleOrDefault(b => b.name == name);

    public static string Text(string name) => Object.FindObjectsOfType<Text>().Single(t => t.name == name).text;

    public static BaseTileController Tile(int column, int row)
    {
        var centre = Find<Tilemap>().GetCellCenterWorld(new Vector3Int(column, row, 0));
        return Object.FindObjectsOfType<BaseTileController>().Single(t => t.transform.position.Equals(centre));
    }

    public static void SetShares(BaseTileController tile, float disinformed, float sceptic)
    {
        foreach (var group in tile.TileInfo.AllPopulationGroups)
        {
            group.DisinformedPercentage = disinformed;
            group.ScepticPercentage = sceptic;
        }
    }

    public static void SetSharesEverywhere(float disinformed, float sceptic)
    {
        foreach (var tile in Object.FindObjectsOfType<BaseTileController>())
        {
            SetShares(tile, disinformed, sceptic);
        }
    }

    /// <summary>Selects a field tile and opens the campaign dialog on it.</summary>
    public static void OpenCampaign(int column = 3, int row = 2) => Run($"click {column} {row}", "press NewCampaign");
}
