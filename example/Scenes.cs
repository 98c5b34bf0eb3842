/*
 * Builds the game's two scenes in code and registers them with EngineHost, MainMenu at build index
 * 0 and MainGame at 1. The builders only create objects, add components and wire fields and
 * listeners. EngineHost runs a builder with its building flag set and wakes the active objects
 * only once it returns, so every field set here, in any order, is in place before any Awake.
 * MainGame sets up the managers, fills a Tilemap from Map, makes inactive tile prefabs and builds
 * each UI panel under a Canvas. Small helpers name every object, which is how Player finds and
 * prints them.
 */
using System;
using System.Linq;
using Assets.Scripts.Entities.Map;
using Assets.Scripts.Entities.TileControl;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the Unity project's two scenes hold: scene 0 MainMenu and scene 1 MainGame.
/// </summary>
public static class Scenes
{
    /// <summary>Rows from the top; C city, F field, T forest, M meadow, V village, W water.</summary>
    public static readonly string[] Map =
    {
        "W W F T M F",
        "W F C C V T",
        "W M C F F M",
        "F V T M V W",
        "T F M F W W",
    };

    /// <summary>
    /// Money put into GlobalResourcesManager.CurrentMoney each time MainGame is built.
    /// </summary>
    public const int StartingMoney = 20000;

    /// <summary>
    /// The order sets the build index: MainMenu comes first, so Player's LoadScene(0) opens it.
    /// AddScene replaces by name, so calling this on every Start still leaves two entries.
    /// </summary>
    public static void Register()
    {
        EngineHost.AddScene("MainMenu", MainMenu);
        EngineHost.AddScene("MainGame", MainGame);
    }

    private static void MainMenu()
    {
        // Each scene makes its own camera and event system, because loading starts from an empty
        // object list.
        new GameObject("Camera").AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Label("Title", null, "DISINFORMATION");
        var newGame = Button("NewGame", null, "New Game");
        // The hover clip goes on the button's AudioSource and the click clip on the controller.
        // The EventTrigger hands Player's pointerEnter and pointerClick calls to the controller,
        // while onClick starts the game.
        var controller = newGame.gameObject.AddComponent<NewGameController>();
        newGame.gameObject.AddComponent<AudioSource>().clip = GameData.Clip("Hover");
        controller.Click = GameData.Clip("Click");
        var trigger = newGame.gameObject.AddComponent<EventTrigger>();
        trigger.pointerEnter = controller.PointerEnter;
        trigger.pointerClick = controller.PointerClick;
        newGame.onClick.AddListener(controller.StartGame);
    }

