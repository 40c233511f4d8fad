/*
 * Enumerates player colours, vote choices, and which resource a change touched.
 */
using UnityEngine;

public enum PLAYER
{
    GREEN,
    BLUE,
    YELLOW,
    RED
}

public enum PLAYER_VOTE
{
    VOTE_NONE,
    VOTE_X,
    VOTE_A,
    VOTE_B
}

public enum RESOURCE_CHANGED
{
    NONE,
    POPULATION,     
    FOOD,    
    POWER,    
    GOLD,    
}
