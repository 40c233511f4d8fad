/*
 * Runs the court's repeating day loop. NextDay resets votes, spawns three event options and starts
 * DayTimer, which fills the slider for dayTimer seconds while CourtPlayer inputs can vote. When
 * time runs out, voting closes and TallyVotes picks the option with strictly the most votes, or
 * none. The chosen option's modifiers go to ResourceManager, and TallyPoints scores each player's
 * like and dislike against the resulting resource totals. After gracePeriodTimer seconds the loop
 * either calls NextDay again or, once someone reaches WinScore, shows each top scorer's win object
 * and brings in the win screen.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CourtGame : MonoBehaviour
{
    public Slider sliderTimer;
    public Gradient SliderGradient;
    public Image SliderFill;

    /// <summary>
    /// Seconds between the win screen starting its lerp and starting its wobble.
    /// </summary>
    public float WobbleDelay = 1.0f;
    /// <summary>
    /// Length of each voting day in seconds; also the divisor that turns elapsed time into the
    /// slider's 0..1 fraction.
    /// </summary>
    public float dayTimer = 10;
    /// <summary>
    /// Seconds of pause after scoring before the next day starts or the game ends.
    /// </summary>
    public float gracePeriodTimer = 2;

    public Text textDay;

    public TextMeshProUGUI playerGreenName;
    public TextMeshProUGUI playerBlueName;
    public TextMeshProUGUI playerYellowName;
    public TextMeshProUGUI playerRedName;

    public TextMeshProUGUI playerGreenPoints;
    public TextMeshProUGUI playerBluePoints;
    public TextMeshProUGUI playerYellowPoints;
    public TextMeshProUGUI playerRedPoints;

    /// <summary>
    /// Counters p1 to p4 belong to green, blue, yellow and red, in that order, as TallyPoints uses
    /// them.
    /// </summary>
    public PointCounter p1_PointCounter;
    public PointCounter p2_PointCounter;
    public PointCounter p3_PointCounter;
    public PointCounter p4_PointCounter;

    /// <summary>
    /// Inclusive threshold: a player with exactly WinScore points has won.
    /// </summary>
    public int WinScore = 10;
    /// <summary>
    /// Starts at 0 and is incremented before display, so the first day reads "Day: 1".
    /// </summary>
    int day;

    public ObjectWobbler WinScreenWobble;
    public ScaleWobbleData WinScreenWobbleData;
    public ObjectLerper WinScreenLerper;

    public GameObject BlueWinObject;
    public GameObject GreenWinObject;
    public GameObject RedWinObject;
    public GameObject YellowWinObject;

    public Image ScreenFade;

    private void Start()
    {
        NextDay();
    }

    /// <summary>
    /// Counts each registered player's currentVote and returns the option that has strictly more
    /// votes than each of the other two; any tie or an all-abstain day returns VOTE_NONE, and each
    /// outcome posts a notice. Example: X=2, A=1, B=1 gives VOTE_X, while X=2, A=2, B=0 is a tie
    /// between X and A.
    /// </summary>
    PLAYER_VOTE TallyVotes()
    {
        int none_votes = 0;
        int x_votes = 0;
        int a_votes = 0;
        int b_votes = 0;

        foreach (PLAYER p in GameUtility.AllPlayers.Keys)
        {
            CourtPlayer cp;
            if (GameUtility.AllPlayers.TryGetValue(p, out cp))
            {
                if (cp.currentVote == PLAYER_VOTE.VOTE_NONE) none_votes++;
                if (cp.currentVote == PLAYER_VOTE.VOTE_X) x_votes++;
                if (cp.currentVote == PLAYER_VOTE.VOTE_A) a_votes++;
                if (cp.currentVote == PLAYER_VOTE.VOTE_B) b_votes++;
            }
        }

        // Only reached when at least one player exists and nobody voted; with no players at all,
        // every count is 0 and the three-way tie check below catches it.
        if (none_votes > 0 && x_votes == 0 && a_votes == 0 && b_votes == 0)
        {
            GameUtility.Notify("The court passed no vote today!");
            return PLAYER_VOTE.VOTE_NONE;
        }
        if (x_votes > 0 && x_votes > a_votes && x_votes > b_votes)
        {
            GameUtility.Notify("The court decides on: X");
            return PLAYER_VOTE.VOTE_X;
        }
        if (a_votes > 0 && a_votes > x_votes && a_votes > b_votes)
        {
            GameUtility.Notify("The court decides on: A");
            return PLAYER_VOTE.VOTE_A;
        }
        if (b_votes > 0 && b_votes > x_votes && b_votes > a_votes)
        {
            GameUtility.Notify("The court decides on: B");
            return PLAYER_VOTE.VOTE_B;
        }
        // No option leads outright; this covers equal non-zero counts, such as 1-1-1, and the
        // 0-0-0 case.
        if (x_votes == a_votes && x_votes == b_votes)
        {
            GameUtility.Notify("The court votes are tied between X/A/B!");
            return PLAYER_VOTE.VOTE_NONE;
        }
        // Two-way ties: the shared count must be higher than the third option's, as in X=2, A=2,
        // B=1.
        if (x_votes > 0)
        {
            if (x_votes == a_votes && x_votes > b_votes)
            {
                GameUtility.Notify("The court votes are tied between X and A!");
                return PLAYER_VOTE.VOTE_NONE;
            }
            if (x_votes == b_votes && x_votes > a_votes)
            {
                GameUtility.Notify("The court votes are tied between X and B!");
                return PLAYER_VOTE.VOTE_NONE;
            }
        }
        if (a_votes > 0)
        {
            if (a_votes == x_votes && a_votes > b_votes)
            {
                GameUtility.Notify("The court votes are tied between A and X!");
                return PLAYER_VOTE.VOTE_NONE;
            }
            if (a_votes == b_votes && a_votes > x_votes)
            {
                GameUtility.Notify("The court votes are tied between A and B!");
                return PLAYER_VOTE.VOTE_NONE;
            }
        }
        if (b_votes > 0)
        {
            if (b_votes == x_votes && b_votes > a_votes)
            {
                GameUtility.Notify("The court votes are tied between B and X!");
                return PLAYER_VOTE.VOTE_NONE;
            }
            if (b_votes == a_votes && b_votes > x_votes)
            {
                GameUtility.Notify("The court votes are tied between B and A!");
                return PLAYER_VOTE.VOTE_NONE;
            }
        }

        Debug.LogError("ERROR NO VOTE RESULT FOUND");
        return PLAYER_VOTE.VOTE_NONE;
    }

    /// <summary>
    /// Starts a new day: the day counter, the timer, the vote reset and a fresh set of three
    /// events, then opens voting.
    /// </summary>
    public void NextDay()
    {
        day++;

        // DayTimer runs up to its first yield before StartCoroutine returns, so the slider's first
        // update happens before the rest of this method.
        StartCoroutine(DayTimer());

        textDay.text = "Day: " + day.ToString() + " ";

        // Cleared before voting opens so that a vote from the previous day cannot carry over.
        GameUtility.ResetVotes();

        EventSpawner.Instance.CreateNextEventSet();

        GameUtility.CanVote = true;
    }

    /// <summary>
    /// Plays the Animation component on the given player's name text; CourtPlayer calls this when Y
    /// is pressed during voting. Colours outside the four cases do nothing.
    /// </summary>
    public void FlashCharacterText(PLAYER player)
    {
        switch (player)
        {
            case PLAYER.GREEN:
                playerGreenName.GetComponent<Animation>().Play();
                break;
            case PLAYER.BLUE:
                playerBlueName.GetComponent<Animation>().Play();
                break;
            case PLAYER.YELLOW:
                playerYellowName.GetComponent<Animation>().Play();
                break;
            case PLAYER.RED:
                playerRedName.GetComponent<Animation>().Play();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Gives each player 1 point if their liked resource is the highest or tied for highest, and 1
    /// point if their disliked resource is the lowest or tied for lowest, so 0 to 2 points per day.
    /// Example: population 5, power 3, gold 5, food 1; a player who likes gold and dislikes food
    /// gets 2. A NONE preference matches no branch and scores nothing.
    /// </summary>
    void TallyPoints(EventBehaviour.EventData data)
    {
        // These are the resource totals after the day's decision, passed in from
        // ResourceManager.GetCurrentResources, not the event's own modifiers.
        float population = data.PopulationModifier;
        float power = data.PowerModifier;
        float gold = data.GoldModifier;
        float food = data.FoodModifier;

        foreach (CourtPlayer player in GameUtility.AllPlayers.Values)
        {
            int points = 0;

            if (player.likesResource == RESOURCE_CHANGED.POPULATION && (population >= power && population >= gold && population >= food))
            {
                points += 1;
            }

            if (player.likesResource == RESOURCE_CHANGED.POWER && (power >= population && power >= gold && power >= food))
            {
                points += 1;
            }

            if (player.likesResource == RESOURCE_CHANGED.GOLD && (gold >= population && gold >= power && gold >= food))
            {
                points += 1;
            }

            if (player.likesResource == RESOURCE_CHANGED.FOOD && (food >= population && food >= power && food >= gold))
            {
                points += 1;
            }

            if (player.dislikesResource == RESOURCE_CHANGED.POPULATION && (population <= power && population <= gold && population <= food))
            {
                points += 1;
            }

            if (player.dislikesResource == RESOURCE_CHANGED.POWER && (power <= population && power <= gold && power <= food))
            {
                points += 1;
            }

            if (player.dislikesResource == RESOURCE_CHANGED.GOLD && (gold <= population && gold <= power && gold <= food))
            {
                points += 1;
            }

            if (player.dislikesResource == RESOURCE_CHANGED.FOOD && (food <= population && food <= power && food <= gold))
            {
                points += 1;
            }

            // Adds to the running total that the win check compares against WinScore.
            player.points += points;

            if (player.player == PLAYER.GREEN)
            {
                playerGreenPoints.text = player.points.ToString() + " Points";
                // One AddPoint per point earned today, so the counter shows 0, 1 or 2 additions.
                if (points > 0)
                {
                    p1_PointCounter.AddPoint();

                    if (points == 2)
                    {
                        p1_PointCounter.AddPoint();
                    }
                }
            }
            if (player.player == PLAYER.BLUE)
            {
                playerBluePoints.text = player.points.ToString() + " Points";
                if (points > 0)
                {
                    p2_PointCounter.AddPoint();

                    if (points == 2)
                    {
                        p2_PointCounter.AddPoint();
                    }
                }
            }
            if (player.player == PLAYER.YELLOW)
            {
                playerYellowPoints.text = player.points.ToString() + " Points";
                if (points > 0)
                {
                    p3_PointCounter.AddPoint();

                    if (points == 2)
                    {
                        p3_PointCounter.AddPoint();
                    }
                }
            }
            if (player.player == PLAYER.RED)
            {
                playerRedPoints.text = player.points.ToString() + " Points";
                if (points > 0)
                {
                    p4_PointCounter.AddPoint();

                    if (points == 2)
                    {
                        p4_PointCounter.AddPoint();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances the slider from 0 toward 1 each frame, with its colour taken from the gradient at
    /// the same fraction, until dayTimer seconds have passed. It then resolves the vote, applies
    /// resources and points, and after the grace period either continues or ends the game.
    /// </summary>
    IEnumerator DayTimer()
    {
        float Timer = 0;

        while(Timer < dayTimer)
        {
            sliderTimer.value = Timer / dayTimer;
            SliderFill.color = SliderGradient.Evaluate(Timer/dayTimer);
            Timer += Time.deltaTime;

            yield return null;
        }

        sliderTimer.value = 0;

        // Voting is closed before the tally so that presses made during resolution cannot change
        // the counted votes.
        GameUtility.CanVote = false;

        PLAYER_VOTE victorVote = TallyVotes(); // Vote tally

        // Zero modifiers stay in place when no option wins, so the no-decision path still passes a
        // value to UpdateResources.
        EventBehaviour.EventData data = new EventBehaviour.EventData(0, 0, 0, 0);

        // X, A and B map to options 1, 2 and 3, the same mapping CourtPlayer uses when recording
        // votes. The winner runs SelectBehaviour, and the other two lerp away and fade their
        // bubbles.
        if (victorVote == PLAYER_VOTE.VOTE_X)
        {
            data = EventSpawner.Instance.myEventOption_1.ReturnEventMods();
            Debug.Log(data.PopulationModifier);

            EventSpawner.Instance.myEventOption_1.SelectBehaviour();
            // SendMessage calls BeginLerpToOffset on any component of that option's object that
            // has a method with that name.
            EventSpawner.Instance.myEventOption_2.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_3.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_2.FadeSpeechBubbleOut();
            EventSpawner.Instance.myEventOption_3.FadeSpeechBubbleOut();
        }
        else if (victorVote == PLAYER_VOTE.VOTE_A)
        {
            data = EventSpawner.Instance.myEventOption_2.ReturnEventMods();
            Debug.Log(data.PopulationModifier);

            EventSpawner.Instance.myEventOption_2.SelectBehaviour();
            EventSpawner.Instance.myEventOption_1.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_3.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_1.FadeSpeechBubbleOut();
            EventSpawner.Instance.myEventOption_3.FadeSpeechBubbleOut();
        }
        else if (victorVote == PLAYER_VOTE.VOTE_B)
        {
            data = EventSpawner.Instance.myEventOption_3.ReturnEventMods();
            Debug.Log(data.PopulationModifier);

            EventSpawner.Instance.myEventOption_3.SelectBehaviour();
            EventSpawner.Instance.myEventOption_1.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_2.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_1.FadeSpeechBubbleOut();
            EventSpawner.Instance.myEventOption_2.FadeSpeechBubbleOut();
        }
        else
        {
            EventSpawner.Instance.myEventOption_1.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_2.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_3.SendMessage("BeginLerpToOffset");
            EventSpawner.Instance.myEventOption_1.FadeSpeechBubbleOut();
            EventSpawner.Instance.myEventOption_2.FadeSpeechBubbleOut();
            EventSpawner.Instance.myEventOption_3.FadeSpeechBubbleOut();
        }

        // Resources are updated before TallyPoints reads them, so scoring sees the totals after
        // today's decision.
        ResourceManager.Instance.UpdateResources(data);

        TallyPoints(ResourceManager.Instance.GetCurrentResources());

        yield return new WaitForSeconds(gracePeriodTimer);

        // WinCondition is true if anyone reaches WinScore, and highScore is the largest such
        // total. Example with WinScore 10: green 11, blue 11, red 9 activates both the green and
        // blue win objects.
        bool WinCondition = false;
        int highScore = 0;

        foreach (CourtPlayer player in GameUtility.AllPlayers.Values)
        {
            if (player.points >= WinScore)
            {
                WinCondition = true;

                if (player.points > highScore)
                {
                    highScore = player.points;
                }
            }
        }

        if (WinCondition == false)
        {
            // Starts a new DayTimer coroutine, and this one ends after the call returns.
            NextDay();
        }
        else
        {
            foreach (CourtPlayer player in GameUtility.AllPlayers.Values)
            {
                if (player.points == highScore)
                {
                    if (player.player == PLAYER.BLUE)
                    {
                        BlueWinObject.SetActive(true);
                    }
                    else if (player.player == PLAYER.GREEN)
                    {
                        GreenWinObject.SetActive(true);
                    }
                    else if (player.player == PLAYER.RED)
                    {
                        RedWinObject.SetActive(true);
                    }
                    else if (player.player == PLAYER.YELLOW)
                    {
                        YellowWinObject.SetActive(true);
                    }
                }
            }

            EndGame();
        }
    }

    /// <summary>
    /// Starts moving the win screen now and starts its wobble WobbleDelay seconds later.
    /// </summary>
    void EndGame()
    {
        WinScreenLerper.BeginLerpToOffset();
        StartCoroutine(WinScreenWobbleDelay());
    }

    IEnumerator WinScreenWobbleDelay()
    {
        yield return new WaitForSeconds(WobbleDelay);
        WinScreenWobble.BeginWobble(WinScreenWobbleData);
    }
}
