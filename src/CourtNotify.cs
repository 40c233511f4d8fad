/*
 * Shows court notices. Start registers this component as GameUtility.CourtNotify, and
 * GameUtility.Notify forwards text here. Each message makes the text fully visible at once,
 * restarts its animation and, after 3 seconds, fades it out over 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CourtNotify : MonoBehaviour
{
    TextMeshProUGUI notifyText;
    Animation notifyAnimation;
    Coroutine notifyFade;

    public void NotifyText(string text)
    {
        // A duration of 0 makes the text opaque at once, undoing any fade left over from a
        // previous message.
        notifyText.CrossFadeAlpha(1, 0, false);
        notifyText.text = text;
        notifyAnimation.Stop();
        notifyAnimation.Play();
        // Cancels the pending fade of the previous message so the new text gets its full 3
        // seconds.
        if (notifyFade != null)
        {
            StopCoroutine(notifyFade);
        }
        notifyFade = StartCoroutine(NotifyFade());
    }

    IEnumerator NotifyFade()
    {
        yield return new WaitForSeconds(3);
        notifyText.CrossFadeAlpha(0, 2, false);
    }

    void Start()
    {
        // Until this runs, GameUtility.Notify has no target and drops messages.
        GameUtility.CourtNotify = this;
        notifyText = GetComponent<TextMeshProUGUI>();
        notifyAnimation = GetComponent<Animation>();
    }
}
