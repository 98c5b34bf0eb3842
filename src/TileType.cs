/// <summary>
/// Terrain kinds for tiles; None is the default value, 0.
/// </summary>
public enum TileType
{
    None,
    City,
    Field,
    Forest,
    Meadow,
    Village,
    Water,
}
