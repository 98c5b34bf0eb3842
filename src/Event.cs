/*
 * A designer asset for an event. It holds a display name, a description and an image, an
 * effectiveness value for each population class, a duration, and a list of linked campaign topics.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Event", menuName = "Disinformation/Event")]
public class Event : ScriptableObject
{
    public string EventName;
    public string EventDescription;
    public Sprite Image;

    /// <summary>
    /// The defaults hold one entry per population class, all at zero, so the event has no effect
    /// until a designer sets values.
    /// </summary>
    public List<EventEffectiveness> Effectiveness = new List<EventEffectiveness>
    {
        new EventEffectiveness { Class = PopulationClass.DestituteClass, Effectiveness = 0f },
        new EventEffectiveness { Class = PopulationClass.EmergingCosmopolitanClass, Effectiveness = 0f },
        new EventEffectiveness { Class = PopulationClass.EstabilishedMiddleClass, Effectiveness = 0f },
        new EventEffectiveness { Class = PopulationClass.LocalConnectionsClass, Effectiveness = 0f },
        new EventEffectiveness { Class = PopulationClass.ThreatenedClass, Effectiveness = 0f },
        new EventEffectiveness { Class = PopulationClass.TraditionalWorkingClass, Effectiveness = 0f },
    };

    public float Duration = 1f;
    /// <summary>
    /// Not implemented feature, value is yet to be balanced.
    /// </summary>
    public float NationResponseChange;

    public List<CampaignTopic> CampaignTopics;
}

/// <summary>
/// Pairs one population class with the event's effectiveness for that class.
/// </summary>
[System.Serializable]
public class EventEffectiveness
{
    public PopulationClass Class;
    public float Effectiveness;
}
