/*
 * Fades out the intro text over 5 seconds as soon as the scene starts and loads the
 * "SelectCharacters" scene after 6 seconds. It also tracks a menu index. Update raises it on D-pad
 * down, and MenuDown and MenuUp step it with wrap-around inside 0..maxMenuChoices-1.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuInput : MonoBehaviour
{
    public XboxCtrlrInput.XboxController controller;
    public TextMeshProUGUI IntroT;

    int menu = 0;
    int maxMenuChoices = 3;

    public void StartGame()
    {
        IntroT.CrossFadeAlpha(0, 5.0f, false);
        StartCoroutine(LoadDelay());
    }

    IEnumerator LoadDelay()
    {
        // Six seconds is longer than the 5-second fade, so the text is fully faded before the
        // scene changes.
        yield return new WaitForSeconds(6);
        SceneManager.LoadScene("SelectCharacters");
    }


    public void QuitGame()
    {
        Application.Quit();
    }

    void Start()
    {
        menu = 0;
        StartGame();
    }

    void Update()
    {
        if (XboxCtrlrInput.XCI.GetDPadDown(XboxCtrlrInput.XboxDPad.Down, controller))
        {
            menu++;
        }
    }

    void MenuDown()
    {
        menu++;
        // With maxMenuChoices 3, stepping down from 2 wraps to 0.
        if (menu >= maxMenuChoices)
        {
            menu = 0;
        }
    }

    void MenuUp()
    {
        menu--;
        if (menu < 0)
        {
            // Stepping up from 0 wraps to 2.
            menu = maxMenuChoices - 1;
        }
    }
}
