/*
 * Plays the game's scenes end to end by stepping the engine in fixed 1/60 s frames and feeding
 * stub pad presses, then asserts on scene objects and static game state. The static constructor
 * registers the scenes once and sends every engine print into the shared Log. Parallel test runs
 * are turned off for the assembly, and the log, pad states and game statics are shared between
 * tests. Run converts seconds to frames, and Press wraps a held button in set, step, release and
 * one more step. StartCourt fixes every colour's likes before loading the court, so the scores can
 * be predicted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, through the scenes as the example builds them, played with
/// pad presses frame by frame.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Run and Press count time in steps of this length.
    /// </summary>
    const float Frame = 1 / 60f;
    /// <summary>
    /// StartCourt clears the log, and the court-day test checks that no line in it starts with
    /// "Error".
    /// </summary>
    static readonly List<string> Log = new List<string>();

    static JobTests()
    {
        Scenes.Register();
        Engine.Print = Log.Add;
    }

    /// <summary>
    /// Rounds to the nearest frame count: Run(4.5f) steps 270 frames, and Run(1.1f) steps 66.
    /// </summary>
    static void Run(float seconds)
    {
        for (int i = 0; i < (int)(seconds * 60 + 0.5f); i++)
            Engine.Step(Frame);
    }

    /// <summary>
    /// The stub stamps each change with the next frame number, so the stepped frames see a
    /// button-down, and the release needs one further step to show as a button-up. A held time of 0
    /// means a single frame; Press(1, Start, 1) holds for 60 frames.
    /// </summary>
    static void Press(int pad, XboxButton button, float held = 0)
    {
        XCI.SetButton(Scenes.Pads[pad - 1], button, true);
        Run(held > 0 ? held : Frame);
        XCI.SetButton(Scenes.Pads[pad - 1], button, false);
        Engine.Step(Frame);
    }

    /// <summary>
    /// First throws if no object has the name, and picks the earliest match if there are several.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);
    static T Find<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// Each colour gets a fixed like and dislike, which the Score helper in the court-day test
    /// mirrors. The log is cleared before the load, so it holds only this court's prints.
    /// </summary>
    static void StartCourt()
    {
        GameUtility.SetLikes(PLAYER.GREEN, RESOURCE_CHANGED.FOOD, RESOURCE_CHANGED.GOLD);
        GameUtility.SetLikes(PLAYER.BLUE, RESOURCE_CHANGED.POWER, RESOURCE_CHANGED.FOOD);
        GameUtility.SetLikes(PLAYER.YELLOW, RESOURCE_CHANGED.POPULATION, RESOURCE_CHANGED.POWER);
        GameUtility.SetLikes(PLAYER.RED, RESOURCE_CHANGED.GOLD, RESOURCE_CHANGED.POPULATION);
        Log.Clear();
        Engine.Load("Court");
        Engine.Step(Frame);
    }

    static EventBehaviour[] Options() =>
        new[] { EventSpawner.Instance.myEventOption_1, EventSpawner.Instance.myEventOption_2, EventSpawner.Instance.myEventOption_3 };

    static string Notice => Find<TextMeshProUGUI>("Notice").text;

    /// <summary>
    /// The order is population, power, gold, food, matching the kinds array and the indices passed
    /// to Score.
    /// </summary>
    static float[] Totals()
    {
        var now = ResourceManager.Instance.GetCurrentResources();
        return new[] { now.PopulationModifier, now.PowerModifier, now.GoldModifier, now.FoodModifier };
    }

    [Fact]
    public void MainMenuFadesTheIntroOpensTheLobbyAfterSixSecondsAndQuits()
    {
        Engine.Load("MainMenu");
        var menu = Find<MainMenuInput>("Menu");
        var intro = Find<TextMeshProUGUI>("Intro");

        Press(1, XboxButton.DPadDown);
        // The field is private, so the test reads it by reflection. One D-pad press down moves it
        // to 1.
        Assert.Equal(1, typeof(MainMenuInput).GetField("menu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu));

        // After 4.5 s the intro is almost faded out, and at 5.1 s it is gone. The lobby opens by
        // about 6 s.
        Run(4.5f);
        Assert.InRange(intro.alpha, 0.05f, 0.2f);
        Run(0.6f);
        Assert.Equal(0, intro.alpha);
        Assert.Equal("MainMenu", Engine.Scene);
        Run(0.9f);
        Assert.Equal("SelectCharacters", Engine.Scene);

        menu.QuitGame();
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void ScreenShakeMovesTheCameraThenLeavesItAtRest()
    {
        Engine.Load("MainMenu");
        var camera = Find<Transform>("Main Camera");

        Run(0.3f);
        // Vector3 and Quaternion have no equality operators here, so these checks use exact
        // field-by-field struct equality.
        Assert.NotEqual(Vector3.zero, camera.position);
        Assert.NotEqual(Quaternion.identity, camera.rotation);

        Run(1.5f);
        Assert.Equal(Vector3.zero, camera.position);
        Assert.Equal(Quaternion.identity, camera.rotation);
    }

    [Fact]
    public void LobbyJoinsCancelsReadiesAndOpensTheSelectOnceTwoPadsAreReady()
    {
        Engine.Load("SelectCharacters");
        var slot = Find("Pad 1").transform.Find("Slot").GetComponent<Image>();
        var ready = Find("Pad 1").transform.Find("Ready").GetComponent<Image>();

        Press(1, XboxButton.A);
        // Joining with A makes the slot opaque, and B drops it back to 0.1.
        Assert.Equal(1f, slot.color.a);
        Press(1, XboxButton.B);
        Assert.Equal(0.1f, slot.color.a);

        Press(1, XboxButton.Start);
        Assert.True(ready.enabled);
        Press(1, XboxButton.Start);
        Assert.False(ready.enabled);
        // One ready pad is not enough to leave the lobby; pad 2 readying as well opens the select
        // screen. After a reload, pad 1 alone is again not enough, so readiness is not kept across
        // loads.
        Press(1, XboxButton.Start);
        Assert.Equal("SelectCharacters", Engine.Scene);
        Press(2, XboxButton.Start);
        Assert.Equal("Select", Engine.Scene);

        Engine.Load("SelectCharacters");
        Press(1, XboxButton.Start);
        Assert.Equal("SelectCharacters", Engine.Scene);
    }

    [Fact]
    public void CharacterSelectLocksEveryPickAfterStartIsHeldAndThenOpensTheCourt()
    {
        // Every like is cleared first, so the check after the short hold shows that nothing was
        // saved.
        foreach (var player in Scenes.Players)
            GameUtility.SetLikes(player, RESOURCE_CHANGED.NONE, RESOURCE_CHANGED.NONE);
        Engine.Load("Select");
        var courtText = Find<TextMeshProUGUI>("Court text");

        var picks = new[]
        {
            (XboxButton.A, XboxButton.DPadDown), (XboxButton.X, XboxButton.DPadLeft),
            (XboxButton.Y, XboxButton.DPadUp), (XboxButton.B, XboxButton.DPadRight),
        };
        // Each pad presses a face button and then a D-pad direction. Pad 1's A and DPadDown end as
        // green liking and disliking FOOD.
        for (int pad = 1; pad <= 4; pad++)
        {
            Press(pad, picks[pad - 1].Item1);
            Press(pad, picks[pad - 1].Item2);
        }
        foreach (var colour in Scenes.Colours)
        {
            Assert.True(Find(colour + " likes").activeSelf);
            Assert.True(Find(colour + " dislikes").activeSelf);
        }

        // Holding Start for 1 s leaves the court text part-faded; after the release it fades back
        // to 0 and no likes are saved.
        Press(1, XboxButton.Start, 1);
        Assert.InRange(courtText.alpha, 0.5f, 0.8f);
        Run(1);
        Assert.Equal(0, courtText.alpha);
        Assert.False(Find("Rules").activeSelf);
        Assert.Equal(RESOURCE_CHANGED.NONE, GameUtility.greenLikes);

        // A 3 s hold fills the text, shows the rules and saves each colour's picks. The court
        // still waits for a second pad's Start.
        Press(1, XboxButton.Start, 3);
        Assert.Equal(1, courtText.alpha);
        Assert.True(Find("Rules").activeSelf);
        Assert.Equal((RESOURCE_CHANGED.FOOD, RESOURCE_CHANGED.FOOD), (GameUtility.greenLikes, GameUtility.greenDislikes));
        Assert.Equal((RESOURCE_CHANGED.POPULATION, RESOURCE_CHANGED.POPULATION), (GameUtility.blueLikes, GameUtility.blueDislikes));
        Assert.Equal((RESOURCE_CHANGED.POWER, RESOURCE_CHANGED.POWER), (GameUtility.yellowLikes, GameUtility.yellowDislikes));
        Assert.Equal((RESOURCE_CHANGED.GOLD, RESOURCE_CHANGED.GOLD), (GameUtility.redLikes, GameUtility.redDislikes));
        Assert.Equal("Select", Engine.Scene);

        Press(2, XboxButton.Start);
        Assert.Equal("Court", Engine.Scene);

        Engine.Load("Select");
        Press(2, XboxButton.Start);
        Assert.Equal("Select", Engine.Scene);
    }

    [Fact]
    public void CharacterSelectOpensTheCourtAfterFourPlayersAreReady()
    {
        Engine.Load("Select");
        Engine.Step(Frame);
        // The frame stepped after the calls lets the scene change show: three ready players keep
        // the select screen, and the fourth opens the court.
        for (int i = 0; i < 3; i++)
            SelectCharacterScreen.Instance.PlayerReady();
        Engine.Step(Frame);
        Assert.Equal("Select", Engine.Scene);

        SelectCharacterScreen.Instance.PlayerReady();
        Engine.Step(Frame);
        Assert.Equal("Court", Engine.Scene);
    }

    [Fact]
    public void CourtDayAppliesTheVotedEventScoresThePlayersAndStartsTheNextDay()
    {
        StartCourt();
        var game = Object.FindObjectOfType<CourtGame>();
        var day1 = Options();
        var names = day1.Select(o => o.transform.Find("Name").GetComponent<TextMeshProUGUI>().text).ToArray();
        // The day label ends with a space.
        Assert.Equal("Day: 1 ", Find<Text>("Day").text);
        Assert.Equal(3, names.Distinct().Count());

        Run(4);
        Assert.All(day1, o => Assert.Equal(1, o.transform.Find("Speech bubble").GetComponent<SpriteRenderer>().color.a));
        Assert.All(day1, o => Assert.Equal(0, o.transform.position.y, 3));
        // After 4 s the bubbles are opaque, the options rest at y 0, and the slider fill takes the
        // gradient colour at the timer's value.
        Assert.InRange(game.sliderTimer.value, 0.39f, 0.42f);
        Assert.Equal(game.SliderGradient.Evaluate(game.sliderTimer.value), game.SliderFill.color);

        // The votes stand A, A, X, X until pad 4 switches to A, which leaves A ahead by three to
        // one. The second option is the one voted with A.
        Press(1, XboxButton.A);
        Press(2, XboxButton.A);
        Press(3, XboxButton.X);
        Press(4, XboxButton.X);
        Press(4, XboxButton.A);
        Assert.True(day1[1].transform.Find("Character").localScale.x > 1);
        Press(1, XboxButton.Y);
        Assert.Equal(1, Find<Animation>("Green name").timesPlayed);

        var chosen = day1[1].ReturnEventMods();
        // Each total starts at 50 and moves by the chosen event's modifier.
        float[] expected = { 50 + chosen.PopulationModifier, 50 + chosen.PowerModifier, 50 + chosen.GoldModifier, 50 + chosen.FoodModifier };
        Run(6);
        Assert.Equal("The court decides on: A", Notice);
        Assert.Equal(expected, Totals());

        Run(1.5f);
        var kinds = new[] { "Population", "Power", "Gold", "Food" };
        var sliders = kinds.Select(r => Find<Slider>(r + " slider")).ToArray();
        var icons = kinds.Select(r => Find<SpriteRenderer>(r + " icon")).ToArray();
        var resources = ResourceManager.Instance;
        for (int r = 0; r < 4; r++)
        {
            Assert.Equal(expected[r], sliders[r].value, 0);
            Assert.Equal(expected[r] != 50, sliders[r].GetComponent<Animation>().timesPlayed > 0);
            // Minimum is tested first, so if every total is equal, every icon takes LosingColor.
            var colour = expected[r] == expected.Min() ? resources.LosingColor : expected[r] == expected.Max() ? resources.LeadingColor : Color.white;
            Assert.Equal(colour, icons[r].color);
        }

        // Liked highest and disliked lowest each score one, ties counting.
        int Score(int like, int dislike) => (expected[like] == expected.Max() ? 1 : 0) + (expected[dislike] == expected.Min() ? 1 : 0);
        // Indices are population 0, power 1, gold 2, food 3, so green is Score(3, 2), liking food
        // and disliking gold. With totals {60, 50, 40, 50}, green scores 0 + 1 = 1.
        var scores = new[] { Score(3, 2), Score(1, 3), Score(0, 1), Score(2, 0) };
        for (int p = 0; p < 4; p++)
        {
            Assert.Equal(scores[p], GameUtility.AllPlayers[(PLAYER)p].points);
            Assert.Equal(scores[p] + " Points", Find<TextMeshProUGUI>(Scenes.Colours[p] + " points").text);
            Assert.Equal(scores[p], Find<Transform>(Scenes.Colours[p] + " tally").childCount);
        }
        // The options that were not chosen rise away and their bubbles fade.
        Assert.True(day1[0].transform.position.y > 1);
        Assert.True(day1[2].transform.position.y > 1);
        Assert.Equal(0, day1[0].transform.Find("Speech bubble").GetComponent<SpriteRenderer>().color.a);

        Run(0.5f);
        Assert.Equal("Day: 2 ", Find<Text>("Day").text);
        var day2 = Options();
        // Day 2 has new option objects and names, and the option chosen on day 1 drops to y -10.
        Assert.Empty(day2.Intersect(day1));
        Assert.Empty(day2.Select(o => o.transform.Find("Name").GetComponent<TextMeshProUGUI>().text).Intersect(names));
        Run(1);
        Assert.Equal(-10, day1[1].transform.position.y, 3);
        Assert.DoesNotContain(Log, line => line.StartsWith("Error"));
    }

    [Fact]
    public void CourtAppliesNoEventOnATieOrWhenNobodyVotes()
    {
        StartCourt();
        Run(3);
        Press(1, XboxButton.X);
        Press(2, XboxButton.X);
        Press(3, XboxButton.B);
        Press(4, XboxButton.B);
        Run(7);
        // A two-to-two split names both options and applies nothing, so every total stays at 50.
        Assert.Equal("The court votes are tied between X and B!", Notice);
        Assert.Equal(new float[] { 50, 50, 50, 50 }, Totals());

        Run(5);
        Press(1, XboxButton.X);
        Press(2, XboxButton.A);
        Press(3, XboxButton.B);
        Run(7);
        // One vote each makes a three-way tie, listed with slashes in option order.
        Assert.Equal("The court votes are tied between X/A/B!", Notice);

        // With no presses, the next day ends with no vote.
        Run(12);
        Assert.Equal("The court passed no vote today!", Notice);
        Assert.Equal(new float[] { 50, 50, 50, 50 }, Totals());
    }

    [Fact]
    public void CourtShowsTheWinObjectsOfEveryoneTiedAtTheTopAfterTheGracePeriod()
    {
        StartCourt();
        var game = Object.FindObjectOfType<CourtGame>();
        var players = GameUtility.AllPlayers;
        (players[PLAYER.GREEN].points, players[PLAYER.BLUE].points, players[PLAYER.RED].points) = (9, 9, 8);

        // With no vote every total stays at 50, so each like and dislike ties and scores.
        Run(11);
        // The list is ordered by PLAYER: green, blue, yellow, red. Each player scores 2 from the
        // all-equal totals, so green and blue tie at 11 for the top.
        Assert.Equal(new[] { 11, 11, 2, 10 }, players.Values.OrderBy(p => p.player).Select(p => p.points));
        Assert.False(game.GreenWinObject.activeSelf);

        Run(1.1f);
        Assert.True(game.GreenWinObject.activeSelf);
        Assert.True(game.BlueWinObject.activeSelf);
        Assert.False(game.RedWinObject.activeSelf);
        Assert.False(game.YellowWinObject.activeSelf);
        // The win objects appear without starting day 2.
        Assert.Equal("Day: 1 ", Find<Text>("Day").text);

        Run(1.1f);
        Assert.Equal(Vector3.zero, game.WinScreenLerper.transform.position);
        Assert.True(game.WinScreenLerper.transform.localScale.x > 1);
    }

    [Fact]
    public void BumpersWobbleTheLikedAndDislikedResourcesAtAnyTime()
    {
        StartCourt();
        // Voting is off, yet blue's right bumper still wobbles Power, its like, and the left
        // bumper wobbles Food, its dislike. Gold stays at unit scale.
        GameUtility.CanVote = false;
        Press(2, XboxButton.RightBumper);
        Assert.True(Find("Power").transform.localScale.x > 1);
        Press(2, XboxButton.LeftBumper);
        Assert.True(Find("Food").transform.localScale.x > 1);
        Assert.Equal(Vector3.one, Find("Gold").transform.localScale);
    }

    [Fact]
    public void SpaceSpawnsAnotherSetOfThreeEvents()
    {
        StartCourt();
        var first = Options();
        Input.PressKey(KeyCode.Space);
        Engine.Step(Frame);
        Assert.Empty(Options().Intersect(first));
        // The earlier three options stay in the scene, so pressing Space makes six event objects.
        Assert.Equal(6, Engine.Objects.Count(g => g.GetComponent<EventBehaviour>() != null));
    }
}
