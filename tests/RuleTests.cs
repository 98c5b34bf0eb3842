/*
 * Game rules are pinned down by xUnit tests that drive the game through the Play helper and
 * EngineHost. Most tests start a fresh game with Play.NewGame and advance it with script commands
 * such as "wait", "press", "key", "click" and "hover" given to Play.Run. They then read the
 * results back through Play.Find, Play.Tile, Play.Text and Play.Button. Some state outlives a
 * single test: GameData.Mission.RandomEvents is static and must be put back afterwards, and the
 * EngineHost input flags are set by hand before frames run.
 */
using System.Linq;
using Assets.Scripts.Entities.Map;
using Assets.Scripts.Entities.TileControl;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopulationRules
{
    [Fact]
    public void GrowthRescalesSharesAndDeathsStopAtZero()
    {
        // One day at 0.01 births turns 10000 people into 10100. Newborns join neither share, so
        // the 1000 disinformed stay 1000 and their share becomes 1000/10100 ≈ 0.0990.
        var growing = new PopulationGroup { NumberOfPeople = 10000, DisinformedPercentage = 0.1f, ScepticPercentage = 0.2f, BornPercentagePerDay = 0.01f };
        growing.SolveBornsAndDeaths(1f);
        Assert.Equal(10100f, growing.NumberOfPeople, 2);
        Assert.Equal(0.1f * 10000 / 10100, growing.DisinformedPercentage, 6);
        Assert.Equal(0.2f * 10000 / 10100, growing.ScepticPercentage, 6);

        // Two deaths per person per day would take 100 people to −100. The count must clamp at 0,
        // and the shares must be left as they were rather than divided by an empty population.
        var dying = new PopulationGroup { NumberOfPeople = 100, DisinformedPercentage = 0.5f, DeathsPercentagePerDay = 2f };
        dying.SolveBornsAndDeaths(1f);
        Assert.Equal(0f, dying.NumberOfPeople);
        Assert.Equal(0.5f, dying.DisinformedPercentage);
    }

    [Fact]
    public void SharesAreWeightedByPopulationAndZeroOnAnEmptyTile()
    {
        // Every group gets a 0.5 disinformed share but no people. The tile totals must then come
        // out as 0, not as the groups' shares or a division by zero.
        var info = new TileInfo();
        foreach (var group in info.AllPopulationGroups)
        {
            group.NumberOfPeople = 0;
            group.DisinformedPercentage = 0.5f;
        }
        Assert.Equal(0f, info.DisinformedPercentage);
        Assert.Equal(0f, info.UndecidedPercentage);
        Assert.Equal(0f, info.SkepticsPercentage);

        // Only these two groups hold people, and the threatened class's sceptic share stays at
        // zero. Disinformed is (1000 + 9000) / 40000 = 0.25. Sceptics are 3000 / 40000 = 0.075.
        // Undecided is the remainder: 1 − 0.25 − 0.075 = 0.675.
        info.DestituteClass.NumberOfPeople = 10000;
        info.DestituteClass.DisinformedPercentage = 0.1f;
        info.DestituteClass.ScepticPercentage = 0.3f;
        info.ThreatenedClass.NumberOfPeople = 30000;
        info.ThreatenedClass.DisinformedPercentage = 0.3f;
        Assert.Equal(0.25f, info.DisinformedPercentage, 5);
        Assert.Equal(0.075f, info.SkepticsPercentage, 5);
        Assert.Equal(0.675f, info.UndecidedPercentage, 5);
    }

    [Fact]
    public void TotalPopulationRoundsEachGroupOnItsOwn()
    {
        var info = new TileInfo();
        foreach (var group in info.AllPopulationGroups)
        {
            // Each 0.4 rounds to 0 by itself, so the total is 0. Summing the groups first would
            // reach 0.8 or more with two or more groups.
            group.NumberOfPeople = 0.4f;
        }
        Assert.Equal(0, info.TotalPopulation);

        // 2.6 rounds to 3 and the other groups still round to 0, giving 3.
        info.DestituteClass.NumberOfPeople = 2.6f;
        Assert.Equal(3, info.TotalPopulation);
    }
}

