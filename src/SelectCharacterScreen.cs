/*
 * Counts PlayerReady calls and loads the Court scene on the fourth. Instance is assigned in Start,
 * so it is unset until that runs. LockInSelections calls LockInPreferences on every
 * CharacterSelectInput attached to the inputman object itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectCharacterScreen : MonoBehaviour
{
    public static SelectCharacterScreen Instance;
    public GameObject inputman;

    int playersReady;

    public void PlayerReady()
    {
        playersReady++;
        if (playersReady >= 4)
        {
            SceneLoad();
        }
    }
    private void Start()
    {
        Instance = this;
    }

    public void LockInSelections()
    {
        foreach (CharacterSelectInput ch in inputman.GetComponents<CharacterSelectInput>())
        {
            ch.LockInPreferences();

            Debug.Log("HIGH");
        }
    }
    public void SceneLoad()
    {
        SceneManager.LoadScene("Court");
    }
}
