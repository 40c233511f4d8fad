/*
 * Holds static state that survives scene changes: the registry of court players by colour, the
 * voting flag, the notice display and each colour's like and dislike. The select screen writes the
 * preferences, and the court scene reads them and registers players.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameUtility
{
    /// <summary>
    /// One entry per colour; CourtPlayer.Start overwrites its colour's entry each time a court
    /// scene starts.
    /// </summary>
    public static Dictionary<PLAYER, CourtPlayer> AllPlayers = new Dictionary<PLAYER, CourtPlayer>();
    /// <summary>
    /// Set by CourtGame while a day's timer runs and read by CourtPlayer before accepting votes.
    /// </summary>
    public static bool CanVote;

    public static CourtNotify CourtNotify;

    //This store the preferences.
    public static RESOURCE_CHANGED greenLikes;
    public static RESOURCE_CHANGED blueLikes;
    public static RESOURCE_CHANGED yellowLikes;
    public static RESOURCE_CHANGED redLikes;

    /// <summary>
    /// Each colour's entry keeps the enum's default value until SetLikes writes that colour.
    /// </summary>
    public static RESOURCE_CHANGED greenDislikes;
    public static RESOURCE_CHANGED blueDislikes;
    public static RESOURCE_CHANGED yellowDislikes;
    public static RESOURCE_CHANGED redDislikes;

    public static PLAYER GetPlayer(GameObject go)
    {
        // Requires a CourtPlayer component on the object; GetComponent returns null otherwise and
        // the .player access throws.
        return go.GetComponent<CourtPlayer>().player;
    }

    public static PLAYER GetPlayer(CourtPlayer pl)
    {
        return pl.player;
    }
    
    public static void ResetVotes()
    {
        // Only a field of each stored value changes, not the dictionary itself, so enumerating the
        // keys while doing this is allowed.
        foreach (PLAYER player in GameUtility.AllPlayers.Keys)
        {
            GameUtility.AllPlayers[player].currentVote = PLAYER_VOTE.VOTE_NONE;
        }
    }

    /// <summary>
    /// Messages are dropped while no CourtNotify is registered.
    /// </summary>
    public static void Notify(string text)
    {
        if (CourtNotify != null)
        {
            CourtNotify.NotifyText(text);
        }
    }

    /// <summary>
    /// Stores the pair for the given colour; a colour outside the four cases changes nothing.
    /// </summary>
    public static void SetLikes(PLAYER player, RESOURCE_CHANGED likes, RESOURCE_CHANGED dislikes)
    {
        if (player == PLAYER.GREEN)
        {
            greenLikes = likes;
            greenDislikes = dislikes;
        }

        if (player == PLAYER.BLUE)
        {
            blueLikes = likes;
            blueDislikes = dislikes;
        }

        if (player == PLAYER.YELLOW)
        {
            yellowLikes = likes;
            yellowDislikes = dislikes;
        }

        if (player == PLAYER.RED)
        {
            redLikes = likes;
            redDislikes = dislikes;
        }
    }

    public struct PLAYER_RESOURCE_LIKES_DISLIKES
    {
        PLAYER player;
        RESOURCE_CHANGED likes;
        RESOURCE_CHANGED dislikes;
    }
}
