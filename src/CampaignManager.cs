/*
 * Runs the active campaigns and applies them to tiles every frame. StartCampaign stamps a
 * campaign's start time and start day, then adds it to the list. Each Update removes campaigns
 * whose end day has been reached. Every other campaign spreads breadth-first from its centre over
 * neighbour links, nudging the opinion shares of each tile it reaches in proportion to frame time.
 * CurrentDateManager and DisinformationManager are looked up once, at Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CampaignManager : MonoBehaviour
{
    private readonly List<Campaign> activeCampaigns = new List<Campaign>();

    private CurrentDateManager currentDateManager;
    private DisinformationManager disinformationManager;

    void Start()
    {
        currentDateManager = FindObjectOfType<CurrentDateManager>();
        disinformationManager = FindObjectOfType<DisinformationManager>();

    }

    /// <summary>
    /// Walking the list from the back lets RemoveAt run without skipping the entry that slides into
    /// the freed index.
    /// </summary>
    void Update()
    {
        var currentDate = this.currentDateManager.CurrentDay;

        // iterate backwards and remove campaigns, that are currently over
        for (var i = activeCampaigns.Count-1; i >= 0; i--) 
        {
            var campaign = activeCampaigns[i];
            // EndDate truncates the start day plus the duration. A campaign started on day 3 with
            // duration 2.5 ends once CurrentDay reaches 5.
            if (currentDate >= campaign.EndDate)
            {
                activeCampaigns.RemoveAt(i);
            } 
            else 
            {
                ApplyCampaign(campaign);
            }
        }
    }

    public void StartCampaign(Campaign campaign) 
    {
        campaign.StartTime = Time.timeSinceLevelLoad;
        campaign.StartDate = currentDateManager.CurrentDay;
        this.activeCampaigns.Add(campaign);
    }

    /// <summary>
    /// A tile is marked when it is enqueued, not when it is visited, so each tile receives the
    /// effect at most once per frame.
    /// </summary>
    private void ApplyCampaign(Campaign campaign)
    {
        var appliedOnTiles = new HashSet<BaseTileController>();
        var toVisit = new Queue<ApplyCampaignBFSNode>();
        toVisit.Enqueue(new ApplyCampaignBFSNode
        {
            hex = campaign.CampaignCenter,
            distance = 0,
        });
        appliedOnTiles.Add(campaign.CampaignCenter);

        while(toVisit.Any()) {
            var node = toVisit.Dequeue();
            var distance = node.distance;
            var currentHex = node.hex;

            ApplyCampaignEffects(distance, campaign, currentHex);

            // Expansion stops once the next ring would reach Range. A range of 1 or less affects
            // only the centre, and a range of 3 affects the centre plus rings 1 and 2.
            if (distance + 1 >= campaign.Range)
            {
                continue;
            }

            // No type filter is applied, so the spread passes through tiles of every type.
            foreach(var neighbour in currentHex.Neighbours.GetAllNeighbours()) {
                if (appliedOnTiles.Contains(neighbour)) {
                    continue;
                }

                appliedOnTiles.Add(neighbour);
                toVisit.Enqueue(new ApplyCampaignBFSNode
                {
                    hex = neighbour,
                    distance = distance + 1,
                });
            }
        }   
    }

    /// <summary>
    /// The effect is method effectiveness × |topic effectiveness| × deltaTime × undecided share ×
    /// target multiplier. With 0.5, −0.4, 0.02, 0.8 and 1, the effect is 0.0032. Because the topic
    /// is negative, the sceptic share rises by 0.0064; a positive topic would add 0.0032 to
    /// disinformed. The gain shrinks as the undecided share shrinks.
    /// </summary>
    private void ApplyCampaignEffects(float distanceFromEpicenter, Campaign campaign, BaseTileController hex) {
        var deltaTime = Time.deltaTime;

        var currentPopulationClasses = disinformationManager.CurrentPopulationClasses;
        foreach(var populationClass in currentPopulationClasses) 
        {
            // Each First call throws if the method list, the topic list or the tile has no entry
            // for this class.
            var method = campaign.DistributionMethod.Effectiveness.First(method => method.Class == populationClass.RepresentedClass);
            var topic = campaign.Topic.Effectiveness.First(topic => topic.Class == populationClass.RepresentedClass);
            var group = hex.TileInfo.AllPopulationGroups.First(group => populationClass.RepresentedClass == group.PopulationClass);

            var targetSpecificMultiplyer = populationClass.RepresentedClass == campaign.TargetClass 
                ? 1 
                : campaign.DistributionMethod.NonTargetGroupEffectiveness;

            var effect = method.Effectiveness * Mathf.Abs(topic.Effectiveness) * deltaTime * group.UndecidedPercentage * targetSpecificMultiplyer;
            
            if (topic.Effectiveness < 0) 
            {
                group.ScepticPercentage += effect * 2.0f;
            }
            else 
            {
                group.DisinformedPercentage += effect;
            }
        }
    }

    /// <summary>
    /// A queue entry for the spread: the tile and how many steps it lies from the campaign centre.
    /// </summary>
    private struct ApplyCampaignBFSNode
    {
        public BaseTileController hex;
        public int distance;
    }
}
