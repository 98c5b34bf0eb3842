/*
 * A designer asset for a mission: title, description, image, a list of random events and the
 * starting campaign topics.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Mission", menuName = "Disinformation/Mission")]
public class Mission : ScriptableObject
{
    public string Title;
    public string Description;
    public Sprite Image;

    public List<Event> RandomEvents;
    public List<CampaignTopic> InitialTopics;
}
