/// <summary>
/// Options for distributing disinformation
/// </summary>
public enum DistributionMethod
{
    /// <summary>
    /// Ways disinformation can be distributed.
    /// </summary>
    LocalInfluencer,
    MailCampaign,
    Socialmedia,
    TrollAttack,
}