public class CampaignRules
{
    /// <summary>
    /// Builds a campaign centred on tile (3,2). The method's per-class effectiveness and its
    /// non-target effectiveness are both 0.5. The topic's effectiveness is +effectiveness for every
    /// class, negated for the classes listed in negativeFor.
    /// </summary>
    private static Campaign Campaign(float range, float effectiveness, PopulationClass target, float duration = 10f, params PopulationClass[] negativeFor)
    {
        var method = ScriptableObject.CreateInstance<CampaignDistributionMethod>();
        method.Range = range;
        method.Duration = duration;
        method.NonTargetGroupEffectiveness = 0.5f;
        method.Effectiveness.ForEach(entry => entry.Effectiveness = 0.5f);
        var topic = ScriptableObject.CreateInstance<CampaignTopic>();
        topic.Effectiveness.ForEach(entry => entry.Effectiveness = negativeFor.Contains(entry.Class) ? -effectiveness : effectiveness);
        return new Campaign { DistributionMethod = method, Topic = topic, TargetClass = target, CampaignCenter = Play.Tile(3, 2) };
    }

    private static void Start(Campaign campaign)
    {
        // All shares are zeroed first, so any nonzero share measured afterwards can only come from
        // the campaign.
        Play.SetSharesEverywhere(0f, 0f);
        Play.Find<CampaignManager>().StartCampaign(campaign);
    }

    [Fact]
    public void DurationIsMethodTimesTopicFromTheStartDay()
    {
        // The duration is method 2 × topic 3 = 6, so a start on day 4 ends on day 4 + 6 = 10.
        var campaign = Campaign(1f, 1f, PopulationClass.DestituteClass, duration: 2f);
        campaign.Topic.Duration = 3f;
        campaign.StartDate = 4;
        Assert.Equal(6f, campaign.Duration);
        Assert.Equal(10, campaign.EndDate);
    }

    [Fact]
    public void RangeOneReachesTheCentreAndRangeTwoItsRing()
    {
        Play.NewGame();
        // Range 1 touches only the centre tile; its neighbour (4,2) stays at zero.
        Start(Campaign(1f, 0.4f, PopulationClass.DestituteClass));
        Play.Run("wait 0.02");
        Assert.True(Play.Tile(3, 2).TileInfo.DisinformedPercentage > 0f);
        Assert.Equal(0f, Play.Tile(4, 2).TileInfo.DisinformedPercentage);

        Play.NewGame();
        // Range 2 adds the six neighbours of (3,2). Tiles (5,2) and (3,4) lie outside that ring
        // and stay untouched.
        Start(Campaign(2f, 0.4f, PopulationClass.DestituteClass));
        Play.Run("wait 0.02");
        var ring = Play.Tile(3, 2).Neighbours.GetAllNeighbours().ToList();
        Assert.Equal(6, ring.Count);
        Assert.All(ring, tile => Assert.True(tile.TileInfo.DisinformedPercentage > 0f));
        Assert.Equal(0f, Play.Tile(5, 2).TileInfo.DisinformedPercentage);
        Assert.Equal(0f, Play.Tile(3, 4).TileInfo.DisinformedPercentage);
    }

    [Fact]
    public void CampaignStopsWhenItsEndDayBegins()
    {
        Play.NewGame();
        var tile = Play.Tile(3, 2);
        Start(Campaign(1f, 0.4f, PopulationClass.DestituteClass, duration: 1f));
        // By the end of the campaign the centre tile has gained disinformed people.
        Play.Run("wait 2");
        var atEnd = tile.TileInfo.DisinformedPercentage;
        Assert.True(atEnd > 0f);

        Play.Run("wait 1");
        // The check allows the share to fall but not to rise, so any further gain would show the
        // campaign still running.
        Assert.True(tile.TileInfo.DisinformedPercentage <= atEnd);
    }

    [Fact]
    public void TargetMovesFullyAndANegativeTopicMakesScepticsAtTwiceTheRate()
    {
        Play.NewGame();
        Start(Campaign(1f, 0.4f, PopulationClass.DestituteClass, 10f, PopulationClass.DestituteClass, PopulationClass.ThreatenedClass));
        Play.Run("wait 0.02");

        var info = Play.Tile(3, 2).TileInfo;
        // 0.5 × 0.4 × 0.02 s × undecided 1, halved off the target, doubled for sceptics.
        Assert.Equal(0.008f, info.DestituteClass.ScepticPercentage, 5);
        // Threatened is negative but not the target, so 0.004 is halved to 0.002, then doubled
        // into sceptics: 0.004.
        Assert.Equal(0.004f, info.ThreatenedClass.ScepticPercentage, 5);
        // Traditional working class is positive and not the target, so 0.004 halved gives 0.002
        // disinformed, with no doubling.
        Assert.Equal(0.002f, info.TraditionalWorkingClass.DisinformedPercentage, 5);
        // A negative topic only adds sceptics, so the target's disinformed share stays at zero.
        Assert.Equal(0f, info.DestituteClass.DisinformedPercentage);
    }
}

