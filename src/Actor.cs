/*
 * Moves an actor each frame and keeps its mana, experience and attributes, deriving its state from
 * its Health and the actions registered with it. Awake subscribes to the Health's zero-health
 * event and applies the attributes, which set max health and max mana, before refilling both, so
 * the health reference must be set before Awake runs. When health hits zero the source actor, if
 * any, is given this actor's expOnDeath. Mana regenerations are counted so that only one mana
 * effect exists while any are active.
 */
using System.Collections.Generic;
using UnityEngine;

public class Actor : MonoBehaviour
{
    public enum State
    {
        Idle,
        Action,
        Dead
    }

    public VoidEvent onNotEnoughMana = new VoidEvent();
    public VoidEvent onExpChange = new VoidEvent();
    public VoidEvent onManaHitChanged = new VoidEvent();

    [SerializeField] private Health health;
    [SerializeField] private LookFeedback lookFeedback;
    [SerializeField] private ActorAnimator theAnimator;
    [SerializeField] private Transform sortPivot;
    [SerializeField] private Collider2D obstacleCollider;
    [SerializeField] private float baseMoveSpeed = 3.0f;
    [SerializeField] private float baseHealth = 100.0f;
    [SerializeField] private float baseMana = 100.0f;
    [SerializeField] private float manaPerHit = 5.0f;
    [SerializeField] private int expOnDeath;
    [SerializeField] private ActorAttributes attributes = new ActorAttributes();

    /// <summary>
    /// Stays 0 until Awake refills it.
    /// </summary>
    private float mana;
    private float maxMana;
    private int exp;
    private Vector3 moveDirection;
    private Vector3 lookDirection = Vector3.right;
    private float speedPercent = 1.0f;
    private List<ActorAction> actions = new List<ActorAction>();
    private int manaRegenerations;
    private GameObject manaEffect;

    public ActorAttributes Attributes
    {
        get
        {
            return attributes;
        }
    }

    public ActorAnimator TheAnimator
    {
        get
        {
            return theAnimator;
        }
    }

    public bool HasFullMana
    {
        get
        {
            return mana >= maxMana;
        }
    }

    private void Awake()
    {
        health.onZeroHealth.AddListener(OnZeroHealth);
        // Attributes are applied before the refill so health and mana fill to the new maxima.
        SetAttributes(attributes);
        RefillManaAndHealth();
    }

    private void Update()
    {
        if (GetState() != State.Dead)
        {
            // Speed scales with swiftness at 2.5 % a point: base 3, speedPercent 1 and swiftness 4
            // give 3 x 1.1 = 3.3 units a second; a dead actor does not move.
            transform.position += moveDirection * baseMoveSpeed * speedPercent * (1.0f + 0.025f * attributes.swiftness) * Time.deltaTime;
        }
    }

    /// <summary>
    /// The killer gets this actor's expOnDeath.
    /// </summary>
    private void OnZeroHealth(Health h, float delta, Actor source)
    {
        // A null source, damage with no actor behind it, gives no experience.
        if (source)
        {
            source.AddExp(expOnDeath);
        }
    }

    public State GetState()
    {
        // Death is checked first, so a dead actor reports Dead even while an action still runs.
        if (health.GetPercent() <= 0)
        {
            return State.Dead;
        }
        for (int i = 0; i < actions.Count; ++i)
        {
            if (actions[i].IsRunning())
            {
                return State.Action;
            }
        }
        return State.Idle;
    }

    public Health GetHealth()
    {
        return health;
    }

    public LookFeedback GetLookFeedback()
    {
        return lookFeedback;
    }

    public Transform GetSortPivot()
    {
        return sortPivot;
    }

    /// <summary>
    /// Stores a copy; max health = base + 15 x resistance, max mana = base + 10 x willpower.
    /// </summary>
    public void SetAttributes(ActorAttributes newAttributes)
    {
        // A copy is stored, so later changes to the caller's object do not reach this actor.
        attributes = new ActorAttributes(newAttributes);
        // Resistance 2 gives 100 + 30 = 130 max health with the default base.
        health.SetMaxHealth(baseHealth + 15 * attributes.resistance);
        maxMana = baseMana + 10 * attributes.willpower;
        // Mana is only lowered to fit a smaller maximum; a larger maximum is not refilled here.
        mana = Mathf.Min(mana, maxMana);
    }

    public float GetDamageFactor()
    {
        // Power 3 gives a factor of 1.15.
        return 1.0f + 0.05f * attributes.power;
    }

    public void SetMoveDirection(Vector3 direction)
    {
        moveDirection = direction;
    }

    public void SetLookDir(Vector3 direction)
    {
        lookDirection = direction;
    }

    public Vector3 GetLookDirection()
    {
        return lookDirection;
    }

    public void SetSpeedPercent(float percent)
    {
        speedPercent = percent;
    }

    public float GetBaseMoveSpeed()
    {
        return baseMoveSpeed;
    }

    public void SetBaseMoveSpeed(float speed)
    {
        baseMoveSpeed = speed;
    }

    public Vector3 GetCenter()
    {
        return transform.position;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void EnableObstacleCollider(bool enable)
    {
        obstacleCollider.enabled = enable;
    }

    public void AddAction(ActorAction action)
    {
        actions.Add(action);
        // The action is given this actor as its owner when it joins the list.
        action.SetActor(this);
    }

    public void RemoveAction(ActorAction action)
    {
        actions.Remove(action);
    }

    public void TryStopAction()
    {
        for (int i = 0; i < actions.Count; ++i)
        {
            if (actions[i].IsRunning())
            {
                actions[i].StopAction();
            }
        }
    }

    public int GetExp()
    {
        return exp;
    }

    public void SetExp(int value)
    {
        exp = value;
    }

    public void AddExp(int value)
    {
        exp += value;
        onExpChange.Invoke();
    }

    public float GetMana()
    {
        return mana;
    }

    public float GetMaxMana()
    {
        return maxMana;
    }

    public float GetManaPercent()
    {
        return mana / maxMana;
    }

    public void SetManaPercent(float percent)
    {
        mana = percent * maxMana;
    }

    public void ChangeMana(float delta)
    {
        // Kept between 0 and maxMana, so spending more than is left gives 0.
        mana = Mathf.Clamp(mana + delta, 0, maxMana);
    }

    public void RefillMana()
    {
        mana = maxMana;
    }

    public void RefillManaAndHealth()
    {
        health.Refill();
        RefillMana();
    }

    public void AddManaHit()
    {
        ChangeMana(manaPerHit);
        onManaHitChanged.Invoke();
    }

    /// <summary>
    /// One mana effect is shown while at least one regeneration runs.
    /// </summary>
    public void OnManaRegenerationAdded(ManaRegeneration regeneration)
    {
        // Only the first regeneration creates the effect, parented to this actor; later ones just
        // raise the count.
        if (manaRegenerations++ == 0)
        {
            manaEffect = LevelManager.Instance.CreateManaEffect();
            manaEffect.transform.SetParent(transform, false);
        }
    }

    public void OnManaRegenerationRemoved(ManaRegeneration regeneration)
    {
        // The effect is destroyed when the last regeneration is removed.
        if (--manaRegenerations == 0)
        {
            Destroy(manaEffect);
        }
    }
}