    private static void MainGame()
    {
        new GameObject("Camera").AddComponent<Camera>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // The managers get their own lists through ToList, so changing one of them leaves
        // GameData's lists alone; the assets inside are still shared.
        var disinformation = new GameObject("DisinformationManager").AddComponent<DisinformationManager>();
        disinformation.InitialMission = GameData.Mission;
        disinformation.CurrentAllowedDistributionMethods = GameData.Methods.ToList();
        disinformation.CurrentPopulationClasses = GameData.Classes.ToList();

        new GameObject("CurrentDateManager").AddComponent<CurrentDateManager>();
        new GameObject("GlobalResourcesManager").AddComponent<GlobalResourcesManager>().CurrentMoney = StartingMoney;
        var selection = new GameObject("SelectionManager").AddComponent<SelectionManager>();
        new GameObject("CampaignManager").AddComponent<CampaignManager>();
        new GameObject("GameManager").AddComponent<GameManager>();
        // Kept so that EventUI can be given to it as EventUIScreen further down.
        var events = new GameObject("EventManager").AddComponent<EventManager>();

        var map = new GameObject("Map");
        var tilemap = map.AddComponent<Tilemap>();
        var tiles = ScriptableObject.CreateInstance<TilesDefinition>();
        // One Tile per terrain letter. The same objects fill the TilesDefinition slots and the
        // tilemap cells, so a cell's tile is the very asset in the matching slot.
        var terrain = "CFTMVW".ToDictionary(letter => letter, letter => (TileBase)ScriptableObject.CreateInstance<Tile>());
        (tiles.City, tiles.Field, tiles.Forest, tiles.Meadow, tiles.Village, tiles.Water) = (terrain['C'], terrain['F'], terrain['T'], terrain['M'], terrain['V'], terrain['W']);
        // Map rows run top first but tilemap y grows upward, so text row r goes to y = Map.Length
        // - 1 - r: the first row, "W W F T M F", lands on y = 4. Only each cell's first letter is
        // looked up, and an unknown letter throws from the dictionary.
        for (int row = 0; row < Map.Length; row++)
        {
            var cells = Map[row].Split(' ');
            for (int column = 0; column < cells.Length; column++)
            {
                tilemap.SetTile(new Vector3Int(column, Map.Length - 1 - row, 0), terrain[cells[column][0]]);
            }
        }
        // TileGenerator gets tiles before its prefab slots are filled below; this works only
        // because no component wakes until the builder returns.
        map.AddComponent<TileGenerator>().Tiles = tiles;
        map.AddComponent<TileHeatMapper>().HeatmapConfig = new TileHeatMapper.HeatMapConfig
        {
            Master_DisinformedMax = new Color(1f, 0f, 0f),
            Master_DisinformedMin = new Color(1f, 0.7f, 0.7f),
            Master_SkepticsMax = new Color(0f, 0f, 1f),
            Master_SkepticsMin = new Color(0.7f, 0.7f, 1f),
            Master_Undecided = new Color(0.8f, 0.8f, 0.8f),
            Master_UndecidedTreshold = 0.7f,
        };
        map.AddComponent<TileSelector>().SelectionManager = selection;
        // Fetched, not added: some component added above must already have put TileAmbientAudio on
        // the map, or the next line throws. Water gets no ambient clip.
        var ambient = map.GetComponent<TileAmbientAudio>();
        (ambient.City, ambient.Field, ambient.Forest, ambient.Meadow, ambient.Village) =
            (GameData.Clip("City ambience"), GameData.Clip("Field ambience"), GameData.Clip("Forest ambience"), GameData.Clip("Meadow ambience"), GameData.Clip("Village ambience"));

        // Prefabs are templates: kept under an inactive object, they take no part in the scene.
        var prefabs = new GameObject("Prefabs").transform;
        // Deactivated before the prefabs are made under it, so Load never wakes them and Frame
        // never runs them: they get no Awake, OnEnable, Start or Update.
        prefabs.gameObject.SetActive(false);
        tiles.CityPrefab = Prefab<CityController>(prefabs);
        tiles.FieldPrefab = Prefab<FieldController>(prefabs);
        tiles.ForestPrefab = Prefab<ForestController>(prefabs);
        tiles.MeadowPrefab = Prefab<MeadowController>(prefabs);
        tiles.VillagePrefab = Prefab<VillageController>(prefabs);
        tiles.WaterPrefab = Prefab<WaterController>(prefabs);

        var canvas = new GameObject("Canvas").transform;
        // The indicator flags are text, bar and second bar. Money, nation response and day are
        // text only, the three shares add a bar, and population has two bars and no text.
        var global = Child("GlobalResourcesUI", canvas).AddComponent<GlobalResourcesUI>();
        global.MoneyIndicator = Indicator("Money", global.transform, true, false);
        global.NationResponseIndicator = Indicator("NationResponse", global.transform, true, false);
        global.CurrentDayIndicator = Indicator("Day", global.transform, true, false);
        global.GlobalUndecidedIndicator = Indicator("Undecided", global.transform, true, true);
        global.GlobalDisinformedIndicator = Indicator("Disinformed", global.transform, true, true);
        global.GlobalScepticsIndicator = Indicator("Sceptics", global.transform, true, true);
        global.GlobalPopulationIndicator = Indicator("Population", global.transform, false, true, true);

        // One button per time scale; at 0, Frame's deltaTime becomes zero. Names run Speed0,
        // Speed1, Speed2 and Speed4, with captions such as "2x".
        foreach (var scale in new[] { 0, 1, 2, 4 })
        {
            var speed = Button("Speed" + scale, canvas, scale + "x").gameObject.AddComponent<SpeedControlButton>();
            speed.RepresentedTimeScale = scale;
            // White matches the colour Player treats as plain, so only the selected speed prints a
            // colour, #FFCC00.
            speed.DefaultColor = Color.white;
            speed.SelectedColor = new Color(1f, 0.8f, 0f);
            speed.ButtonImage = speed.GetComponent<Image>();
            speed.GetComponent<Button>().onClick.AddListener(speed.OnPressed);
        }
        var heat = Button("Heat", canvas, "Heat map");
        heat.onClick.AddListener(heat.gameObject.AddComponent<HeatControlButton>().ShowHeat);
        // Declared before the Help button so its lambda can refer to it. The lambda reads the
        // variable when clicked, and the variable is set below before any frame runs.
        InfoUI info = null;
        Button("Info", canvas, "Help").onClick.AddListener(() => info.Open());

        var tileUI = Child("TileUI", canvas).AddComponent<TileUI>();
        // The campaign controls sit under ControlsUI, so deactivating ControlsUI hides them all
        // together.
        tileUI.ControlsUI = Child("ControlsUI", tileUI.transform);
        var controls = tileUI.ControlsUI.transform;
        tileUI.EstabilishedIndicator = Indicator("EstablishedShare", controls, false, true, true);
        tileUI.CosmopolitanIndicator = Indicator("CosmopolitanShare", controls, false, true, true);
        tileUI.TraditionalIndicator = Indicator("TraditionalShare", controls, false, true, true);
        tileUI.LocalConnectionsIndicator = Indicator("LocalConnectionsShare", controls, false, true, true);
        tileUI.ThreathenedIndicator = Indicator("ThreatenedShare", controls, false, true, true);
        tileUI.DestituteIndicator = Indicator("DestituteShare", controls, false, true, true);
        var newCampaign = Button("NewCampaign", controls, "New campaign");
        newCampaign.onClick.AddListener(newCampaign.gameObject.AddComponent<StartCampaignButton>().StartCampaign);

        var campaignUI = Child("NewCampaignUI", canvas).AddComponent<NewCampaignUI>();
        campaignUI.DialogObject = Child("DialogObject", campaignUI.transform);
        var dialog = campaignUI.DialogObject.transform;
        // Five topic slots, each a captionless button with its own label beside it.
        campaignUI.CampaignButtons = new Button[5];
        campaignUI.CampaignTexts = new Text[5];
        for (int i = 0; i < campaignUI.CampaignButtons.Length; i++)
        {
            // Copied on each pass: a lambda capturing i itself would see its final value, 5, on
            // every button.
            var topic = i;
            campaignUI.CampaignButtons[i] = Button("Topic" + i, dialog, null, () => campaignUI.ShowInfoForTopic(topic));
            campaignUI.CampaignTexts[i] = Label("Topic" + i + "Label", dialog, null);
        }
        // One button per enum member, named and captioned with the member name, passing the
        // member's int value.
        ForEach<DistributionMethod>((value, name) => Button(name, dialog, name, () => campaignUI.ShowInfoForMedia(value)));
        ForEach<PopulationClass>((value, name) => Button(name, dialog, name, () => campaignUI.ShowInfoForPopulation(value)));
        campaignUI.TopicDescription = Label("TopicDescription", dialog, null);
        campaignUI.MethodDescription = Label("MethodDescription", dialog, null);
        campaignUI.ClassDescription = Label("ClassDescription", dialog, null);
        campaignUI.CampaignPrice = Label("Price", dialog, "Launch campaign{0}");
        // Launch and Close are wired straight to NewCampaignUI through Button's onClick parameter.
        campaignUI.StartCampaignButton = Button("Launch", dialog, "Launch", campaignUI.StartCampaign);
        Button("Close", dialog, "Close", campaignUI.Close);

        var eventUI = Child("EventUI", canvas).AddComponent<EventUI>();
        // The cast holds because Child gives every object a RectTransform.
        eventUI.UI = (RectTransform)Child("UI", eventUI.transform).transform;
        eventUI.Image = Child("EventImage", eventUI.UI).AddComponent<Image>();
        events.EventUIScreen = eventUI;

        var winLose = Child("WinLoseUI", canvas).AddComponent<WinLoseUI>();
        winLose.Background = Child("Background", winLose.transform);
        // Hidden while building, so the panel and its children stay asleep until something shows
        // it.
        winLose.Background.SetActive(false);
        winLose.WinLoseText = Label("WinLoseText", winLose.Background.transform, null);
        Button("Restart", winLose.Background.transform, "Restart", winLose.Restart);
        Button("Quit", winLose.Background.transform, "Quit", winLose.QuitGame);

        // Filling info here completes the Help button's forward reference.
        info = Child("InfoUI", canvas).AddComponent<InfoUI>();
        info.UI = (RectTransform)Child("UI", info.transform).transform;
        var content = info.UI.gameObject.AddComponent<InfoUIContent>();
        content.MechanicsTexts = new[]
        {
            "Pick a tile, then launch a campaign: a topic, a way to spread it and a class to target.",
            "Each day brings pay. Events bring topics of their own.",
            "Reach 45% disinformed to win. At 45% sceptics you lose.",
        };
        content.MechanicsInfo = Label("MechanicsInfo", info.UI, null);
        content.ClassesInfo = Label("ClassesInfo", info.UI, null);
        content.MediaInfo = Label("MediaInfo", info.UI, null);
        content.TilesInfo = Label("TilesInfo", info.UI, null);
        // One button per mechanics text, captioned from 1 while passing a 0-based index.
        for (int i = 0; i < content.MechanicsTexts.Length; i++)
        {
            var mechanic = i;
            Button("Mechanic" + i, info.UI, "Mechanic " + (i + 1), () => content.ShowInfoForMechanics(mechanic));
        }
        ForEach<PopulationClass>((value, name) => Button("Info" + name, info.UI, name, () => content.ShowInfoForPopulation(value)));
        ForEach<DistributionMethod>((value, name) => Button("Info" + name, info.UI, name, () => content.ShowInfoForMedia(value)));
        // skip: 1 leaves out the first TileType value, so that value gets no info button.
        ForEach<TileType>((value, name) => Button("Info" + name, info.UI, name, () => content.ShowInfoForTile(value)), skip: 1);
        Button("CloseInfo", info.UI, "Close", info.Close);
    }

