using UnityEngine;

/// <summary>
/// The race music: started with the countdown, stopped when a level loads.
/// </summary>
public class MusicManager : MonoBehaviour
{
    static MusicManager _instance;
    public static MusicManager instance
    {
        get { return _instance; }
    }

    public AudioSource levelMusic;

    void Awake()
    {
        _instance = this;
    }

    public void PlayLevelMusic()
    {
        if (GameStateManager.enableSound && !levelMusic.isPlaying)
        {
            levelMusic.Play();
        }
    }

    public void StopMusic()
    {
        levelMusic.Stop();
    }
}
