using UnityEngine;

/// <summary>
/// Persistent holder of the lives and the music setting. It reads the saved values when it wakes
/// and Save writes them, so a restart keeps them.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    // The Inspector values are the first-run defaults.
    public int totalLives;
    public bool isMusicOn;

    private void Awake()
    {
        MakeSingleton();
    }

    private void MakeSingleton()
    {
        // A copy arriving with a reloaded scene removes itself, so one persistent instance
        // survives.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            totalLives = PlayerPrefs.GetInt("TotalLives", totalLives);
            isMusicOn = PlayerPrefs.GetInt("MusicOn", isMusicOn ? 1 : 0) == 1;
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("TotalLives", totalLives);
        PlayerPrefs.SetInt("MusicOn", isMusicOn ? 1 : 0);
    }
}
