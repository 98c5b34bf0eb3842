/*
 * Shows disinformed and sceptic shares per population class for the selection. Each frame the
 * controls are hidden while no tile is selected. Otherwise, each of the six class indicators gets
 * both shares, averaged over MultipleSelectedTiles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TileUI : MonoBehaviour
{
    public GameObject ControlsUI;

    private SelectionManager selectionManager;

    public ResourceIndicator DestituteIndicator;
    public ResourceIndicator CosmopolitanIndicator;
    public ResourceIndicator EstabilishedIndicator;
    public ResourceIndicator ThreathenedIndicator;
    public ResourceIndicator TraditionalIndicator;
    public ResourceIndicator LocalConnectionsIndicator;

    private void Start()
    {
        this.selectionManager = FindObjectOfType<SelectionManager>();

        this.UpdateUI();
    }

    private void Update()
    {
        this.UpdateUI();
    }

    private void UpdateUI()
    {
        var selectedTile = this.selectionManager.SelectedTile;

        // Visibility follows SelectedTile, while the figures below are read from
        // MultipleSelectedTiles.
        this.ControlsUI.SetActive(selectedTile != null);

        if (selectedTile == null)
        {
            return;
        }
        var selectedTiles = this.selectionManager.MultipleSelectedTiles;

        // Each call passes the disinformed share for the main fill and the sceptic share for the
        // secondary fill.
        this.DestituteIndicator.SetPopulationPercentages(this.GetGroupPercentage(selectedTiles, true, PopulationClass.DestituteClass),
            this.GetGroupPercentage(selectedTiles, false, PopulationClass.DestituteClass));
        this.LocalConnectionsIndicator.SetPopulationPercentages(this.GetGroupPercentage(selectedTiles, true, PopulationClass.LocalConnectionsClass),
            this.GetGroupPercentage(selectedTiles, false, PopulationClass.LocalConnectionsClass));
        this.CosmopolitanIndicator.SetPopulationPercentages(this.GetGroupPercentage(selectedTiles, true, PopulationClass.EmergingCosmopolitanClass),
            this.GetGroupPercentage(selectedTiles, false, PopulationClass.EmergingCosmopolitanClass));
        this.EstabilishedIndicator.SetPopulationPercentages(this.GetGroupPercentage(selectedTiles, true, PopulationClass.EstabilishedMiddleClass),
            this.GetGroupPercentage(selectedTiles, false, PopulationClass.EstabilishedMiddleClass));
        this.TraditionalIndicator.SetPopulationPercentages(this.GetGroupPercentage(selectedTiles, true, PopulationClass.TraditionalWorkingClass),
            this.GetGroupPercentage(selectedTiles, false, PopulationClass.TraditionalWorkingClass));
        this.ThreathenedIndicator.SetPopulationPercentages(this.GetGroupPercentage(selectedTiles, true, PopulationClass.ThreatenedClass),
            this.GetGroupPercentage(selectedTiles, false, PopulationClass.ThreatenedClass));
    }

    /// <summary>
    /// Sums NumberOfPeople divided by groupsPopulation times the share for each tile's group of the
    /// given class, weighting groups by size. The boolean picks DisinformedPercentage or
    /// ScepticPercentage.
    /// </summary>
    private float GetGroupPercentage(List<BaseTileController> selectedTiles, bool disinformed, PopulationClass populationClass)
    {
        // First throws if a tile has no group of this class. The query is lazy, so each Sum below
        // runs the selection over the tiles again.
        var groups = selectedTiles.Select(tile => tile.TileInfo.AllPopulationGroups.First(group => group.PopulationClass == populationClass));
        var groupsPopulation = groups.Sum(group => group.NumberOfPeople);
        if (disinformed)
        {
            return groups.Sum(group => group.NumberOfPeople / groupsPopulation * group.DisinformedPercentage);
        }
        return groups.Sum(group => group.NumberOfPeople / groupsPopulation * group.ScepticPercentage);
    }

    public void ShowNewCampaignDialog()
    {
        // Opens the campaign dialog for the selected tile, the same action as
        // StartCampaignButton.StartCampaign.
        FindObjectOfType<NewCampaignUI>().Show(FindObjectOfType<SelectionManager>().SelectedTile);
    }
}
