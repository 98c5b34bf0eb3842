using UnityEngine;

/// <summary>
/// Using these campaigns, you can change the prevalence of Disinformation in individual tiles.
/// The campaigns not only change the disinformation, but they also affect responses,
/// based on the league of the class which is the target of the campaign.
/// </summary>
public class Campaign
{
    public CampaignDistributionMethod DistributionMethod;
    public PopulationClass TargetClass;
    public CampaignTopic Topic;

    public float StartTime;
    public int StartDate;
    /// <summary>
    /// Measured in game days. For example, method 2 × topic 3 gives 6, so a campaign started on day
    /// 4 ends on day 10.
    /// </summary>
    public float Duration => this.DistributionMethod.Duration * this.Topic.Duration;
    public int EndDate => (int)(StartDate + Duration);

    /// <summary>
    /// Counted in hex steps. A range of 1 affects only the centre tile, and 2 adds its ring of
    /// neighbours.
    /// </summary>
    public double Range => this.DistributionMethod.Range;
    public BaseTileController CampaignCenter;
}
