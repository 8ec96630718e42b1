/*
 * Plays global sound through one persistent component: Start stores it in a static field, keeps
 * its object across scene loads and then loads MainScene. The static methods do nothing until that
 * instance exists. Each effect gets its own AudioSource, which a coroutine destroys later, while
 * background music reuses one source that is added on first use. The on/off preference lives in
 * PlayerPrefs and reaches the global listener only when ChangeVolume is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundControl : MonoBehaviour
{
    static SoundControl _soundControl;
    AudioSource background;
    /// <summary>
    /// Stored as 1 or 0 under SOUND_ON; a missing key reads as 1, so sound starts on.
    /// </summary>
    public static bool IsSoundOn
    {
        get
        {
            return PlayerPrefs.GetInt("SOUND_ON", 1) == 1;
        }
        set
        {
            var val = value ? 1 : 0;
            PlayerPrefs.SetInt("SOUND_ON", val);
        }
    }
    public static void ChangeVolume()
    {
        if (IsSoundOn)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        _soundControl = this;
        DontDestroyOnLoad(gameObject);
        // Loading MainScene right after storing the instance lets this scene act as a start-up
        // scene that sets up audio before anything else plays.
        SceneManager.LoadScene("MainScene");
    }

    public static SoundControl Instance
    {
        get { return _soundControl; }
    }
    public static void PlayEffect(AudioClip audioClip)
    {
        if (_soundControl != null)
        {
            Instance.PlaySoundEffect(audioClip);
        }
    }

    public static void PlayEffect(string fileName)
    {
        if (_soundControl != null)
        {
            Instance.PlaySoundEffect(fileName);
        }
    }

    public static void PlayBackground(AudioClip audioClip, bool loop = true)
    {
        if (_soundControl != null)
        {
            // The background source is added once and then reused, so a new track replaces the
            // current one.
            if (Instance.background == null)
            {
                Instance.background = Instance.gameObject.AddComponent<AudioSource>();
            }
            var audioSouce = Instance.background;
            audioSouce.loop = loop;
            audioSouce.playOnAwake = false;
            audioSouce.clip = audioClip;
            audioSouce.Play();
        }
    }

    public static void PlayBackground(string fileName, bool loop = true)
    {
        if (_soundControl != null)
        {
            // Clips come from a Sounds folder under Resources.
            var clip = Resources.Load<AudioClip>("Sounds/" + fileName);
            PlayBackground(clip, loop);
        }
    }

    public static void PauseBackground()
    {
        if (_soundControl != null)
        {
            var audioSouce = Instance.background;
            if (audioSouce != null)
            {
                audioSouce.Pause();
            }
        }
    }

    public static void PlayButton()
    {
        SoundControl.PlayEffect("click");

    }

    void PlaySoundEffect(AudioClip audioClip)
    {
        AudioSource audioSouce = gameObject.AddComponent<AudioSource>();
        audioSouce.loop = false;
        audioSouce.playOnAwake = false;
        audioSouce.clip = audioClip;
        audioSouce.Play();
        // The source is destroyed two seconds after it starts, whatever the clip's length.
        RemoveAudioSouce(audioSouce);
    }

    void PlaySoundEffect(string fileName)
    {
        var clip = Resources.Load<AudioClip>("Sounds/" + fileName);
        PlaySoundEffect(clip);
    }
    void RemoveAudioSouce(AudioSource audioSouce)
    {
        StartCoroutine(RemoveAudioSouce(2f, audioSouce));
    }

    IEnumerator RemoveAudioSouce(float delay, AudioSource audioSource)
    {
        yield return new WaitForSeconds(delay);
        Destroy(audioSource);
    }
}
