/*
 * An asset holding the Tilemap tile assets for each terrain kind. TileGenerator maps each one to a
 * prefab and a TileType.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(fileName = "TilesDefinition", menuName = "Disinformation/TilesDefinition", order = 1)]
public partial class TilesDefinition: ScriptableObject
{
    public TileBase Field;
    public TileBase Forest;
    public TileBase Water;
    public TileBase Meadow;

    public TileBase Village;
    public TileBase City;
}
