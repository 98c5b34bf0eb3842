/*
 * Shared holder for the single selected tile and the current multi-tile selection. Other
 * components read both fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectionManager : MonoBehaviour
{
    [NonSerialized]
    public BaseTileController SelectedTile;

    [NonSerialized]
    public List<BaseTileController> MultipleSelectedTiles;

    private void Start()
    {
    }
    private void Update()
    {
    }

    public void UpdateSelectedTiles(List<BaseTileController> tiles)
    {
        // The list is stored by reference, so the caller's later changes to it show here too.
        this.MultipleSelectedTiles = tiles;

        foreach (var baseTileController in tiles)
        {
            Debug.Log("Selected tile: " + baseTileController, baseTileController);
        }
    }
}
