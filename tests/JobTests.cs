/*
 * Plays the game end to end through the example's scenes. Each test starts at the main menu
 * (Play.Menu) or in a fresh game (Play.NewGame) and drives it with Play.Run's text commands:
 * press, click, hover, key and wait. It then reads managers, tiles and UI found through Play.Find,
 * Play.Tile, Play.Text and Play.Button. Time.timeScale is static and tells whether a dialog has
 * paused play. One test changes a population class's campaign coefficient and restores it before
 * returning.
 */
using System.Linq;
using Assets.Scripts.Entities.Map;
using Assets.Scripts.Entities.TileControl;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using UnityEngine;
using Xunit;

/// <summary>One test for each of the fourteen jobs, played through the example's scenes.</summary>
public class JobTests
{
    [Fact]
    public void MainMenuPlaysHoverAndClickThenLoadsTheGame()
    {
        Play.Menu();
        // The AudioSource is taken before the press because the menu scene and its controller are
        // gone afterwards, as the last assertion checks.
        var audio = Play.Find<NewGameController>().GetComponent<AudioSource>();

        Play.Run("press NewGame");

        // The hover clip stays on the source as its playing clip, while the click goes through
        // PlayOneShot, which the stub only records in oneShots; exactly one click must be
        // recorded.
        Assert.True(audio.isPlaying);
        Assert.Equal("Hover", audio.clip.name);
        Assert.Equal("Click", Assert.Single(audio.oneShots).name);
        Assert.NotNull(Play.Find<GameManager>());
        Assert.Null(Play.Find<NewGameController>());
    }

    [Fact]
    public void MapBecomesLinkedHexTilesWithPeople()
    {
        Play.NewGame();
        var tiles = Object.FindObjectsOfType<BaseTileController>();

        // Every space-separated word in a Scenes.Map row must become one tile: rows of 7 and 6
        // words would need 13 tiles.
        Assert.Equal(Scenes.Map.Sum(row => row.Split(' ').Length), tiles.Length);
        Assert.Equal(6, tiles.Select(t => t.Type).Distinct().Count());
        foreach (var tile in tiles.Where(t => t.Type != TileType.Water))
        {
            Assert.All(tile.TileInfo.AllPopulationGroups, group =>
            {
                Assert.InRange(group.NumberOfPeople, 10000, 30000);
                Assert.InRange(group.DisinformedPercentage, 0f, 0.1f);
                Assert.InRange(group.ScepticPercentage, 0f, 0.1f);
            });
        }
        Assert.All(tiles.Where(t => t.Type == TileType.Water), t => Assert.Equal(0, t.TileInfo.TotalPopulation));

        // On an even row the upper and lower diagonal neighbours sit in columns x-1 and x: for
        // (3,2) they are columns 2 and 3 of rows 3 and 1.
        var neighbours = Play.Tile(3, 2).Neighbours;
        Assert.Equal(
            new[] { Play.Tile(2, 3), Play.Tile(3, 3), Play.Tile(2, 2), Play.Tile(4, 2), Play.Tile(2, 1), Play.Tile(3, 1) },
            new[] { neighbours.TopLeft, neighbours.TopRight, neighbours.MiddleLeft, neighbours.MiddleRight, neighbours.BottomLeft, neighbours.BottomRight });
        // An odd row's diagonals lie one column further right, and the map's edge leaves fields empty.
        var odd = Play.Tile(0, 3).Neighbours;
        Assert.Equal(new[] { Play.Tile(0, 4), Play.Tile(1, 4), null, Play.Tile(1, 3), Play.Tile(0, 2), Play.Tile(1, 2) },
            new[] { odd.TopLeft, odd.TopRight, odd.MiddleLeft, odd.MiddleRight, odd.BottomLeft, odd.BottomRight });
    }

