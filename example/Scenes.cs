// Builds the game's four scenes in code, as the engine would from its scene files: objects with
// the scripts of src/ and every field that those scripts read, handed to the engine stand-in by
// the names the scripts load. Art is a blank placeholder.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;

/// <summary>
/// Each builder creates its objects while the engine is building a scene, so no script gets Awake
/// until the builder has set every field; the engine wakes them all after the builder returns.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Pads, Players and Colours line up by index: index 0 is the first pad, GREEN and "Green", and
    /// so on up to the fourth pad, RED and "Red".
    /// </summary>
    public static readonly XboxController[] Pads = { XboxController.First, XboxController.Second, XboxController.Third, XboxController.Fourth };
    public static readonly PLAYER[] Players = { PLAYER.GREEN, PLAYER.BLUE, PLAYER.YELLOW, PLAYER.RED };
    public static readonly string[] Colours = { "Green", "Blue", "Yellow", "Red" };

    /// <summary>The court's characters: name, then the change to population, power, gold and food.</summary>
    static readonly (string name, float population, float power, float gold, float food)[] Events =
    {
        ("Wizard", 0, 5, 0, 0),
        ("Baker", 0, 0, -3, 8),
        ("General", -5, 10, 0, 0),
        ("Merchant", 0, 0, 10, -5),
        ("Farmer", 3, 0, 0, 6),
        ("Priest", 5, -3, 0, 0),
        ("Jester", 0, -5, 5, 0),
        ("Blacksmith", 0, 6, -4, 0),
        ("Spy", 0, 8, -6, 0),
        ("Diplomat", 0, -4, 0, 4),
        ("Tax collector", -4, 0, 9, 0),
        ("Knight", 0, 7, 0, -3),
        ("Fisherman", 0, 0, 2, 5),
        ("Miner", -2, 0, 8, 0),
        ("Bard", 4, 0, -2, 0),
        ("Alchemist", 0, 0, 12, -8),
        ("Hunter", -1, 0, 0, 7),
        ("Shipwright", 0, 3, -5, 4),
        ("Healer", 8, 0, -4, 0),
        ("Builder", 6, 0, -6, 0),
        ("Pirate", -3, 0, 7, 0),
        ("Monk", 0, -6, 0, 6),
        ("Noble", -4, 5, 5, 0),
        ("Shepherd", 2, 0, 0, 4),
        ("Brewer", 3, 0, 3, -4),
        ("Architect", 0, 4, -8, 0),
        ("Mercenary", -6, 9, -3, 0),
        ("Scholar", 2, 2, -2, 0),
        ("Beggar", 5, 0, 0, -5),
        ("Plague doctor", -8, 0, 0, 8),
        ("Dragon", -10, -5, 15, 0),
        ("Harvest spirit", 0, 0, -5, 12),
    };

    /// <summary>
    /// These keys are the names Engine.Load looks up; loading a name that is not registered here
    /// throws KeyNotFoundException from the scene dictionary.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("SelectCharacters", SelectCharacters);
        Engine.AddScene("Select", Select);
        Engine.AddScene("Court", Court);
    }

    static void MainMenu()
    {
        // Only the first pad drives the main menu.
        var menu = Add<MainMenuInput>("Menu");
        menu.controller = XboxController.First;
        menu.IntroT = Words("Intro", "Four courtiers, one realm. Each day the court decides its fate.");

        // The camera takes the shake: ShakeTransform's Awake stores it in the static MainTransform
        // when the scene wakes. The starter holds a position shake of 0.3 and a rotation shake of
        // 2.
        Add<ShakeTransform>("Main Camera");
        var shake = Add<ShakeStarter>("Shake");
        shake.myShakeData = Shake(ScreenShakeData.ShakeTarget.Position, 0.3f);
        shake.myShakeData2 = Shake(ScreenShakeData.ShakeTarget.Rotation, 2);
    }

    static void SelectCharacters()
    {
        // Four lobby slots, one per pad, each with a faint white slot image (alpha 0.1, which
        // Program prints as "#FFF alpha 0.1") and a ready image that starts disabled.
        for (int i = 0; i < 4; i++)
        {
            var lobby = Add<PlayerSelectionInput>("Pad " + (i + 1));
            lobby.ctrl = Pads[i];
            var slot = Add<Image>("Slot", lobby.transform);
            slot.color = new Color(1, 1, 1, 0.1f);
            lobby.ui = slot.gameObject;
            lobby.readyImg = Add<Image>("Ready", lobby.transform);
            lobby.readyImg.enabled = false;
        }
    }

    static void Select()
    {
        // One object carries all four CharacterSelectInput components, one per player and pad, and
        // the select screen is handed that object.
        var inputman = new GameObject("inputman");
        for (int i = 0; i < 4; i++)
        {
            var input = inputman.AddComponent<CharacterSelectInput>();
            input.player = Players[i];
            input.controller = Pads[i];
        }
        Add<SelectCharacterScreen>("Select screen").inputman = inputman;

        var icons = Add<PlayerIconController>("Icons");
        // Each thumb wobbler starts on a hidden object of its own; the P1 to P4 fields get Blue,
        // Green, Red and Yellow in that order, which differs from the order of Colours.
        icons.ThumbsWobbleData = Wobble(0.5f);
        icons.P1_LikeWobble = Thumb("Blue likes");
        icons.P1_DislikeWobble = Thumb("Blue dislikes");
        icons.P2_LikeWobble = Thumb("Green likes");
        icons.P2_DislikeWobble = Thumb("Green dislikes");
        icons.P3_LikeWobble = Thumb("Red likes");
        icons.P3_DislikeWobble = Thumb("Red dislikes");
        icons.P4_LikeWobble = Thumb("Yellow likes");
        icons.P4_DislikeWobble = Thumb("Yellow dislikes");
        icons.StartCourtText = Words("Court text", "The court awaits");
        // The rules text sits under RulesParent, so hiding that one object hides the text with it.
        icons.RulesParent = new GameObject("Rules");
        Words("Rules text", "Vote X, A or B each day. Score when your liked resource leads and your disliked one trails.", icons.RulesParent.transform);
    }

    static void Court()
    {
        var game = Add<CourtGame>("Court");
        game.sliderTimer = Add<Slider>("Timer");
        game.SliderFill = Add<Image>("Fill", game.sliderTimer.transform);
        // The timer fill runs from green at 0 through yellow at 0.5 to red at 1.
        game.SliderGradient = new Gradient
        {
            colorKeys = new[] { new GradientColorKey(new Color(0, 1, 0), 0), new GradientColorKey(new Color(1, 1, 0), 0.5f), new GradientColorKey(new Color(1, 0, 0), 1) }
        };
        game.textDay = Add<Text>("Day");
        game.ScreenFade = Add<Image>("Screen fade");
        // The fade starts as fully transparent black, which Program prints as "clear".
        game.ScreenFade.color = new Color(0, 0, 0, 0);

        // Each name text gets an Animation, so that plays on it show up in the printout.
        var names = Colours.Select(c => Words(c + " name", c)).ToArray();
        foreach (var name in names)
            name.gameObject.AddComponent<Animation>();
        var points = Colours.Select(c => Words(c + " points", "0 Points")).ToArray();
        // The point image becomes a prefab: Engine.Prefab takes it out of the running scene, and
        // every tally holds it as the original to copy.
        var point = Engine.Prefab(Add<Image>("Point").gameObject);
        var tallies = Colours.Select(c => Add<PointCounter>(c + " tally")).ToArray();
        foreach (var tally in tallies)
            tally.PointImagePrefab = point;
        (game.playerGreenName, game.playerBlueName, game.playerYellowName, game.playerRedName) = (names[0], names[1], names[2], names[3]);
        (game.playerGreenPoints, game.playerBluePoints, game.playerYellowPoints, game.playerRedPoints) = (points[0], points[1], points[2], points[3]);
        (game.p1_PointCounter, game.p2_PointCounter, game.p3_PointCounter, game.p4_PointCounter) = (tallies[0], tallies[1], tallies[2], tallies[3]);

        // The win screen starts 10 units above the origin with a lerp offset of -10, so position
        // plus offset is the origin; its lerp time is one second.
        var winScreen = Add<ObjectLerper>("Win screen");
        winScreen.transform.position = new Vector3(0, 10, 0);
        winScreen.myLerpOffset = new Vector3(0, -10, 0);
        winScreen.myLerpTime = 1;
        winScreen.myLerpCurve = Ease();
        game.WinScreenLerper = winScreen;
        game.WinScreenWobble = winScreen.gameObject.AddComponent<ObjectWobbler>();
        game.WinScreenWobbleData = Wobble(0.2f);
        // The four win texts are children of the win screen and start hidden.
        var wins = Colours.Select(c => Words(c + " wins", c + " rules the realm!", winScreen.transform).gameObject).ToArray();
        foreach (var win in wins)
            win.SetActive(false);
        (game.GreenWinObject, game.BlueWinObject, game.YellowWinObject, game.RedWinObject) = (wins[0], wins[1], wins[2], wins[3]);

        var resources = Add<ResourceManager>("Resources");
        // Starting resources are an SO_Event with all four modifiers at 50, half of the maximum of
        // 100 that Resource gives each slider.
        resources.myStartingResources = ScriptableObject.CreateInstance<SO_Event>();
        resources.myStartingResources.Name = "Starting resources";
        resources.myStartingResources.PopulationModifier = resources.myStartingResources.PowerModifier = 50;
        resources.myStartingResources.GoldModifier = resources.myStartingResources.FoodModifier = 50;
        // Green marks the leading resource and red the losing one.
        resources.LeadingColor = new Color(0, 1, 0);
        resources.LosingColor = new Color(1, 0, 0);
        resources.IconWobbleData = Wobble(0.3f);
        resources.ParentWobbleData = Wobble(0.2f);
        (resources.WinScreenWobble, resources.WinScreenWobbleData, resources.WinScreenLerper) = (game.WinScreenWobble, game.WinScreenWobbleData, game.WinScreenLerper);
        (resources.PopParent, resources.PopulationSlider, resources.PopIconWobbler, resources.PopIconSprite) = Resource("Population", resources.transform);
        (resources.PowerParent, resources.PowerSlider, resources.PowerIconWobbler, resources.PowerIconSprite) = Resource("Power", resources.transform);
        (resources.GoldParent, resources.GoldSlider, resources.GoldIconWobbler, resources.GoldIconSprite) = Resource("Gold", resources.transform);
        (resources.FoodParent, resources.FoodSlider, resources.FoodIconWobbler, resources.FoodIconSprite) = Resource("Food", resources.transform);

        var spawner = Add<EventSpawner>("Events");
        var spawnPosition = Add<Transform>("EventSpawnPosition", spawner.transform);
        // Three spawn points under EventSpawnPosition at x = 6i - 12 for i from 1 to 3, that is
        // -6, 0 and 6, all at y -6.
        for (int i = 1; i <= 3; i++)
            Add<Transform>("SpawnPos " + i, spawnPosition).position = new Vector3(6 * i - 12, -6, 0);
        (spawner.VoteSpriteOne, spawner.VoteSpriteTwo, spawner.VoteSpriteThree) = (new Sprite { name = "X" }, new Sprite { name = "A" }, new Sprite { name = "B" });
        // The library starts with every event in TotalEvents and none in RemaigningEvents.
        spawner.EventLibary = Library();
        // The prefab field is private on EventSpawner, so it is set by reflection.
        Set(spawner, "EventBehaviourPrefab", EventPrefab());

        // The notice text starts empty and carries an Animation and a CourtNotify on the same
        // object.
        var notify = Words("Notice", "");
        notify.gameObject.AddComponent<Animation>();
        notify.gameObject.AddComponent<CourtNotify>();

        // One CourtPlayer per colour, bound to the player and pad of the same index.
        for (int i = 0; i < 4; i++)
        {
            var player = Add<CourtPlayer>(Colours[i] + " player");
            player.player = Players[i];
            player.controller = Pads[i];
        }
    }

    /// <summary>
    /// Builds one resource bar: a wobbling parent named after the resource, with a slider (maximum
    /// 100, plus an Animation) and a sprite icon with its own wobbler under it; the tuple order
    /// matches the fields it is assigned to.
    /// </summary>
    static (ObjectWobbler, Slider, ObjectWobbler, SpriteRenderer) Resource(string name, Transform parent)
    {
        var wobbler = Add<ObjectWobbler>(name, parent);
        var slider = Add<Slider>(name + " slider", wobbler.transform);
        slider.maxValue = 100;
        slider.gameObject.AddComponent<Animation>();
        var icon = Add<SpriteRenderer>(name + " icon", wobbler.transform);
        // The icon gets a blank sprite, so its sprite is not null.
        icon.sprite = new Sprite();
        return (wobbler, slider, icon.gameObject.AddComponent<ObjectWobbler>(), icon);
    }

    /// <summary>
    /// The event prefab: the root slides by +6 on y over one second, and its children hold the
    /// character, the speech bubble, the name and text, and the vote sprite.
    /// </summary>
    static GameObject EventPrefab()
    {
        var root = new GameObject("Event");
        var behaviour = root.AddComponent<EventBehaviour>();
        var lerper = root.AddComponent<ObjectLerper>();
        lerper.myLerpOffset = new Vector3(0, 6, 0);
        lerper.myLerpTime = 1;
        lerper.myLerpCurve = Ease();

        var character = Add<SpriteRenderer>("Character", root.transform);
        var bubble = Add<SpriteRenderer>("Speech bubble", root.transform);
        // These private EventBehaviour fields are set by name as they stand; a name that matches
        // no private instance field leaves GetField with null, and SetValue then throws when Court
        // builds.
        Set(behaviour, "CharacterSprite", character);
        Set(behaviour, "SpeechBuble", bubble);
        Set(behaviour, "EventName", Words("Name", "", root.transform));
        Set(behaviour, "EventText", Words("Text", "", root.transform));
        Set(behaviour, "LerpCurve", Ease());
        behaviour.VoteSprite = Add<SpriteRenderer>("Vote", root.transform);
        behaviour.mySpriteWobler = character.gameObject.AddComponent<ObjectWobbler>();
        behaviour.myTexboxWobler = bubble.gameObject.AddComponent<ObjectWobbler>();
        behaviour.myWobbleData = Wobble(0.5f);
        behaviour.myTextWobbleData = Wobble(0.2f);
        // Engine.Prefab takes the whole tree out of the running scene, so only copies of it ever
        // run.
        return Engine.Prefab(root);
    }

    static SO_EventLibary Library()
    {
        // Each of the 32 entries in Events becomes its own event with a blank sprite and the
        // table's four modifiers.
        var library = ScriptableObject.CreateInstance<SO_EventLibary>();
        library.RemaigningEvents = new List<SO_Event>();
        library.TotalEvents = new List<SO_Event>();
        foreach (var e in Events)
        {
            var ev = ScriptableObject.CreateInstance<SO_Event>();
            ev.Name = e.name;
            ev.CharacterSprite = new Sprite();
            (ev.PopulationModifier, ev.PowerModifier, ev.GoldModifier, ev.FoodModifier) = (e.population, e.power, e.gold, e.food);
            var changes = new[] { (e.population, "Population"), (e.power, "Power"), (e.gold, "Gold"), (e.food, "Food") };
            // The text lists the nonzero changes with their sign, so Baker gives "-3 Gold, +8
            // Food"; an event with no changes would get an empty text.
            ev.EventText = string.Join(", ", changes.Where(c => c.Item1 != 0).Select(c => c.Item1.ToString("+0;-0") + " " + c.Item2));
            library.TotalEvents.Add(ev);
        }
        return library;
    }

    /// <summary>
    /// Makes a new named object under parent, or at the root when parent is null, and returns its
    /// T.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        // The parent is set before the component is added because the engine's Wake reads
        // activeInHierarchy through the parent; while a scene builds, Wake does nothing anyway.
        go.transform.parent = parent;
        // GetComponent catches types the object already has, such as the Transform every
        // GameObject is made with, so Add<Transform> returns that one instead of adding a second.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static TextMeshProUGUI Words(string name, string text, Transform parent = null)
    {
        var words = Add<TextMeshProUGUI>(name, parent);
        words.text = text;
        return words;
    }

    static ObjectWobbler Thumb(string name)
    {
        var thumb = Add<ObjectWobbler>(name);
        // Thumb objects start inactive, so their wobblers wake only once shown.
        thumb.gameObject.SetActive(false);
        return thumb;
    }

    static ScaleWobbleData Wobble(float power)
    {
        // Each call makes its own data object, so callers never share one.
        var data = ScriptableObject.CreateInstance<ScaleWobbleData>();
        data.myWobblePower = power;
        return data;
    }

    static ScreenShakeData Shake(ScreenShakeData.ShakeTarget target, float amplitude)
    {
        var data = ScriptableObject.CreateInstance<ScreenShakeData>();
        data.Init(amplitude, 4, 1.5f, data.blendOverLifetime, target);
        return data;
    }

    /// <summary>
    /// Keys at (0, 0) and (1, 1), so the curve starts at 0 and ends at 1 over one unit of time.
    /// </summary>
    static AnimationCurve Ease() => new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    /// <summary>Sets a field the script keeps private for the scene, as [SerializeField] lets the engine.</summary>
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
