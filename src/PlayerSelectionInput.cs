/*
 * Handles one Xbox controller on a join screen. A joins and B leaves; each sets the ui image's
 * alpha and restarts a timed coroutine. Start toggles a ready marker regardless of joined state.
 * The ready count is static, so all instances share it, and a second ready player loads the Select
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XboxCtrlrInput;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerSelectionInput : MonoBehaviour
{
    public XboxController ctrl;
    public GameObject ui;
    public Image readyImg;

    bool hasJoined;

    Coroutine co;
    void Start()
    {
        // The static count outlives scene loads, so each instance's Start clears it and ready
        // presses from an earlier visit are not counted.
        playersReady = 0;
    }

    void Update()
    {
        if (XCI.GetButtonDown(XboxButton.A, ctrl) && hasJoined == false)
        {
            Join();
        }
        if (XCI.GetButtonDown(XboxButton.B, ctrl) && hasJoined == true)
        {
            Cancel();
        }
        if (XCI.GetButtonDown(XboxButton.Start, ctrl))
        {
            if (readyImg.enabled == true)
            {
                playersReady--;
                readyImg.enabled = false;
                return;
            }
            else
            {
                playersReady++;
                readyImg.enabled = true;
                // The count is shared, so this is true once any two controllers are ready.
                if (playersReady > 1)
                {
                    StartGame();
                }
            }
        }
    }

    void StartGame()
    {
        SceneManager.LoadScene("Select");
    }

    void Join()
    {
        Image img = ui.GetComponent<Image>();
        Color originalColor = img.color;
        originalColor.a = 1f;
        img.color = originalColor;

        //Tweenify
        if(co != null)
        {
            StopCoroutine(co);
        }
        // Any earlier coroutine was stopped above, so only one MoveText runs per instance at a
        // time.
        co = StartCoroutine(MoveText(Vector2.zero, 1f));

        hasJoined = true;
    }

    void Cancel()
    {
        Image img = ui.GetComponent<Image>();
        Color originalColor = img.color;
        originalColor.a = 0.1f;
        img.color = originalColor;

        //Tweenify
        if (co != null)
        {
            StopCoroutine(co);
        }
        co = StartCoroutine(MoveText(new Vector2(0f, -500f), 1f));

        hasJoined = false;
    }

    IEnumerator MoveText (Vector2 target, float time)
    {

        float t = 0;
        // Waits until time seconds of frame time have passed, yielding once per frame.
        while (t < time)
        {
            t += Time.deltaTime;
            yield return null;
        }
        
    }

    static int playersReady = 0;
}
