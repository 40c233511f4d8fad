/*
 * One component per player in the court scene. Start registers it in GameUtility.AllPlayers, loads
 * that colour's stored like and dislike, and zeroes the score. While GameUtility.CanVote is true,
 * face buttons set currentVote and wobble the matching event option. The bumpers wobble the liked
 * or disliked resource display at any time. CourtGame reads currentVote, the preferences and
 * points when it tallies.
 */
using TMPro;
using UnityEngine;

public class CourtPlayer : MonoBehaviour
{
    public PLAYER player;
    public XboxCtrlrInput.XboxController controller;
    public PLAYER_VOTE currentVote;
    public RESOURCE_CHANGED likesResource;
    public RESOURCE_CHANGED dislikesResource;
    public int points;

    CourtGame game;

    private void Start()
    {
        game = FindObjectOfType<CourtGame>();

        // Replaces the entry that an earlier court scene left in the static dictionary.
        GameUtility.AllPlayers[player] = this;
        // Scores start from zero each time this scene's players start.
        points = 0;

        // These values were written by SetLikes on the select screen; a colour that never called
        // it holds the enum's default value.
        if (player == PLAYER.GREEN)
        {
            likesResource = GameUtility.greenLikes;
            dislikesResource = GameUtility.greenDislikes;
        }
        if (player == PLAYER.BLUE)
        {
            likesResource = GameUtility.blueLikes;
            dislikesResource = GameUtility.blueDislikes;
        }
        if (player == PLAYER.YELLOW)
        {
            likesResource = GameUtility.yellowLikes;
            dislikesResource = GameUtility.yellowDislikes;
        }
        if (player == PLAYER.RED)
        {
            likesResource = GameUtility.redLikes;
            dislikesResource = GameUtility.redDislikes;
        }
    }

    void Update()
    {
        if(GameUtility.CanVote == true)
        {
            // A votes for option 2, B for option 3 and X for option 1, matching CourtGame's tally
            // mapping. Pressing again replaces the vote, so the last press before voting closes
            // counts.
            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.A, controller))
            {
                currentVote = PLAYER_VOTE.VOTE_A;
                EventSpawner.Instance.myEventOption_2.WobbleCharacter();
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.B, controller))
            {
                currentVote = PLAYER_VOTE.VOTE_B;
                EventSpawner.Instance.myEventOption_3.WobbleCharacter();
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.X, controller))
            {
                currentVote = PLAYER_VOTE.VOTE_X;
                EventSpawner.Instance.myEventOption_1.WobbleCharacter();
            }

            // Y does not vote; it only flashes this player's name.
            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.Y, controller))
            {
                game.FlashCharacterText(player);
            }
        }

        // Outside the CanVote check, so the bumpers work between days and after the game ends.
        if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.RightBumper, controller))
        {
            ResourceManager.Instance.WobbleResourceParent(likesResource);
        }

        if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.LeftBumper, controller))
        {
            ResourceManager.Instance.WobbleResourceParent(dislikesResource);
        }
    }
}
