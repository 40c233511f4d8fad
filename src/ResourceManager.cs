/*
 * Keeps the running totals of population, power, gold and food as a shared instance and drives the
 * UI that shows them. ResetResources loads the totals from a starting-values asset.
 * UpdateResources adds an event's amounts, then, for each resource that changed, sets a slider
 * target and plays that slider's animation. It then recolours and wobbles the icons holding the
 * highest and lowest totals. Update eases every slider toward its target each frame, so displayed
 * values trail the stored totals. WobbleResourceParent separately wobbles one resource's parent
 * object.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager Instance;
    
    public SO_Event myStartingResources;
    
    public Slider PopulationSlider;
    public Slider PowerSlider;
    public Slider GoldSlider;
    public Slider FoodSlider;

    public ObjectWobbler PopIconWobbler;
    public ObjectWobbler PowerIconWobbler;
    public ObjectWobbler GoldIconWobbler;
    public ObjectWobbler FoodIconWobbler;

    public ScaleWobbleData IconWobbleData;
    
    public SpriteRenderer PopIconSprite;
    public SpriteRenderer PowerIconSprite;
    public SpriteRenderer GoldIconSprite;
    public SpriteRenderer FoodIconSprite;
    public Color LeadingColor;
    public Color LosingColor;

    public ObjectWobbler WinScreenWobble;
    public ScaleWobbleData WinScreenWobbleData;
    public ObjectLerper WinScreenLerper;

    public ObjectWobbler PopParent;
    public ObjectWobbler PowerParent;
    public ObjectWobbler GoldParent;
    public ObjectWobbler FoodParent;

    public ScaleWobbleData ParentWobbleData;

    /// <summary>
    /// Wobbles the parent object of the named resource; NONE falls to the default branch and does
    /// nothing.
    /// </summary>
    public void WobbleResourceParent(RESOURCE_CHANGED aResource)
    {
        switch (aResource)
        {
            case RESOURCE_CHANGED.FOOD:
            {
                FoodParent.BeginWobble(ParentWobbleData);
                    break;
            }
            case RESOURCE_CHANGED.GOLD:
            {
                GoldParent.BeginWobble(ParentWobbleData);
                    break;
            }
            case RESOURCE_CHANGED.POPULATION:
            {
                PopParent.BeginWobble(ParentWobbleData);
                    break;
            }
            case RESOURCE_CHANGED.POWER:
            {
                PowerParent.BeginWobble(ParentWobbleData);
                    break;
            } 
            default:
                break;
        }
    }
    

    /// <summary>
    /// Pairs an amount with a resource type. The amount is private, and the type starts as NOT_SET
    /// until the constructor sets it.
    /// </summary>
    public class ResourceStatus
    {
        private float Value;
        public enum EResourceType
        {
            NOT_SET,        
            Population,     
            Power,    
            Gold,         
            Food,    
        };
        
        public EResourceType RecourceType = EResourceType.NOT_SET;


        public ResourceStatus(float aValue, EResourceType aResourceType)
        {
            Value = aValue;
            RecourceType = aResourceType;
        }
    }

    /// <summary>
    /// Holds the four running totals, which ResetResources replaces during Awake;
    /// GetCurrentResources returns this field.
    /// </summary>
    [HideInInspector]
    public EventBehaviour.EventData CurrentResources = new EventBehaviour.EventData(0,0,0,0);

    void Awake()
    {
        // !Instance uses Unity's object truth test, so an Instance whose object was destroyed
        // counts as absent. ResetResources runs on both branches, including the duplicate being
        // destroyed.
        if (!Instance)
            Instance = this;
        else
        {
            Debug.LogWarning("ERROR MULTIPLE RESOURCEMANAGERS DETECTED");
            Destroy(this);
        }

        ResetResources();
    }

    public void ResetResources()
    {
        // Starting values are passed in gold, power, population, food order.
        CurrentResources = new EventBehaviour.EventData(myStartingResources.GoldModifier, myStartingResources.PowerModifier, myStartingResources.PopulationModifier, myStartingResources.FoodModifier);
        
        // Only the targets change here, not the sliders, so each slider eases from its current
        // value to the starting value over the next frames.
        populationTarget = myStartingResources.PopulationModifier;
        powerTarget = myStartingResources.PowerModifier;
        goldTarget = myStartingResources.GoldModifier;
        foodTarget = myStartingResources.FoodModifier;

        UpdateSlider(RESOURCE_CHANGED.NONE, 0);

    }

    /// <summary>
    /// Adds each amount to its total. Only resources with a nonzero amount get a new slider target
    /// and a played animation, but icon sorting always runs. Example: population 40 plus an event
    /// amount of -5 gives 35, and the population slider target becomes 35.
    /// </summary>
    public void UpdateResources(EventBehaviour.EventData aEventData)
    {
        CurrentResources.PopulationModifier += aEventData.PopulationModifier;
        CurrentResources.PowerModifier += aEventData.PowerModifier;
        CurrentResources.GoldModifier += aEventData.GoldModifier;
        CurrentResources.FoodModifier += aEventData.FoodModifier;

        if (Mathf.Abs(aEventData.PopulationModifier) > 0)
            UpdateSlider(RESOURCE_CHANGED.POPULATION, aEventData.PopulationModifier);
        if (Mathf.Abs(aEventData.PowerModifier) > 0)
            UpdateSlider(RESOURCE_CHANGED.POWER, aEventData.PowerModifier);
        if (Mathf.Abs(aEventData.GoldModifier) > 0)
            UpdateSlider(RESOURCE_CHANGED.GOLD, aEventData.GoldModifier);
        if (Mathf.Abs(aEventData.FoodModifier) > 0)
            UpdateSlider(RESOURCE_CHANGED.FOOD, aEventData.FoodModifier);

        SortHighestAndLowestRecourses();
    }

    public EventBehaviour.EventData GetCurrentResources()
    {
        return CurrentResources;
    }

    /// <summary>
    /// Sets the chosen resource's target to its stored total rather than adding amount. It plays
    /// the first Animation found on that slider or its children, and NONE matches no branch.
    /// </summary>
    void UpdateSlider(RESOURCE_CHANGED resource, float amount)
    {
        if (resource == RESOURCE_CHANGED.POPULATION)
        {
            populationTarget = CurrentResources.PopulationModifier;
            PopulationSlider.GetComponentInChildren<Animation>().Play();
        }
        if (resource == RESOURCE_CHANGED.POWER)
        {
            powerTarget = CurrentResources.PowerModifier;
            PowerSlider.GetComponentInChildren<Animation>().Play();
        }
        if (resource == RESOURCE_CHANGED.GOLD)
        {
            goldTarget = CurrentResources.GoldModifier;
            GoldSlider.GetComponentInChildren<Animation>().Play();
        }
        if (resource == RESOURCE_CHANGED.FOOD)
        {
            foodTarget = CurrentResources.FoodModifier;
            FoodSlider.GetComponentInChildren<Animation>().Play();
        }
    }

    /// <summary>
    /// Stops every icon wobble and finds the highest and lowest totals. It then wobbles and colours
    /// every icon that ties either one and turns the rest white. The losing pass runs after the
    /// leading pass, so when all four totals are equal every icon ends up LosingColor. In that case
    /// the second BeginWobble restores the rest scale before restarting.
    /// </summary>
    public void SortHighestAndLowestRecourses()
    {
        PopIconWobbler.StopWobling();
        PowerIconWobbler.StopWobling();
        GoldIconWobbler.StopWobling();
        FoodIconWobbler.StopWobling();

        var list = new List<float>();

        list.Add(CurrentResources.PopulationModifier);
        list.Add(CurrentResources.PowerModifier);
        list.Add(CurrentResources.GoldModifier);
        list.Add(CurrentResources.FoodModifier);

        // curMax starts at 0 rather than at the first total, so when every total is negative no
        // icon matches it and none is marked leading. Example: totals 10, 30, 30, 5 give max 30,
        // so power and gold lead, and min 5, so food loses.
        float curMax = 0;
        float curLow = float.MaxValue;

        foreach (var item in list)
        {
            if (item > curMax)
                curMax = item;
            if (item < curLow)
                curLow = item;
        }

        //leading recourse
        if (CurrentResources.PopulationModifier == curMax)
        {
            PopIconWobbler.BeginWobble(IconWobbleData);
            PopIconSprite.color = LeadingColor;
        }
        if (CurrentResources.PowerModifier == curMax)
        {
            PowerIconWobbler.BeginWobble(IconWobbleData);
            PowerIconSprite.color = LeadingColor;
        }
        if (CurrentResources.GoldModifier == curMax)
        {
            GoldIconWobbler.BeginWobble(IconWobbleData);
            GoldIconSprite.color = LeadingColor;
        }
        if (CurrentResources.FoodModifier == curMax)
        {
            FoodIconWobbler.BeginWobble(IconWobbleData);
            FoodIconSprite.color = LeadingColor;
        }



        //losing recourse
        if (CurrentResources.PopulationModifier == curLow)
        {
            PopIconWobbler.BeginWobble(IconWobbleData);
            PopIconSprite.color = LosingColor;
        }
        if (CurrentResources.PowerModifier == curLow)
        {
            PowerIconWobbler.BeginWobble(IconWobbleData);
            PowerIconSprite.color = LosingColor;
        }
        if (CurrentResources.GoldModifier == curLow)
        {
            GoldIconWobbler.BeginWobble(IconWobbleData);
            GoldIconSprite.color = LosingColor;
        }
        if (CurrentResources.FoodModifier == curLow)
        {
            FoodIconWobbler.BeginWobble(IconWobbleData);
            FoodIconSprite.color = LosingColor;
        }



        // Only icons matching neither extreme return to white; a tied extreme keeps the colour set
        // above.
        if (CurrentResources.PopulationModifier != curLow && CurrentResources.PopulationModifier != curMax)
            PopIconSprite.color = Color.white;
        if (CurrentResources.PowerModifier != curLow && CurrentResources.PowerModifier != curMax)
            PowerIconSprite.color = Color.white;
        if (CurrentResources.GoldModifier != curLow && CurrentResources.GoldModifier != curMax)
            GoldIconSprite.color = Color.white;
        if (CurrentResources.FoodModifier != curLow && CurrentResources.FoodModifier != curMax)
            FoodIconSprite.color = Color.white;


    }

    /// <summary>
    /// Slider targets; ResetResources replaces these 50 defaults during Awake.
    /// </summary>
    float populationTarget = 50, powerTarget = 50, goldTarget = 50, foodTarget = 50;

    float lerpSpeed = 4.0f;

    

    private void Update()
    {

        // Mathf.Lerp clamps its factor. With lerpSpeed 4 at 60 fps, each slider closes about 6.7%
        // of its remaining gap per frame, easing in rather than moving at a constant speed. A
        // frame of 0.25 seconds or longer snaps it straight to the target.
        PopulationSlider.value = Mathf.Lerp(PopulationSlider.value, populationTarget, Time.deltaTime * lerpSpeed);

        PowerSlider.value = Mathf.Lerp(PowerSlider.value, powerTarget, Time.deltaTime * lerpSpeed);

        GoldSlider.value = Mathf.Lerp(GoldSlider.value, goldTarget, Time.deltaTime * lerpSpeed);

        FoodSlider.value = Mathf.Lerp(FoodSlider.value, foodTarget, Time.deltaTime * lerpSpeed);
    }

    void GameOver()
    {

    }
}
