using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Holds the tile asset set used for this Tilemap.
/// </summary>
[RequireComponent(typeof(Tilemap))]
public class TileGenerator : MonoBehaviour
{
   public TilesDefinition Tiles;
}