    [Fact]
    public void PopulationChangesWhileTimeRuns()
    {
        Play.NewGame();
        var tile = Play.Tile(3, 2);
        var before = tile.TileInfo.AllPopulationGroups.Select(g => g.NumberOfPeople).ToArray();

        Play.Run("wait 2");

        // Every group must strictly grow; zipping with the counts read before the wait pairs each
        // group with its own earlier size.
        Assert.All(tile.TileInfo.AllPopulationGroups.Zip(before), pair => Assert.True(pair.First.NumberOfPeople > pair.Second));
        Assert.Equal(0, Play.Tile(0, 2).TileInfo.TotalPopulation);
    }

    [Fact]
    public void HoverLightsATileAndAClickSelectsTheWholeCity()
    {
        Play.NewGame();
        var field = Play.Tile(3, 2).GetComponent<TileSelectController>();

        Play.Run("hover 3 2");
        Assert.True(field.SelectSpriteRenderrer.enabled);
        Assert.Equal(field.HoverColor, field.SelectSpriteRenderrer.color);

        Play.Run("click 2 2");

        var city = new[] { Play.Tile(2, 2), Play.Tile(2, 3), Play.Tile(3, 3) };
        var selected = Play.Find<SelectionManager>().MultipleSelectedTiles;
        // Ordering both sides by hash code compares them as sets, since the selection may list the
        // city's tiles in any order.
        Assert.Equal(city.OrderBy(t => t.GetHashCode()), selected.OrderBy(t => t.GetHashCode()));
        // After the click at (2,2), the tile hovered earlier at (3,2) must no longer show its
        // outline.
        Assert.False(field.SelectSpriteRenderrer.enabled);
        Assert.All(city, tile => Assert.Equal("Tile click", tile.GetComponent<AudioSource>().clip.name));
        Assert.All(city, tile => Assert.True(tile.GetComponent<AudioSource>().isPlaying));
    }

    [Fact]
    public void SelectedTerrainPlaysItsAmbientSound()
    {
        Play.NewGame();
        var ambient = Play.Find<TileAmbientAudio>();
        var audio = ambient.GetComponent<AudioSource>();

        Play.Run("click 3 2");
        // Assert.Same requires the very clip object held by TileAmbientAudio, not an equal copy.
        Assert.Same(ambient.Field, audio.clip);
        Assert.True(audio.isPlaying);

        Play.Run("click 3 4");
        Assert.Same(ambient.Forest, audio.clip);
    }

    [Fact]
    public void TilePanelShowsClassSharesWeightedOverTheSelectedCity()
    {
        Play.NewGame();
        var panel = Play.Find<TileUI>();
        Assert.False(panel.ControlsUI.activeSelf);

        Play.Run("click 2 2");

        var groups = new[] { Play.Tile(2, 2), Play.Tile(2, 3), Play.Tile(3, 3) }.Select(t => t.TileInfo.DestituteClass).ToList();
        var people = groups.Sum(g => g.NumberOfPeople);
        Assert.True(panel.ControlsUI.activeSelf);
        // The shown value is the people-weighted mean over the three tiles: groups of 10000 at
        // 0.05 and 30000 at 0.01 give (500 + 300) / 40000 = 0.02, compared to five decimals.
        Assert.Equal(groups.Sum(g => g.NumberOfPeople * g.DisinformedPercentage) / people, panel.DestituteIndicator.MainIndicator.RepresentedValue, 5);
        Assert.Equal(groups.Sum(g => g.NumberOfPeople * g.ScepticPercentage) / people, panel.DestituteIndicator.SecondaryIndicator.RepresentedValue, 5);
    }

