/*
 * A designer asset describing one way of spreading a campaign. It holds an effectiveness value for
 * each population class, multipliers for duration and range, and an effectiveness factor for
 * classes other than the campaign's target.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "DistributionMethod", menuName = "Disinformation/CampaignDistributionMethod")]
public class CampaignDistributionMethod : ScriptableObject
{
    public DistributionMethod RepresentedMethod;

    public string MethodName;
    public string MethodDescription;

    /// <summary>
    /// CampaignManager looks up entries by class with First, so every class it processes needs an
    /// entry here. The defaults list all six classes at zero, so a new asset has no effect until it
    /// is tuned.
    /// </summary>
    public List<MethodEffectiveness> Effectiveness = new List<MethodEffectiveness>
    {
        new MethodEffectiveness { Class = PopulationClass.DestituteClass, Effectiveness = 0f },
        new MethodEffectiveness { Class = PopulationClass.EmergingCosmopolitanClass, Effectiveness = 0f },
        new MethodEffectiveness { Class = PopulationClass.EstabilishedMiddleClass, Effectiveness = 0f },
        new MethodEffectiveness { Class = PopulationClass.LocalConnectionsClass, Effectiveness = 0f },
        new MethodEffectiveness { Class = PopulationClass.ThreatenedClass, Effectiveness = 0f },
        new MethodEffectiveness { Class = PopulationClass.TraditionalWorkingClass, Effectiveness = 0f },
    };

    // How long does the method take.
    public float Duration = 1f;
    // What range it can affect.
    public float Range = 1f;
    /// <summary>
    /// Not implemented feature, value is yet to be balanced.
    /// </summary>
    public float NationResponseChange;

    /// <summary>
    /// CampaignManager uses this in place of 1 as the multiplier for every class that isn't the
    /// campaign's TargetClass.
    /// </summary>
    public float NonTargetGroupEffectiveness;

    public float CampaignCoeficient = 1f;
}

/// <summary>
/// Pairs one population class with the method's effectiveness for that class.
/// </summary>
[System.Serializable]
public class MethodEffectiveness
{
    public PopulationClass Class;
    public float Effectiveness;
}
