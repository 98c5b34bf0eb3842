/*
 * Makes the game's data assets in code as ScriptableObject instances: the population classes, the
 * distribution methods, the starting topics and the random events, all tied together by one
 * mission. Each static field is built once, when the class is first used, through small factory
 * methods that set an asset's Unity name and its game fields from the same arguments. Art and
 * sound are blank: one shared sprite, a plain sprite per event and silent clips made on demand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's data assets, as the Unity project's .asset files would hold them, with blank
/// placeholder art and sounds.
/// </summary>
public static class GameData
{
    public static readonly Sprite Blank = new Sprite { name = "blank" };

    /// <summary>
    /// Makes a new clip on every call: one second of mono audio (44100 samples at 44100 Hz) with no
    /// samples written. Only its name tells one clip from another.
    /// </summary>
    public static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    public static readonly List<PopulationClassDefinition> Classes = new[]
    {
        Class(PopulationClass.EstabilishedMiddleClass, "Established middle class", "Secure, well connected and hard to move.", 1.5f),
        Class(PopulationClass.EmergingCosmopolitanClass, "Emerging cosmopolitans", "Young, urban and online.", 1.2f),
        Class(PopulationClass.TraditionalWorkingClass, "Traditional working class", "Older workers who trust the local news.", 1f),
        Class(PopulationClass.LocalConnectionsClass, "Local connections", "People who know everyone in town.", 0.9f),
        Class(PopulationClass.ThreatenedClass, "Threatened", "Afraid of losing what they have.", 0.8f),
        Class(PopulationClass.DestituteClass, "Destitute", "Poor, and cheap to reach.", 0.6f),
    }.ToList();

    /// <summary>
    /// The float passed as effectiveness goes into every entry of the method's Effectiveness list,
    /// so each method here acts the same on all classes.
    /// </summary>
    public static readonly List<CampaignDistributionMethod> Methods = new[]
    {
        Method(DistributionMethod.LocalInfluencer, "Local influencer", "A trusted face talks to one place.", range: 1, duration: 2, coefficient: 0.5f, nonTarget: 0.3f, effectiveness: 0.8f),
        Method(DistributionMethod.MailCampaign, "Mail campaign", "Leaflets reach a tile and its neighbours.", range: 2, duration: 2, coefficient: 1f, nonTarget: 0.5f, effectiveness: 0.6f),
        Method(DistributionMethod.Socialmedia, "Social media", "Posts travel far, slowly.", range: 3, duration: 3, coefficient: 2f, nonTarget: 0.6f, effectiveness: 0.5f),
        Method(DistributionMethod.TrollAttack, "Troll attack", "A short, loud burst.", range: 2, duration: 1, coefficient: 1.5f, nonTarget: 0.8f, effectiveness: 1f),
    }.ToList();

    /// <summary>
    /// The three numbers are price, duration and effectiveness; any classes listed after them get
    /// the effectiveness negated.
    /// </summary>
    public static readonly List<CampaignTopic> InitialTopics = new List<CampaignTopic>
    {
        Topic("Rigged elections", "The last vote was stolen.", 6000, 2, 0.5f),
        Topic("Miracle cure", "A herb that doctors hide from you.", 4000, 3, 0.4f),
        // Most classes see through this one and turn sceptic.
        Topic("Foreign plot", "Neighbours plan to take our land.", 5000, 2, 0.6f, PopulationClass.EstabilishedMiddleClass,
            PopulationClass.EmergingCosmopolitanClass, PopulationClass.TraditionalWorkingClass, PopulationClass.LocalConnectionsClass),
    };

    /// <summary>
    /// Event topics come from the same Topic factory as the starting ones; MissionAsset hands this
    /// list to the mission as its random events.
    /// </summary>
    public static readonly List<Event> Events = new List<Event>
    {
        Event("Flood", Topic("Flood cover-up", "The dam was opened on purpose.", 3000, 2, 0.7f), Topic("Relief theft", "Aid money went missing.", 3500, 2, 0.6f)),
        Event("Strike", Topic("Paid strikers", "The strikers are paid from abroad.", 3000, 2, 0.7f)),
    };

    /// <summary>
    /// Static initializers run in the order written, so this must stay below Events and
    /// InitialTopics; placed above them, MissionAsset would read both as null.
    /// </summary>
    public static readonly Mission Mission = MissionAsset();

    private static PopulationClassDefinition Class(PopulationClass represented, string name, string description, float coefficient)
    {
        var asset = ScriptableObject.CreateInstance<PopulationClassDefinition>();
        asset.name = name;
        asset.RepresentedClass = represented;
        asset.Name = name;
        asset.Description = description;
        asset.CampaignCoeficient = coefficient;
        return asset;
    }

    private static CampaignDistributionMethod Method(DistributionMethod represented, string name, string description, float range, float duration, float coefficient, float nonTarget, float effectiveness)
    {
        var asset = ScriptableObject.CreateInstance<CampaignDistributionMethod>();
        asset.name = name;
        asset.RepresentedMethod = represented;
        asset.MethodName = name;
        asset.MethodDescription = description;
        asset.Range = range;
        asset.Duration = duration;
        asset.CampaignCoeficient = coefficient;
        asset.NonTargetGroupEffectiveness = nonTarget;
        // Writes only into entries the new asset's Effectiveness list already holds; it adds none.
        asset.Effectiveness.ForEach(entry => entry.Effectiveness = effectiveness);
        return asset;
    }

    private static CampaignTopic Topic(string name, string description, float price, float duration, float effectiveness, params PopulationClass[] negativeFor)
    {
        var asset = ScriptableObject.CreateInstance<CampaignTopic>();
        asset.name = name;
        asset.MethodName = name;
        asset.MethodDescription = description;
        asset.CampaignPrice = price;
        asset.Duration = duration;
        // Example: "Foreign plot" with 0.6 gives -0.6 to the four classes listed and keeps 0.6 for
        // ThreatenedClass and DestituteClass. With no classes passed, every entry gets the
        // positive value.
        asset.Effectiveness.ForEach(entry => entry.Effectiveness = negativeFor.Contains(entry.Class) ? -effectiveness : effectiveness);
        return asset;
    }

    private static Event Event(string name, params CampaignTopic[] topics)
    {
        var asset = ScriptableObject.CreateInstance<Event>();
        asset.name = name;
        asset.EventName = name;
        asset.Image = new Sprite { name = "blank " + name };
        // The params array becomes a new list, so an event given no topics gets an empty list
        // rather than null.
        asset.CampaignTopics = topics.ToList();
        return asset;
    }

    private static Mission MissionAsset()
    {
        var asset = ScriptableObject.CreateInstance<Mission>();
        // The chained assignment gives the Unity name the same literal as Title.
        asset.name = asset.Title = "Divide the country";
        asset.Image = Blank;
        asset.RandomEvents = Events;
        asset.InitialTopics = InitialTopics;
        return asset;
    }
}
