using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays MySounds at their volume times their type's volume; the first instance persists.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance { get; private set; }

    [SerializeField] private float sfxVolume = 1.0f;
    [SerializeField] private float ambientVolume = 1.0f;

    private Dictionary<MySound, Coroutine> fades = new Dictionary<MySound, Coroutine>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void PlaySound(MySound sound)
    {
        AudioSource source = sound.GetAudioSource();
        source.volume = sound.GetVolume() * (sound.GetSoundType() == MySound.Type.Sfx ? sfxVolume : ambientVolume);
        source.pitch = sound.RandomizePitch ? sound.GetRandomPitch() : sound.GetDefaultPitch();
        source.PlayDelayed(sound.GetDelay());
    }

    public void StopSound(MySound sound)
    {
        sound.GetAudioSource().Stop();
    }

    /// <summary>
    /// A newer fade on a sound ends the older one, so an old fade-out cannot stop the new sound.
    /// </summary>
    public void FadeSound(MySound sound, float time, bool fadeIn)
    {
        if (fades.TryGetValue(sound, out Coroutine older))
        {
            StopCoroutine(older);
        }
        fades[sound] = StartCoroutine(Fade(sound, time, fadeIn));
    }

    /// <summary>
    /// Fade in plays the sound and rises from 0 to its volume; fade out falls to 0, then stops.
    /// </summary>
    private IEnumerator Fade(MySound sound, float time, bool fadeIn)
    {
        AudioSource source = sound.GetAudioSource();
        float from = source.volume;
        float to = 0.0f;
        if (fadeIn)
        {
            PlaySound(sound);
            from = 0.0f;
            to = source.volume;
        }
        for (float t = 0.0f; t < time; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(from, to, t / time);
            yield return null;
        }
        source.volume = to;
        if (!fadeIn)
        {
            source.Stop();
        }
    }
}