public class NewCampaignRules
{
    [Fact]
    public void EscapeClosesOnlyAShowingDialogAndResumesItsSpeed()
    {
        Play.NewGame();
        Play.Run("press Speed4");
        Play.OpenCampaign();

        // Escape must hide the dialog and bring back speed 4, the speed set before the dialog
        // opened.
        Play.Run("key Escape");
        Assert.False(Play.Find<NewCampaignUI>().DialogObject.activeSelf);
        Assert.Equal(4f, Time.timeScale);

        // With the dialog already closed, Escape must do nothing. Otherwise the stored speed 4
        // would overwrite the newly chosen speed 2.
        Play.Run("press Speed2", "key Escape");
        Assert.Equal(2f, Time.timeScale);
    }

    [Fact]
    public void LastEventTopicsComeBeforeTheAllowedOnes()
    {
        Play.NewGame();
        // With Events[1] as the last event, its topics must fill the first slots. The fifth slot
        // is then left without a label and its button disabled.
        Play.Find<EventManager>().LastEvent = GameData.Events[1];
        Play.OpenCampaign();

        Assert.Equal(new[] { "Paid strikers", "Rigged elections", "Miracle cure", "Foreign plot", null },
            Enumerable.Range(0, 5).Select(i => Play.Text($"Topic{i}Label")));
        Assert.False(Play.Button("Topic4").interactable);
    }

    [Fact]
    public void LaunchNeedsAllThreeChoicesAndEnoughMoney()
    {
        Play.NewGame();
        Play.OpenCampaign();
        // A topic and a method alone are not enough. The price line shows no figure until a class
        // is also chosen.
        Play.Run("press Topic0", "press Socialmedia");
        Assert.False(Play.Button("Launch").interactable);
        Assert.Equal("Launch campaign", Play.Text("Price"));

        // 7199 is one short of the 7200 price, so the button stays disabled and the label warns
        // that it is too expensive.
        Play.Find<GlobalResourcesManager>().CurrentMoney = 7199;
        Play.Run("press DestituteClass");
        Assert.False(Play.Button("Launch").interactable);
        Assert.Equal("Launch campaign for 7200 - Too expensive! $", Play.Text("Price"));

        Play.Find<GlobalResourcesManager>().CurrentMoney = 7200;
        // The class is pressed again so the check reruns with the new money. Exactly 7200 is
        // enough, so the price comparison admits equality.
        Play.Run("press DestituteClass");
        Assert.True(Play.Button("Launch").interactable);
    }

    [Fact]
    public void DropdownPicksTheTopicAtItsValue()
    {
        Play.NewGame();
        Play.OpenCampaign();
        Play.Run("press Socialmedia", "press DestituteClass");
        var dropdown = new GameObject("Dropdown").AddComponent<Dropdown>();
        // Index 1 of the topic list is read straight from the dropdown's value.
        dropdown.value = 1;

        Play.Find<NewCampaignUI>().OnTopicDropdownSelected(dropdown);

        // Miracle cure: 4000 × 2 × 0.6
        Assert.Equal("Launch campaign for 4800 $", Play.Text("Price"));
    }
}

public class GameManagerRules
{
    [Fact]
    public void TotalsAreWeightedByTilePopulation()
    {
        Play.NewGame();
        Play.SetSharesEverywhere(0f, 0f);
        var city = Play.Tile(2, 2);
        Play.SetShares(city, 0.6f, 0.2f);
        Play.Run("wait 0.02");

        // This is the city's fraction of all people on the map. For example, if the city holds a
        // quarter, the totals are 0.15 disinformed, 0.05 sceptics and 1 − 0.2 = 0.8 undecided.
        var share = (float)city.TileInfo.TotalPopulation / Object.FindObjectsOfType<BaseTileController>().Sum(t => t.TileInfo.TotalPopulation);
        var game = Play.Find<GameManager>();
        Assert.Equal(share * 0.6f, game.TotalDisinformed, 4);
        Assert.Equal(share * 0.2f, game.TotalSceptics, 4);
        Assert.Equal(1f - share * 0.8f, game.TotalUndecided, 4);
    }

