/*
 * A tile type that keeps the base tile's behaviour unchanged.
 */
using UnityEngine;

public class ForestController : BaseTileController
{
}