    /// <summary>
    /// Makes one tile template under the inactive parent, named after its controller type without
    /// "Controller": CityController gives City. TileSelectController is fetched and used at once,
    /// so it must come with the tile controller.
    /// </summary>
    private static T Prefab<T>(Transform parent) where T : BaseTileController
    {
        var tile = Child(typeof(T).Name.Replace("Controller", ""), parent).AddComponent<T>();
        tile.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
        var select = tile.GetComponent<TileSelectController>();
        select.HeatSpriteRenderrer = Child("Heat", tile.transform).AddComponent<SpriteRenderer>();
        select.SelectSpriteRenderrer = Child("Selection", tile.transform).AddComponent<SpriteRenderer>();
        // Off at the start, so Player prints no highlight for a tile until something turns this
        // renderer on.
        select.SelectSpriteRenderrer.enabled = false;
        // HoverColor must differ from SelectedColor, because Player tells the two apart by
        // comparing against HoverColor.
        select.HoverColor = new Color(1f, 1f, 0.5f);
        select.SelectedColor = new Color(1f, 1f, 0f);
        select.ClickSound = GameData.Clip("Tile click");
        select.Audio = tile.gameObject.AddComponent<AudioSource>();
        return tile;
    }

    private static GameObject Child(string name, Transform parent)
    {
        // Every object made here has a RectTransform, which the casts to RectTransform for the
        // EventUI and InfoUI panels and in Bar rely on. A null parent leaves the object at the
        // root, as with the menu's Title and NewGame.
        var child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent);
        return child;
    }

    private static Text Label(string name, Transform parent, string text)
    {
        var label = Child(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button gets an Image with the shared blank sprite. When label isn't null, it also gets
    /// a child Text named name plus "Label"; being the first child, that Text is what Player prints
    /// as the caption.
    /// </summary>
    private static Button Button(string name, Transform parent, string label, Action onClick = null)
    {
        var button = Child(name, parent).AddComponent<Button>();
        button.gameObject.AddComponent<Image>().sprite = GameData.Blank;
        if (label != null)
        {
            Label(name + "Label", button.transform, label);
        }
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static ResourceIndicator Indicator(string name, Transform parent, bool text, bool bar, bool secondBar = false)
    {
        var indicator = Child(name, parent).AddComponent<ResourceIndicator>();
        // Parts not asked for stay null.
        indicator.ResourceText = text ? Label(name + "Text", indicator.transform, null) : null;
        indicator.MainIndicator = bar ? Bar(name + "Bar", indicator.transform) : null;
        indicator.SecondaryIndicator = secondBar ? Bar(name + "SecondBar", indicator.transform) : null;
        return indicator;
    }

    private static IndicatorFillPercentageUI Bar(string name, Transform parent)
    {
        // Every bar is 200 by 20 with a RectMask2D, whatever indicator it belongs to.
        var bar = Child(name, parent);
        ((RectTransform)bar.transform).rect = new Rect(0f, 0f, 200f, 20f);
        bar.AddComponent<RectMask2D>();
        return bar.AddComponent<IndicatorFillPercentageUI>();
    }

    /// <summary>
    /// Values are unboxed to int, so T must be int-backed or Cast throws. skip drops the first
    /// values in the order Enum.GetValues returns them.
    /// </summary>
    private static void ForEach<T>(Action<int, string> make, int skip = 0) where T : Enum
    {
        foreach (var value in Enum.GetValues(typeof(T)).Cast<int>().Skip(skip))
        {
            make(value, Enum.GetName(typeof(T), value));
        }
    }
}
