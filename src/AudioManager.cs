using UnityEngine;

/// <summary>
/// Plays the game's sounds, numbered as the files under Resources/Sounds, and keeps the music and
/// sound volumes saved under musicVolumePrefs and soundVolumePrefs.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public string musicVolumePrefs = "MusicVolume";
    public string soundVolumePrefs = "SoundVolume";
    private AudioSource musicSource;
    private AudioSource soundSource;

    private void Awake()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        soundSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// The saved volumes apply from the start: music 0.5 and sound 1 when nothing is saved.
    /// </summary>
    private void Start()
    {
        ChangeMusicVolume(PlayerPrefs.HasKey(musicVolumePrefs) ? PlayerPrefs.GetFloat(musicVolumePrefs) : .5f);
        ChangeSoundVolume(PlayerPrefs.HasKey(soundVolumePrefs) ? PlayerPrefs.GetFloat(soundVolumePrefs) : 1f);
    }

    public void PlaySound(int index, float volume = 1)
    {
        soundSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + index), volume);
    }

    public void ChangeMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }

    public void ChangeSoundVolume(float volume)
    {
        soundSource.volume = volume;
    }
}
