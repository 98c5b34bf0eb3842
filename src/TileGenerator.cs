using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Holds the tile asset set used for this Tilemap.
/// </summary>
[RequireComponent(typeof(Tilemap))]
public class TileGenerator : MonoBehaviour
{
   public TilesDefinition Tiles;

    /// <summary>
    /// Replaces every cell of the Tilemap with its type's prefab and links the neighbours. Done in
    /// Awake so that TileHeatMapper's Awake, which comes after it, finds the tiles.
    /// </summary>
    private void Awake()
    {
        var tilemap = this.GetComponent<Tilemap>();
        var prefabs = new Dictionary<TileBase, (BaseTileController prefab, TileType type)>
        {
            { this.Tiles.City, (this.Tiles.CityPrefab, TileType.City) },
            { this.Tiles.Field, (this.Tiles.FieldPrefab, TileType.Field) },
            { this.Tiles.Forest, (this.Tiles.ForestPrefab, TileType.Forest) },
            { this.Tiles.Meadow, (this.Tiles.MeadowPrefab, TileType.Meadow) },
            { this.Tiles.Village, (this.Tiles.VillagePrefab, TileType.Village) },
            { this.Tiles.Water, (this.Tiles.WaterPrefab, TileType.Water) },
        };
        var tiles = new Dictionary<Vector3Int, BaseTileController>();

        foreach (var cell in tilemap.cellBounds.allPositionsWithin)
        {
            var tileBase = tilemap.GetTile(cell);
            if (tileBase == null || !prefabs.TryGetValue(tileBase, out var entry))
            {
                continue;
            }

            var tile = Instantiate(entry.prefab, this.transform);
            tile.transform.position = tilemap.GetCellCenterWorld(cell);
            tile.Type = entry.type;
            tile.GenerateInitialTileInfo();
            tiles[cell] = tile;
        }

        foreach (var pair in tiles)
        {
            var cell = pair.Key;
            // Odd rows are shifted half a cell to the right, so their diagonal neighbours start one
            // column further right.
            var left = (cell.y & 1) == 0 ? cell.x - 1 : cell.x;
            pair.Value.Neighbours = new TileNeighbours
            {
                TopLeft = tiles.GetValueOrDefault(new Vector3Int(left, cell.y + 1, cell.z)),
                TopRight = tiles.GetValueOrDefault(new Vector3Int(left + 1, cell.y + 1, cell.z)),
                MiddleLeft = tiles.GetValueOrDefault(new Vector3Int(cell.x - 1, cell.y, cell.z)),
                MiddleRight = tiles.GetValueOrDefault(new Vector3Int(cell.x + 1, cell.y, cell.z)),
                BottomLeft = tiles.GetValueOrDefault(new Vector3Int(left, cell.y - 1, cell.z)),
                BottomRight = tiles.GetValueOrDefault(new Vector3Int(left + 1, cell.y - 1, cell.z)),
            };
        }
    }
}
