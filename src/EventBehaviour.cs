/*
 * Drives one on-screen event option. SetEvent fills its name, text and sprite from an SO_Event,
 * and ReturnEventMods packs that event's four modifiers into an EventData. The option starts with
 * its text and bubble invisible and fades them in after one second. The text fades through
 * CrossFadeAlpha, while the bubble's alpha is stepped each frame along LerpCurve, both over
 * FullLerpTime. SelectBehaviour wobbles the chosen option and moves it away after a delay.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class EventBehaviour : MonoBehaviour
{
    SO_Event myEvent;

    [SerializeField] TextMeshProUGUI EventName;
    [SerializeField] SpriteRenderer CharacterSprite;
    [SerializeField] TextMeshProUGUI EventText;
    [SerializeField] SpriteRenderer SpeechBuble;

    [SerializeField] float FullLerpTime = 0.5f;

    float StartFadeAlpha;
    float EndFadeAlpha;

    float CurrentLerpTime;
    bool isLerpingAlpha;

    [SerializeField] AnimationCurve LerpCurve;

    public SpriteRenderer VoteSprite;

    public ObjectWobbler mySpriteWobler;
    public ScaleWobbleData myWobbleData;

    public ObjectWobbler myTexboxWobler;
    public ScaleWobbleData myTextWobbleData;

    void Start()
    {
        // A duration of 0 hides the text at once so the option appears empty until the delayed
        // fade-in.
        EventName.CrossFadeAlpha(0, 0, false);
        EventText.CrossFadeAlpha(0, 0, false);

        Color TransparentColour = SpeechBuble.color;
        TransparentColour.a = 0;
        SpeechBuble.color = TransparentColour;

        StartCoroutine(FadeInStartDelay());
    }

    IEnumerator FadeInStartDelay()
    {
        yield return new WaitForSeconds(1f);
        FadeSpeechBubbleIn();
    }

    void Update()
    {
        if (isLerpingAlpha)
        {
            FadeLerpUpdate();
        }
    }

    public void SetEvent(SO_Event aEvent)
    {
        myEvent = aEvent;

        CharacterSprite.sprite = myEvent.CharacterSprite;
        EventName.text = myEvent.Name;
        EventText.text = myEvent.EventText;
    }

    public string ReturnEventText()
    {
        return myEvent.EventText;
    }

    /// <summary>
    /// Argument order is gold, power, population, food, matching the EventData constructor.
    /// </summary>
    public EventData ReturnEventMods()
    {
        return new EventData(myEvent.GoldModifier, myEvent.PowerModifier, myEvent.PopulationModifier, myEvent.FoodModifier);
    }

    public void SetVoteButton(Sprite aSprite)
    {
        VoteSprite.sprite = aSprite;
    }

    public void SelectBehaviour()
    {
        mySpriteWobler.BeginWobble(myWobbleData);
        myTexboxWobler.BeginWobble(myTextWobbleData);

        ObjectLerper olerp = GetComponent<ObjectLerper>();
        // Overwrites the lerper's offset, so the chosen option moves 10 units down instead of
        // using its own offset.
        olerp.myLerpOffset = new Vector3(0, -10, 0);
        StartCoroutine(LerpDelay(olerp));
        FadeSpeechBubbleOut();
    }

    IEnumerator LerpDelay(ObjectLerper aOlerp)
    {
        yield return new WaitForSeconds(2f);
        aOlerp.BeginLerpToOffset();
    }

    public void FadeSpeechBubbleOut()
    {
        EventName.CrossFadeAlpha(0, FullLerpTime, false);
        EventText.CrossFadeAlpha(0, FullLerpTime, false);

        // Fades always start from a fixed alpha, not the current one: fading out during a fade-in
        // makes the bubble jump to 1 first.
        EndFadeAlpha = 0;
        StartFadeAlpha = 1;

        CurrentLerpTime = 0;
        isLerpingAlpha = true;
    }

    public void FadeSpeechBubbleIn()
    {
        EventName.CrossFadeAlpha(1, FullLerpTime, false);
        EventText.CrossFadeAlpha(1, FullLerpTime, false);

        EndFadeAlpha = 1;
        StartFadeAlpha = 0;

        CurrentLerpTime = 0;
        isLerpingAlpha = true;
    }

    void FadeLerpUpdate()
    {
        // Normalised to 0..1. With FullLerpTime 0.5, a 0.02-second frame adds 0.04, so a fade
        // takes about 25 frames.
        CurrentLerpTime += Time.deltaTime / FullLerpTime;

        Color NewColor = SpeechBuble.color;
        NewColor.a = Mathf.Lerp(StartFadeAlpha, EndFadeAlpha, LerpCurve.Evaluate(CurrentLerpTime));
        SpeechBuble.color = NewColor;

        if (CurrentLerpTime >= 1)
        {
            isLerpingAlpha = false;
        }
    }

    public void WobbleCharacter()
    {
        mySpriteWobler.BeginWobble(myTextWobbleData);
    }

    /// <summary>
    /// Plain holder for four float values; CourtGame uses it both for an event's modifiers and for
    /// the resource totals it scores against.
    /// </summary>
    public class EventData
    {
        public float GoldModifier;
        public float PowerModifier;
        public float PopulationModifier;
        public float FoodModifier;

        public EventData(float aGoldMod, float aPowerMod, float aPopMod, float aFoodMod)
        {
            GoldModifier = aGoldMod;
            PowerModifier = aPowerMod;
            PopulationModifier = aPopMod;
            FoodModifier = aFoodMod;
        }
    }
}
