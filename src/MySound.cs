using UnityEngine;

/// <summary>
/// Attach to a gameobject, together with a audiosource.
/// Access and play using the soundmanager.
/// </summary>
public class MySound : MonoBehaviour
{
    // Sounds have a Type here
    public enum Type:int
    {
        Sfx = 0,
        Ambient
    }
    [SerializeField]
    private Type type = Type.Sfx;

    // AudioSource on the same gameobject
    [SerializeField]
    private AudioSource audioSource;

    //Sounds can be randomized a bit
    [SerializeField]
    private float minDelay;
    [SerializeField]
    private float maxDelay;
    [SerializeField]
    private bool randomDelay;

    // You can configur the pitch randomization to avoid chipmunk speak
    [SerializeField]
    [Range(-3.0f, 3.0f)]
    private float defaultPitch = 1.0f;
    [SerializeField]
    [Range(-3.0f, 3.0f)]
    private float minPitch = 1.0f;
    [SerializeField]
    [Range(-3.0f, 3.0f)]
    private float maxPitch = 1.0f;
    [SerializeField]
    private bool randomPitch;

    // Loudness
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float volume = 1.0f;



    // You can also start a sound from the gamobject automatically
    [SerializeField]
    private bool playOnStart;
    void Start()
    {
        if (playOnStart)
        {
            Play();
        }
    }

    public void Play()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.PlaySound(this);
        }
        else
        {
            Debug.LogError("No SoundManager!");
        }
    }

    public void Stop()
    {
        if (SoundManager.Instance)
        {
            SoundManager.Instance.StopSound(this);
        }
        else
        {
            Debug.LogError("No SoundManager!");
        }
    }

    public float GetVolume()
    {
        return volume;
    }

    public bool RandomizePitch
    {
        get
        {
            return randomPitch;
        }
    }

    /// <summary>
    /// Returns a random pitch within configured boundaries.
    /// </summary>
    /// <returns></returns>
    public float GetRandomPitch()
    {
        // Uniform between minPitch and maxPitch; if min is above max, the result falls between
        // them with the order reversed.
        return Random.value * (maxPitch - minPitch) + minPitch;
    }

    public Type GetSoundType()
    {
        return type;
    }
    public AudioSource GetAudioSource()
    {
        return audioSource;
    }

    /// <summary>
    /// Returns configured playback delay.
    /// </summary>
    /// <returns></returns>
    public float GetDelay()
    {
        // Without randomDelay, minDelay alone is used; with it, the delay is uniform between
        // minDelay and maxDelay.
        float delay = minDelay;

        if (randomDelay == true)
        {
            delay += Random.value * (maxDelay - minDelay);
        }

        return delay;
    }

    public void SetVolume(float vol)
    {
        volume = vol;
    }

    public float GetDefaultPitch()
    {
        return defaultPitch;
    }
}
