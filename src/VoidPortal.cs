/*
 * Runs a damaging portal through an animator cycle. StartVoidPortal sets the animation speeds,
 * fires the appear trigger and fades the electricity sound in. When the animator enters the Stay
 * state, a VoidPortalBehavior calls OnEnterState, which enables damage and starts a countdown of
 * duration seconds. Update runs that countdown, then disables damage, fires the disappear trigger
 * and fades the sound out. Start must run before Stay is reached, because it links the behaviours
 * and fetches the audio source.
 */
using UnityEngine;

public class VoidPortal : MonoBehaviour
{
    private const string ENABLE_TRIGGER = "Appear";
    private const string DISABLE_TRIGGER = "Disappear";
    private const string STAY_SPEED = "StaySpeed";
    private const string APPEAR_SPEED = "AppearSpeed";
    private const string DISAPPEAR_SPEED = "DisappearSpeed";



    [SerializeField]
    private MySound electricitySound;

    private AudioSource audioSource;

    [SerializeField]
    private Projectile projectile;

    [SerializeField]
    private Animator voidPortalAnimator = null;

    [SerializeField]
    private DamageSource damageSource = null;



    [SerializeField]
    private float animatorStayTime = 1.0f;

    [SerializeField]
    private float appearTime = 1.0f;

    [SerializeField]
    private float disappearTime = 1.0f;

    [SerializeField]
    private float duration = 1.0f;

    /// <summary>
    /// Remaining Stay time in seconds; any negative value means no countdown is running.
    /// </summary>
    float curDuration = -1.0f;



    public void SetAppearDisappearSpeedIncrease(float fac)
    {
        // Dividing by fac shortens both times, so an appearTime of 1.0 with fac 2 becomes 0.5,
        // which SetTimes turns into an animator speed of 2; it takes effect on the next
        // StartVoidPortal.
        appearTime = appearTime / fac;
        disappearTime = disappearTime / fac;
    }


    public Projectile GetProjectile()
    {
        return projectile;
    }


    void Start()
    {
        VoidPortalBehavior[] voidPortalBehaviours = voidPortalAnimator.GetBehaviours<VoidPortalBehavior>();

        foreach (var voidPortalBehaviour in voidPortalBehaviours)
        {
            voidPortalBehaviour.voidPortal = this;
        }

        damageSource.SetEnabled(false);

        electricitySound.Play();
        audioSource = electricitySound.GetAudioSource();
        // The sound starts playing but silent, so the later fade-in and the full volume set on
        // Stay are what make it audible.
        audioSource.volume = 0.0f;
    }


    void SetTimes()
    {
        // Each speed is the reciprocal of its time, so a state lasting animatorStayTime seconds at
        // speed 1 finishes in exactly that time.
        voidPortalAnimator.SetFloat(STAY_SPEED, 1.0f / animatorStayTime);
        voidPortalAnimator.SetFloat(APPEAR_SPEED, 1.0f / appearTime);
        voidPortalAnimator.SetFloat(DISAPPEAR_SPEED, 1.0f / disappearTime);
    }

    public void StartVoidPortal()
    {
        SetTimes();

        voidPortalAnimator.SetTrigger(ENABLE_TRIGGER);

        SoundManager.Instance.FadeSound(electricitySound, appearTime, true);
    }


    void Update()
    {
        if (curDuration >= 0.0f)
        {
            curDuration -= Time.deltaTime;

            if (curDuration < 0.0f)
            {
                damageSource.SetEnabled(false);

                curDuration = -1.0f;

                voidPortalAnimator.SetTrigger(DISABLE_TRIGGER);

                SoundManager.Instance.FadeSound(electricitySound, disappearTime, false);
            }
        }
    }

    public void OnEnterState(State state)
    {
        if (state == State.Stay)
        {
            audioSource.volume = 1.0f;

            damageSource.SetEnabled(true);
            curDuration = duration;
        }
    }



    public enum State
    {
        Disabled,
        Stay
    }
}
