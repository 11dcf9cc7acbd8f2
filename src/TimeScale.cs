/*
 * Restores normal game speed when a scene starts and handles Escape: in Levels Menu it loads build
 * index 0, and in Main Menu it quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeScale : MonoBehaviour
{

    void Start()
    {
        Time.timeScale = 1;
    }

    private void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            if (SceneManager.GetActiveScene().name == "Levels Menu")
            {
                SceneManager.LoadScene(0);
            } 
            if (SceneManager.GetActiveScene().name == "Main Menu")
            {
                Application.Quit();
            }

        }
    }

}
