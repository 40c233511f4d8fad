/*
 * Asset describing one event card: a character sprite, a name, text, an inclusion flag, and
 * amounts for gold, power, population and food.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[CreateAssetMenu(fileName = "GameEvent", menuName = "ScriptableObjects/GameEvent")]
public class SO_Event : ScriptableObject
{
    public Sprite CharacterSprite;

    [Header("Setup")]
    public string Name = "Wizard";

    [TextArea(5, 5)]
    public string EventText = "+5 Power";

    public bool ShouldUseEvent = true;

    [Space]
    [Header("Attributes")]
    public float GoldModifier;
    public float PowerModifier;
    public float PopulationModifier;
    public float FoodModifier;
}
