using UnityEngine;

/// <summary>
/// Persistent player of the background music, kept across scene loads.
/// </summary>
public class MusicController : MonoBehaviour
{
    public static MusicController instance;

    [SerializeField]
    private AudioSource bgMusic;

    private void Awake()
    {
        MakeSingleton();
    }

    private void MakeSingleton()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void PlayBgMusic()
    {
        // Keeps a playing track going when another scene asks for music.
        if (!bgMusic.isPlaying)
        {
            bgMusic.Play();
        }
    }

    public void StopBgMusic()
    {
        bgMusic.Stop();
    }

    public void PauseBgMusic()
    {
        bgMusic.Pause();
    }

    public void UnpauseBgMusic()
    {
        bgMusic.UnPause();
    }
}
