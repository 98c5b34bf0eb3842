/*
 * A water tile, whose setup zeroes all six groups. With no people, it skips growth, never lights
 * up on hover and can't be selected.
 */
using UnityEngine;

public class WaterController : BaseTileController
{
    /// <summary>
    /// Unlike the base version, this keeps the existing TileInfo and sets only the people counts,
    /// without drawing random values.
    /// </summary>
    public override void GenerateInitialTileInfo()
    {
        this.TileInfo.DestituteClass.NumberOfPeople = 0;
        this.TileInfo.EmergingCosmopolitanClass.NumberOfPeople = 0;
        this.TileInfo.EstabilishedMiddleClass.NumberOfPeople = 0;
        this.TileInfo.LocalConnectionsClass.NumberOfPeople = 0;
        this.TileInfo.ThreatenedClass.NumberOfPeople = 0;
        this.TileInfo.TraditionalWorkingClass.NumberOfPeople = 0;
    }
}
