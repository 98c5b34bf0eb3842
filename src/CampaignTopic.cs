using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector-authored asset. A negative effectiveness builds scepticism instead of disinformation.
/// </summary>
[CreateAssetMenu(fileName = "CampaignTopic", menuName = "Disinformation/CampaignTopic")]
public class CampaignTopic : ScriptableObject
{
    public string MethodName;
    public string MethodDescription;

    /// <summary>
    /// Needs one entry for every class in use; a missing class makes the campaign lookup throw.
    /// </summary>
    public List<TopicEffectiveness> Effectiveness = new List<TopicEffectiveness>
    {
        new TopicEffectiveness { Class = PopulationClass.DestituteClass, Effectiveness = 0f },
        new TopicEffectiveness { Class = PopulationClass.EmergingCosmopolitanClass, Effectiveness = 0f },
        new TopicEffectiveness { Class = PopulationClass.EstabilishedMiddleClass, Effectiveness = 0f },
        new TopicEffectiveness { Class = PopulationClass.LocalConnectionsClass, Effectiveness = 0f },
        new TopicEffectiveness { Class = PopulationClass.ThreatenedClass, Effectiveness = 0f },
        new TopicEffectiveness { Class = PopulationClass.TraditionalWorkingClass, Effectiveness = 0f },
    };

    public float Duration = 1f; // How long does the method take.

    // Param for game design purposes - for example: to not being able to make a campaign
    // before the player has enough money.
    public float NationResponseChange;

    // Events that are produce on campaign run time.
    public List<Event> NewEvents = new List<Event>();

    public float CampaignPrice;
}

[System.Serializable]
public class TopicEffectiveness
{
    public PopulationClass Class;
    public float Effectiveness;
}
