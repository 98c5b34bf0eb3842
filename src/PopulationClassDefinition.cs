/*
 * A designer asset naming and describing one population class. CampaignManager matches
 * RepresentedClass against method, topic and tile group entries.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Event", menuName = "Disinformation/PopulationClassDefinition")]
public class PopulationClassDefinition : ScriptableObject
{
    public PopulationClass RepresentedClass;

    public string Name;
    public string Description;

    /// <summary>
    /// Speed multiplier.
    /// </summary>
    public float CampaignCoeficient = 1.0f;
    
}
