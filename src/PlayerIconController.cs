/*
 * Shows like or dislike thumbs over four players' icons, fades a court text in and out, and
 * reveals a rules panel. The first instance to wake becomes Instance. A later one only logs a
 * warning and still runs its own setup. Awake hides the text instantly and deactivates the rules
 * panel, so they stay hidden until FadeInCourtText or ShowRules is called.
 */
using UnityEngine;
using TMPro;

public class PlayerIconController : MonoBehaviour
{
    public static PlayerIconController Instance;

    public ScaleWobbleData ThumbsWobbleData;

    public ObjectWobbler P1_LikeWobble;
    public ObjectWobbler P1_DislikeWobble;
    
    public ObjectWobbler P2_LikeWobble;
    public ObjectWobbler P2_DislikeWobble;
    
    public ObjectWobbler P3_LikeWobble;
    public ObjectWobbler P3_DislikeWobble;
    
    public ObjectWobbler P4_LikeWobble;
    public ObjectWobbler P4_DislikeWobble;

    public TextMeshProUGUI StartCourtText;
    public GameObject RulesParent;

    private void Awake()
    {
        if (Instance != null)
            Debug.LogWarning("ERROR MULTIPLE PLAYER ICON CONTROLELRS DETECTED");
        else
            Instance = this;

        StartCourtText.CrossFadeAlpha(0, 0, false);
        RulesParent.SetActive(false);

    }

    /// <summary>
    /// Players map to slots by colour, not by enum order: BLUE uses P1, GREEN P2, RED P3 and YELLOW
    /// P4. Each thumb object is activated before its wobble starts, and nothing here hides it
    /// again, so both thumbs of one player can end up visible.
    /// </summary>
    public void ActivateIcon(PLAYER aPlayer, bool Likes)
    {
        if (aPlayer == PLAYER.BLUE)
        {
            if (Likes)
            {
                P1_LikeWobble.gameObject.SetActive(true);
                P1_LikeWobble.BeginWobble(ThumbsWobbleData);
            }
            else
            {
                P1_DislikeWobble.gameObject.SetActive(true);
                P1_DislikeWobble.BeginWobble(ThumbsWobbleData);
            }
        }
        else if (aPlayer == PLAYER.GREEN)
        {
            if (Likes)
            {
                P2_LikeWobble.gameObject.SetActive(true);
                P2_LikeWobble.BeginWobble(ThumbsWobbleData);
            }
            else
            {
                P2_DislikeWobble.gameObject.SetActive(true);
                P2_DislikeWobble.BeginWobble(ThumbsWobbleData);
            }
        }
        else if (aPlayer == PLAYER.RED)
        {
            if (Likes)
            {
                P3_LikeWobble.gameObject.SetActive(true);
                P3_LikeWobble.BeginWobble(ThumbsWobbleData);
            }
            else
            {
                P3_DislikeWobble.gameObject.SetActive(true);
                P3_DislikeWobble.BeginWobble(ThumbsWobbleData);
            }
        }
        else if (aPlayer == PLAYER.YELLOW)
        {
            if (Likes)
            {
                P4_LikeWobble.gameObject.SetActive(true);
                P4_LikeWobble.BeginWobble(ThumbsWobbleData);
            }
            else
            {
                P4_DislikeWobble.gameObject.SetActive(true);
                P4_DislikeWobble.BeginWobble(ThumbsWobbleData);
            }
        }
    }

    public void FadeInCourtText()
    {
        // Fades to full opacity over 1.5 seconds, while the fade out below takes 0.5 seconds.
        StartCourtText.CrossFadeAlpha(1, 1.5f, false);
    }

    public void FadeOutCourtText()
    {
        StartCourtText.CrossFadeAlpha(0, 0.5f, false);
    }

    public void ShowRules()
    {
        RulesParent.SetActive(true);
    }
}