    [Fact]
    public void ScepticsAreCheckedFirst()
    {
        Play.NewGame();
        // Every tile is half disinformed and half sceptic. The expected result is a loss with the
        // clock stopped, which shows the sceptic condition is tested before the disinformed one.
        Play.SetSharesEverywhere(0.5f, 0.5f);
        Play.Run("wait 0.02");

        Assert.StartsWith("YOU JUST LOST", Play.Text("WinLoseText"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PayComesOnceEachNewDay()
    {
        Play.NewGame();
        var resources = Play.Find<GlobalResourcesManager>();
        // Money stays at the starting amount until the next day begins, is paid once, and is not
        // paid again within that day.
        Play.Run("wait 1.9");
        Assert.Equal(Scenes.StartingMoney, resources.CurrentMoney);

        Play.Run("wait 0.2");
        var paid = resources.CurrentMoney;
        Assert.NotEqual(Scenes.StartingMoney, paid);

        Play.Run("wait 1.5");
        Assert.Equal(paid, resources.CurrentMoney);
    }
}

public class EventRules
{
    [Fact]
    public void AnEventIsNeverPickedTwiceInARow()
    {
        Play.NewGame();
        var seen = CloseEvents(4);

        Assert.Equal(4, seen.Count);
        // Consecutive pairs are compared by reference, so the same event object must never appear
        // twice in a row.
        Assert.All(seen.Zip(seen.Skip(1)), pair => Assert.NotSame(pair.First, pair.Second));
    }

    [Fact]
    public void ALoneAllowedEventIsPlannedAgainWithoutAnError()
    {
        // Only one event is allowed, so after it shows, the planner must pick it again. Console
        // output is captured to catch any exception text logged on the way.
        GameData.Mission.RandomEvents = GameData.Events.Take(1).ToList();
        var log = new System.IO.StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            Play.NewGame();

            Assert.Equal(2, CloseEvents(2).Count);
            Assert.DoesNotContain("Exception", log.ToString());
        }
        finally
        {
            // The console and RandomEvents are restored even on failure, because GameData is
            // shared by later tests.
            System.Console.SetOut(console);
            GameData.Mission.RandomEvents = GameData.Events;
        }
    }

    /// <summary>Lets time run and closes each event as it shows, until count have shown.</summary>
    private static System.Collections.Generic.List<Event> CloseEvents(int count)
    {
        var events = Play.Find<EventManager>();
        var screen = Play.Find<Assets.Scripts.UI.EventUI>().UI.gameObject;
        var seen = new System.Collections.Generic.List<Event>();
        // The loop is capped at 80 one-second waits, so a game that shows too few events returns a
        // short list instead of running forever. Escape closes each event screen so the next one
        // can show.
        for (int second = 0; second < 80 && seen.Count < count; second++)
        {
            Play.Run("wait 1");
            if (screen.activeSelf)
            {
                seen.Add(events.LastEvent);
                Play.Run("key Escape");
            }
        }
        return seen;
    }
}

public class TileSelectorRules
{
    [Fact]
    public void SecondClickOrEmptyGroundClearsTheSelection()
    {
        Play.NewGame();
        var selection = Play.Find<SelectionManager>();
        // A second click on the selected tile toggles the selection off.
        Play.Run("click 3 2", "click 3 2");
        Assert.Null(selection.SelectedTile);
        Assert.Empty(selection.MultipleSelectedTiles);

        // A click at (9,9), which has no tile, clears the selection as well.
        Play.Run("click 3 2", "click 9 9");
        Assert.Null(selection.SelectedTile);
        Assert.Empty(selection.MultipleSelectedTiles);
    }

    [Fact]
    public void WaterNeverLightsUpNorIsSelected()
    {
        Play.NewGame();
        // Tile (0,2) is water: hovering must not light its frame, and clicking it must not select
        // it.
        Play.Run("hover 0 2");
        Assert.False(Play.Tile(0, 2).GetComponent<TileSelectController>().SelectSpriteRenderrer.enabled);

        Play.Run("click 0 2");
        Assert.Null(Play.Find<SelectionManager>().SelectedTile);
    }

    [Fact]
    public void MapTakesNoInputUnderTheUIOrFromADrag()
    {
        Play.NewGame();
        var select = Play.Tile(3, 2).GetComponent<TileSelectController>();
        // Pressing a UI button after hovering must leave the tile's highlight off.
        Play.Run("hover 3 2", "press Speed1");
        Assert.False(select.SelectSpriteRenderrer.enabled);

        // Both press and release happen with the pointer over the UI, so the map must ignore the
        // click.
        EngineHost.PointerOverUI = EngineHost.MouseButtonDown = true;
        EngineHost.Frame(0.02f);
        EngineHost.PointerOverUI = EngineHost.MouseButtonUp = true;
        EngineHost.Frame(0.02f);
        Assert.Null(Play.Find<SelectionManager>().SelectedTile);

        // The button goes down over (3,2) and comes up over (4,2). This counts as a drag and
        // selects nothing.
        EngineHost.MouseButtonDown = true;
        Play.Run("hover 3 2");
        EngineHost.MouseButtonUp = true;
        Play.Run("hover 4 2");
        Assert.Null(Play.Find<SelectionManager>().SelectedTile);
    }
}

public class DisplayRules
{
    [Fact]
    public void HeatFollowsTheLargerShareAndTheUndecidedThreshold()
    {
        Play.NewGame();
        var config = Play.Find<TileHeatMapper>().HeatmapConfig;
        // At (3,2) disinformed 0.3 beats sceptic 0.1, so the colour sits 0.3 along the disinformed
        // ramp. At (4,2) sceptics lead but 85% are undecided, so the ramp starts from the
        // undecided colour. At (5,2) a 0.2 tie goes to the sceptic ramp.
        Play.SetShares(Play.Tile(3, 2), 0.3f, 0.1f);
        Play.SetShares(Play.Tile(4, 2), 0.05f, 0.1f);
        Play.SetShares(Play.Tile(5, 2), 0.2f, 0.2f);
        Play.Run("wait 0.02");

        Color Heat(int column, int row) => Play.Tile(column, row).GetComponent<TileSelectController>().HeatSpriteRenderrer.color;
        AssertColour(Color.Lerp(config.Master_DisinformedMin, config.Master_DisinformedMax, 0.3f), Heat(3, 2));
        AssertColour(Color.Lerp(config.Master_Undecided, config.Master_SkepticsMax, 0.1f), Heat(4, 2));
        AssertColour(Color.Lerp(config.Master_SkepticsMin, config.Master_SkepticsMax, 0.2f), Heat(5, 2));
        Assert.Equal(Color.clear, Heat(0, 2));
    }

    /// <summary>
    /// Compares only red, green and blue to three decimals, so alpha is ignored.
    /// </summary>
    private static void AssertColour(Color expected, Color actual)
    {
        Assert.Equal(expected.r, actual.r, 3);
        Assert.Equal(expected.g, actual.g, 3);
        Assert.Equal(expected.b, actual.b, 3);
    }

    [Fact]
    public void PercentIsRoundedAndClearsTheSecondBar()
    {
        Play.NewGame();
        var indicator = Play.Find<GlobalResourcesUI>().GlobalPopulationIndicator;
        // 0.456 must round to "46%" rather than truncate to 45. The main bar keeps the exact value
        // and the second bar is reset to 0.
        indicator.SetPercentageValue(0.456f);

        Assert.Equal("46%", indicator.CurrentValue);
        Assert.Equal(0.456f, indicator.MainIndicator.RepresentedValue);
        Assert.Equal(0f, indicator.SecondaryIndicator.RepresentedValue);
    }

    [Theory]
    [InlineData(FillOrientation.LeftToRight, 0f, 0f, 140f, 0f)]
    [InlineData(FillOrientation.RightToLeft, 140f, 0f, 0f, 0f)]
    [InlineData(FillOrientation.TopToBottom, 0f, 14f, 0f, 0f)]
    [InlineData(FillOrientation.BottomToTop, 0f, 0f, 0f, 14f)]
    public void FillPadsTheSideOppositeItsStart(FillOrientation orientation, float left, float bottom, float right, float top)
    {
        Play.Menu();
        // The bar is 200 × 20 and shows 0.3, so the unfilled 70% is padded on the far side: 140
        // across or 14 down.
        var bar = new GameObject("Bar", typeof(RectTransform));
        ((RectTransform)bar.transform).rect = new Rect(0f, 0f, 200f, 20f);
        var mask = bar.AddComponent<RectMask2D>();
        var fill = bar.AddComponent<IndicatorFillPercentageUI>();
        fill.Orientation = orientation;
        fill.RepresentedValue = 0.3f;
        Play.Run("wait 0.02");

        // RectMask2D padding is ordered left, bottom, right, top, and values are compared within
        // 0.001.
        Assert.Equal(new[] { left, bottom, right, top }, new[] { mask.padding.x, mask.padding.y, mask.padding.z, mask.padding.w }, (a, b) => System.Math.Abs(a - b) < 0.001f);
    }
}
