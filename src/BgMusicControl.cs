using UnityEngine;

/// <summary>
/// The background music, made once from its resource like LevelTimeManager and kept across scenes.
/// </summary>
public class BgMusicControl : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioClip[] musicClips;
    static BgMusicControl instance;

    public static BgMusicControl GetInstance()
    {
        if (instance == null)
        {
            instance = ((GameObject)Object.Instantiate(Resources.Load("Prefab/BgMusicControl"))).GetComponent<BgMusicControl>();
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }

    /// <summary>
    /// Plays the clip at index in a loop; a clip already playing carries on.
    /// Mute silences it without stopping it.
    /// </summary>
    public void PlayBgMusic(int index, bool mute)
    {
        AudioClip clip = musicClips[index];
        if (musicSource.clip != clip || !musicSource.isPlaying)
        {
            musicSource.clip = clip;
            musicSource.loop = true;
            musicSource.Play();
        }
        musicSource.mute = mute;
    }
}
