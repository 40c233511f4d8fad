/*
 * Reads one Xbox pad per player on the character-select screen. Face buttons pick a liked resource
 * and the D-pad picks a disliked one, and each pick lights that player's icon through
 * PlayerIconController. Holding Start once both picks are set runs a 2.5-second countdown, and
 * releasing Start stops it. When the countdown completes it shows the rules, asks
 * SelectCharacterScreen to lock in selections and sets the shared SelectOver flag, after which a
 * Start press loads the next scene. LockInPreferences copies the picks into GameUtility's static
 * fields, which CourtPlayer reads in the court scene.
 */
using System.Collections;
using UnityEngine;

public class CharacterSelectInput : MonoBehaviour
{
    public PLAYER player;
    public XboxCtrlrInput.XboxController controller;
    bool ready = false;

    /// <summary>
    /// Both start as NONE and only change on a button press; a later press overwrites the earlier
    /// pick of the same kind.
    /// </summary>
    RESOURCE_CHANGED likes;
    RESOURCE_CHANGED dislikes;

    /// <summary>
    /// Kept so that releasing Start can stop the exact countdown this pad started.
    /// </summary>
    Coroutine GameStartDelay;
    bool GameStartDelayisActive;
    /// <summary>
    /// Static, so it is shared by every CharacterSelectInput: one pad's finished countdown switches
    /// all pads into scene-load mode.
    /// </summary>
    public static bool SelectOver;

    void Start()
    {
        likes = RESOURCE_CHANGED.NONE;
        dislikes = RESOURCE_CHANGED.NONE;
        // Reset here because a static field keeps its value across scene loads, and a leftover
        // true would skip selection entirely.
        SelectOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (SelectOver == false)
        {
            // Like mapping: A is food, X is population, Y is power, B is gold; the true argument
            // marks the icon as a like.
            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.A, controller))
            {
                likes = RESOURCE_CHANGED.FOOD;
                PlayerIconController.Instance.ActivateIcon(player, true);
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.X, controller))
            {
                likes = RESOURCE_CHANGED.POPULATION;
                PlayerIconController.Instance.ActivateIcon(player, true);
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.Y, controller))
            {
                likes = RESOURCE_CHANGED.POWER;
                PlayerIconController.Instance.ActivateIcon(player, true);
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.B, controller))
            {
                likes = RESOURCE_CHANGED.GOLD;
                PlayerIconController.Instance.ActivateIcon(player, true);
            }

            // Dislike mapping on the D-pad: down is food, left population, up power, right gold;
            // false marks the icon as a dislike.
            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.DPadDown, controller))
            {
                dislikes = RESOURCE_CHANGED.FOOD;
                PlayerIconController.Instance.ActivateIcon(player, false);
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.DPadLeft, controller))
            {
                dislikes = RESOURCE_CHANGED.POPULATION;
                PlayerIconController.Instance.ActivateIcon(player, false);
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.DPadUp, controller))
            {
                dislikes = RESOURCE_CHANGED.POWER;
                PlayerIconController.Instance.ActivateIcon(player, false);
            }

            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.DPadRight, controller))
            {
                dislikes = RESOURCE_CHANGED.GOLD;
                PlayerIconController.Instance.ActivateIcon(player, false);
            }

            //Tell the Select Character Screen that this Player is ready
            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.Start, controller))
            {
                // Both a like and a dislike must be chosen first.
                if (likes != RESOURCE_CHANGED.NONE && dislikes != RESOURCE_CHANGED.NONE)
                {
                    // Starts only on the frame Start goes down, so the player must keep holding
                    // Start for the full 2.5 seconds to finish the countdown.
                    GameStartDelay = StartCoroutine(StartGameDelay());
                    GameStartDelayisActive = true;
                    PlayerIconController.Instance.FadeInCourtText();
                }
            }

            // Releasing Start on this pad cancels its pending countdown and fades the court text out.
            if (XboxCtrlrInput.XCI.GetButtonUp(XboxCtrlrInput.XboxButton.Start, controller))
            {
                // Null when Start was released without a countdown ever starting, for example if a
                // like or dislike was still NONE.
                if (GameStartDelay != null)
                {
                    StopCoroutine(GameStartDelay);
                }
                GameStartDelayisActive = false;
                // Runs on every release, whether or not this press started a countdown.
                PlayerIconController.Instance.FadeOutCourtText();
            }
        }
        else
        {
            // Called without a controller argument, so the check is not tied to this instance's
            // pad.
            if (XboxCtrlrInput.XCI.GetButtonDown(XboxCtrlrInput.XboxButton.Start))
            {
                // Every CharacterSelectInput in the scene checks the same press, so this is
                // reached once per instance on that frame.
                SelectCharacterScreen.Instance.SceneLoad();
            }
        }
    }

    /// <summary>
    /// Writes this player's current like and dislike into GameUtility; values still NONE are stored
    /// as NONE.
    /// </summary>
    public void LockInPreferences()
    {
        GameUtility.SetLikes(player, likes, dislikes);
    }

    /// <summary>
    /// If Start is released before 2.5 seconds pass, StopCoroutine ends this before any of the
    /// lines after the wait run.
    /// </summary>
    IEnumerator StartGameDelay()
    {
        yield return new WaitForSeconds(2.5f);
        PlayerIconController.Instance.ShowRules();
        SelectCharacterScreen.Instance.LockInSelections();
        // Set through the class name because the flag is shared by all instances.
        CharacterSelectInput.SelectOver = true;
    }
}
