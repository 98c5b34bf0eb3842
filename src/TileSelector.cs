/*
 * Turns mouse input over the tile map into hover and selection changes. Each frame, unless the
 * pointer is over UI, it raycasts under the cursor and moves the hover highlight. A click counts
 * only when the press and the release land on the same tile, or both on empty space. On such a
 * release the old selection is dropped and a new one is built. The result goes to SelectionManager
 * and to the ambient audio.
 */
using Assets.Scripts.Entities.TileControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(TileAmbientAudio))]
public class TileSelector : MonoBehaviour
{
    // 'null' = empty tile
    private BaseTileController hoverTile;
    /// <summary>
    /// The tile under the cursor at mouse-down. It is reset after every release, so a click can't
    /// carry over from an earlier press.
    /// </summary>
    private BaseTileController potentialSelected;
    private Camera mainCamera;
    private List<BaseTileController> selectedTiles = new List<BaseTileController>();

    public SelectionManager SelectionManager;
    private TileAmbientAudio AmbientAudio;
    private EventSystem eventSystem;

    public void Update()
    {
        // No input if the mouse hovers over ui
        if (this.eventSystem.IsPointerOverGameObject())
        {
            // The highlight is cleared when the pointer moves onto UI, so it doesn't stay lit
            // underneath.
            if (this.hoverTile != null)
            {
                this.hoverTile.UpdateHover(false);
                this.hoverTile = null;
            }
            return;
        }

        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
        BaseTileController tileController = hit.collider?.GetComponent<BaseTileController>();

        // Hover
        if (tileController != this.hoverTile)
        {
            this.hoverTile?.UpdateHover(false);
            this.hoverTile = tileController;
            // Only populated tiles light up; an empty tile gets UpdateHover(false).
            this.hoverTile?.UpdateHover(this.hoverTile?.TileInfo.TotalPopulation > 0);
        }

        // Selection
        if (Input.GetMouseButtonDown(0))
        {
            potentialSelected = tileController;
        }
        
        if (Input.GetMouseButtonUp(0))
        {
            // A press on one tile and a release on another counts as no click.
            if (tileController == potentialSelected )
            {
                // Every currently selected tile is deselected before the list is rebuilt.
                selectedTiles?.ForEach(tile => tile.UpdateIsSelected(false));

                  // empty tile
                if (tileController == null)
                {
                    this.selectedTiles.Clear();
                }
                // not empty, not already selected
                else if (!this.selectedTiles.Contains(tileController))
                {
                    this.selectedTiles.Clear();
                    // Clicking an unpopulated tile just leaves the selection empty.
                    if (tileController.TileInfo.TotalPopulation > 0)
                    {
                        this.selectedTiles.Add(tileController);

                        // This is an exact type check, so a subclass of CityController would not
                        // pull in its neighbouring cities.
                        if (tileController.GetType() == typeof(CityController))
                        {
                            solveCity((CityController) tileController, this.selectedTiles);
                        }
                    }
                }
                // not empty, already selected
                else
                {
                    // Clicking any tile of the current selection, such as one city of a selected
                    // city group, clears the whole selection.
                    this.selectedTiles.Clear();
                }

                selectedTiles?.ForEach(tile => tile.UpdateIsSelected(true));

                this.SelectionManager.UpdateSelectedTiles(this.selectedTiles);
                // An empty selection yields the TileType value 0.
                TileType tileType = (TileType) (selectedTiles?.Select(e => e.Type).FirstOrDefault() ?? 0);
                AmbientAudio.SetAmbientFor(tileType);
            }

            potentialSelected = null;
        }

    }

    void Awake()
    {
        AmbientAudio = GetComponent<TileAmbientAudio>();
    }

    /// <summary>
    /// Breadth-first flood fill over adjacent City tiles. The visited set keeps each city from
    /// being added twice, and the start tile, already in the list, is not added again.
    /// </summary>
    private void solveCity(
        BaseTileController newController, 
        List<BaseTileController> selectedTiles)
    {
        var toVisit = new Queue<BaseTileController>(new BaseTileController[] { newController });
        var visited = new HashSet<BaseTileController>();

        while(toVisit.Count > 0) {
            var currentController = toVisit.Dequeue();
            if (visited.Contains(currentController)) {
                continue;
            }

            if (currentController != newController)
            {
                selectedTiles.Add(currentController);
            }
            visited.Add(currentController);
            // Only City neighbours are enqueued, so the fill stops at other tile types. Tiles
            // already visited may be enqueued again, but the check at dequeue skips them.
            foreach (var neighbour in currentController.Neighbours.GetAllNeighbours(TileType.City)) {
                toVisit.Enqueue(neighbour);
            }
        }
    }

    private void Start() 
    {
        // Cached once; Unity runs Start before this object's first Update.
        this.mainCamera = Camera.main;
        this.eventSystem = EventSystem.current;
    }
}
