/*
 * Adds nothing to the base tile. TileSelector checks for this exact type to select connected
 * cities together.
 */
using UnityEngine;

public class CityController : BaseTileController
{
}