    [Fact]
    public void CampaignDialogPricesAndLaunchesACampaign()
    {
        Play.NewGame();
        // A missing button counts as not interactable, so this passes whether the button is absent
        // or disabled before the dialog opens.
        Assert.False(Play.Button("NewCampaign")?.interactable ?? false);

        Play.OpenCampaign();
        // Opening the dialog pauses the game by setting the time scale to zero.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Rigged elections", Play.Text("Topic0Label"));
        Assert.False(Play.Button("Topic3").interactable);

        var established = Play.Find<DisinformationManager>().CurrentPopulationClasses.Single(c => c.RepresentedClass == PopulationClass.EstabilishedMiddleClass);
        // With 1.3 the float price falls just under 7800, so the shown "7800" proves the price is
        // rounded, not truncated to 7799.
        established.CampaignCoeficient = 1.3f;
        try
        {
            Play.Run("press Topic1", "press TrollAttack", "press EstabilishedMiddleClass");
            Assert.Equal("A herb that doctors hide from you.", Play.Text("TopicDescription"));
            // 4000 × 1.5 × 1.3 is 7799.9995 in float
            Assert.Equal("Launch campaign for 7800 $", Play.Text("Price"));
            var money = Play.Find<GlobalResourcesManager>().CurrentMoney;

            Play.Run("press Launch");

            Assert.Equal(money - 7800, Play.Find<GlobalResourcesManager>().CurrentMoney);
        }
        finally
        {
            // The coefficient goes back to 1.5 in finally, even when an assertion fails, because
            // the class object read here can be seen by later tests.
            established.CampaignCoeficient = 1.5f;
        }
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Find<NewCampaignUI>().DialogObject.activeSelf);
    }

    [Fact]
    public void CampaignDisinformsTilesWithinItsRange()
    {
        Play.NewGame();
        var inRange = Play.Tile(3, 3);
        var outOfRange = Play.Tile(3, 4);
        var inBefore = inRange.TileInfo.DisinformedPercentage;
        var outBefore = outOfRange.TileInfo.DisinformedPercentage;

        Play.OpenCampaign();
        Play.Run("press Topic0", "press MailCampaign", "press DestituteClass", "press Launch", "wait 1");

        // Within one second the campaign must raise the share on (3,3) by over ten points and
        // leave (3,4) no higher.
        Assert.True(inRange.TileInfo.DisinformedPercentage > inBefore + 0.1f);
        Assert.True(outOfRange.TileInfo.DisinformedPercentage <= outBefore);
    }

    [Fact]
    public void ClockAdvancesEveryTwoSecondsAtTheChosenSpeed()
    {
        Play.NewGame();
        // The game starts on day 1 and gains a day every two seconds at speed 1: 1 + 4 / 2 = 3.
        Play.Run("wait 4");
        Assert.Equal("3", Play.Text("DayText"));

        Play.Run("press Speed2", "wait 2");

        // Speed 2 fits two days into the next two seconds: 3 + 2 = 5.
        Assert.Equal(5, Play.Find<CurrentDateManager>().CurrentDay);
        var speed = Play.Button("Speed2").GetComponent<SpeedControlButton>();
        Assert.Equal(speed.SelectedColor, speed.ButtonImage.color);
        var other = Play.Button("Speed1").GetComponent<SpeedControlButton>();
        Assert.Equal(other.DefaultColor, other.ButtonImage.color);
    }

    [Fact]
    public void EachNewDayPaysAndThePanelShowsIt()
    {
        Play.NewGame();
        Play.Run("wait 2");

        var money = Play.Find<GlobalResourcesManager>().CurrentMoney;
        Assert.InRange(money - Scenes.StartingMoney, 7500, 12499);
        // Money is shown as whole US dollars with grouping, so 12345 appears as "$12,345".
        Assert.Equal(money.ToString("C0", System.Globalization.CultureInfo.GetCultureInfo("en-US")), Play.Text("MoneyText"));
        Assert.Equal("2", Play.Text("DayText"));
        var game = Play.Find<GameManager>();
        // The undecided share is a fraction shown as a whole percent: 0.237 gives "24%".
        Assert.Equal(System.Math.Round(game.TotalUndecided * 100) + "%", Play.Text("UndecidedText"));
        Assert.Equal(game.TotalSceptics, Play.Find<GlobalResourcesUI>().GlobalPopulationIndicator.SecondaryIndicator.RepresentedValue);
    }

    [Fact]
    public void WinningFreezesTheGameAndRestartPlaysAgain()
    {
        Play.NewGame();
        Play.OpenCampaign();
        // Twenty seconds of a social media campaign are expected to carry the disinformed share
        // past the win threshold.
        Play.Run("press Topic0", "press Socialmedia", "press DestituteClass", "press Launch", "wait 20");

        Assert.StartsWith("YOU WON", Play.Text("WinLoseText"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Find<GameManager>().TotalDisinformed >= GameManager.WinLooseThreshold);

        Play.Run("press Quit");
        // Application.Quit in the stubs only sets EngineHost.QuitRequested, so the test keeps
        // running and can go on to Restart.
        Assert.True(EngineHost.QuitRequested);

        Play.Run("press Restart");
        Assert.NotNull(Play.Find<NewGameController>());
        // Escape closes the help that opens with a new game; reaching day 2 after two seconds
        // shows the restart reset the clock and let time run again.
        Play.Run("press NewGame", "key Escape", "wait 2");
        Assert.Equal(2, Play.Find<CurrentDateManager>().CurrentDay);
    }

    [Fact]
    public void EventOpensOnItsDayAndBringsItsTopicsFirst()
    {
        Play.NewGame();
        var eventUI = Play.Find<EventUI>();
        // Polls one second at a time for at most twenty seconds and stops as soon as the event
        // dialog shows, so the day it opened on can be checked.
        for (int second = 0; second < 20 && !eventUI.UI.gameObject.activeSelf; second++)
        {
            Play.Run("wait 1");
        }

        var lastEvent = Play.Find<EventManager>().LastEvent;
        Assert.True(eventUI.UI.gameObject.activeSelf);
        Assert.InRange(Play.Find<CurrentDateManager>().CurrentDay, 3, 9);
        Assert.Same(lastEvent.Image, eventUI.Image.sprite);
        Assert.Equal(0f, Time.timeScale);

        // The first Escape closes only the help opened by Info, leaving the event dialog up; the
        // second closes the event and resumes time.
        Play.Run("press Info", "key Escape");
        Assert.True(eventUI.UI.gameObject.activeSelf);

        Play.Run("key Escape");
        Assert.False(eventUI.UI.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Play.OpenCampaign();
        // The event's topics come first and "Rigged elections" moves after them: with two event
        // topics it becomes Topic2.
        Assert.Equal(lastEvent.CampaignTopics[0].MethodName, Play.Text("Topic0Label"));
        Assert.Equal("Rigged elections", Play.Text($"Topic{lastEvent.CampaignTopics.Count}Label"));
    }

    [Fact]
    public void HelpOpensAtStartAndOnIAndShowsTexts()
    {
        Play.Menu();
        Play.Run("press NewGame");
        var info = Play.Find<InfoUI>();
        Assert.True(info.UI.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);

        Play.Run("press Mechanic2", "press InfoDestituteClass", "press InfoSocialmedia", "press InfoWater");
        Assert.Equal("Reach 45% disinformed to win. At 45% sceptics you lose.", Play.Text("MechanicsInfo"));
        Assert.Equal("Poor, and cheap to reach.", Play.Text("ClassesInfo"));
        Assert.Equal("Posts travel far, slowly.", Play.Text("MediaInfo"));
        Assert.StartsWith("Noone lives on water tiles", Play.Text("TilesInfo"));

        Play.Run("key Escape");
        Assert.False(info.UI.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Play.Run("key I");
        Assert.True(info.UI.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.All(new[] { "MechanicsInfo", "ClassesInfo", "MediaInfo", "TilesInfo" }, name => Assert.Equal("Select type", Play.Text(name)));
    }

    [Fact]
    public void HeatMapColoursTilesAndTheButtonTogglesIt()
    {
        Play.NewGame();
        var heat = Play.Tile(3, 2).GetComponent<TileSelectController>().HeatSpriteRenderrer;
        // The heat overlay is on from the start and tinted away from white; each press of Heat
        // toggles it.
        Assert.True(heat.enabled);
        Assert.NotEqual(Color.white, heat.color);

        Play.Run("press Heat");
        Assert.False(heat.enabled);

        Play.Run("press Heat");
        Assert.True(heat.enabled);
    }
}
