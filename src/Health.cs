/*
 * Tracks a health value between zero and maxHealth and reports every change through
 * onHealthChanged. The setters (percent, refill, new maximum) write the value directly with no
 * projectile or source. ChangeHealth handles hits and heals: it scales damage, spawns hit effects
 * and raises onZeroHealth on reaching zero. The health collider can be switched off, and
 * Projectile skips any health whose collider is off.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public DamageEvent onHealthChanged = new DamageEvent();
    public HealthEvent onZeroHealth = new HealthEvent();

    [SerializeField] private float maxHealth = 100.0f;
    [SerializeField] private Collider2D healthCollider;

    private float health;
    private float damageFactor = 1.0f;

    private void Awake()
    {
        health = maxHealth;
    }

    public float GetPercent()
    {
        return health / maxHealth;
    }

    public void SetHealthPercent(float percent)
    {
        // Percents above 1 are capped, so 1.5 fills health to maxHealth.
        SetHealth(Mathf.Min(percent, 1.0f) * maxHealth);
    }

    public void Refill()
    {
        SetHealth(maxHealth);
    }

    public void SetMaxHealth(float value)
    {
        maxHealth = value;
        // Health above the new maximum is cut down to it; lower health is kept, so raising the
        // maximum does not heal. The event fires even when nothing changed, with delta 0.
        SetHealth(Mathf.Min(health, maxHealth));
    }

    /// <summary>
    /// Skips the zero check, clamping and damage factor used by ChangeHealth, and never raises
    /// onZeroHealth.
    /// </summary>
    private void SetHealth(float value)
    {
        float delta = value - health;
        health = value;
        onHealthChanged.Invoke(this, delta, null, null);
    }

    /// <summary>
    /// Scales damage taken; healing is not scaled.
    /// </summary>
    public void SetDamageFactor(float factor)
    {
        damageFactor = factor;
    }

    public void EnableHealthCollider(bool enable)
    {
        healthCollider.enabled = enable;
    }

    public bool IsHealthColliderEnabled()
    {
        return healthCollider.enabled;
    }

    /// <summary>
    /// Does nothing once at zero; otherwise clamps to [0, max] and invokes the events.
    /// </summary>
    public void ChangeHealth(float delta, Projectile projectile, Actor source)
    {
        if (health <= 0)
        {
            return;
        }
        if (delta < 0)
        {
            // Example: a factor of 0.5 turns a delta of -20 into -10, and ShowHit displays 10.
            delta *= damageFactor;
            ShowHit(-delta);
        }
        // The events receive the requested delta, not the clamped change: 30 damage at 10 health
        // reports -30.
        health = Mathf.Clamp(health + delta, 0, maxHealth);
        onHealthChanged.Invoke(this, delta, projectile, source);
        if (health <= 0)
        {
            onZeroHealth.Invoke(this, delta, source);
        }
    }

    /// <summary>
    /// The damage text with the amount, a blood splatter and a blood decal at this position.
    /// </summary>
    private void ShowHit(float damage)
    {
        LevelManager levelManager = LevelManager.Instance;
        DamageText text = Instantiate(levelManager.GetDamageTextPrefab());
        text.transform.position = transform.position;
        text.SetDamage(damage);
        // Each hit picks one splatter prefab and one decal prefab at random; the int Random.Range
        // excludes its maximum, so indices run from 0 to count - 1.
        Instantiate(levelManager.GetBloodSplatterPrefab(Random.Range(0, levelManager.GetNumBloodSplatters()))).transform.position = transform.position;
        Instantiate(levelManager.GetBloodDecalPrefab(Random.Range(0, levelManager.GetNumBloodDecals()))).transform.position = transform.position;
    }
}
