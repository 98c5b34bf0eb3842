/*
 * Holds the current pools of events, topics, distribution methods and population classes used by
 * the event scheduler and campaign dialogs, plus the active event.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class DisinformationManager : MonoBehaviour
{
    public Mission InitialMission;

    public List<Event> CurrentAllowedEvents;
    public List<CampaignTopic> CurrentAllowedTopics;
    public List<CampaignDistributionMethod> CurrentAllowedDistributionMethods;
    public List<PopulationClassDefinition> CurrentPopulationClasses;
    
    [NonSerialized]
    public Event ActiveEvent;

    private void Start()
    {
        // The mission's entries are appended, so anything already set in the inspector stays in
        // the pools.
        CurrentAllowedEvents.AddRange(this.InitialMission.RandomEvents);
        CurrentAllowedTopics.AddRange(this.InitialMission.InitialTopics);
    }
    
    private void Update()
    {
    }
}
