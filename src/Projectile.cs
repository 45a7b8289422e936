/*
 * A damaging hitbox launched by an actor. Launch records the owner, direction and charge time,
 * places the hitbox as a child offset from the owner or at the owner's center, and schedules its
 * destruction. World projectiles then move along their direction each frame. A hit damages any
 * health other than the owner's whose collider is on.
 */
using UnityEngine;

/// <summary>
/// World projectiles fly and die on their first hit; Relative ones (melee swings) stay on their
/// owner for their life time.
/// </summary>
public class Projectile : MonoBehaviour
{
    public enum SpawnSpace
    {
        Relative,
        World
    }

    [SerializeField] private SpawnSpace spawnSpace = SpawnSpace.World;
    [SerializeField] private float damage = 10.0f;
    [SerializeField] private float speed = 8.0f;
    [SerializeField] private float lifeTime = 1.0f;
    [SerializeField] private float relativeDistance = 0.5f;

    private Actor owner;
    private Vector3 direction;
    /// <summary>
    /// Set by Launch; ProjectileAction passes a value capped at its maxChargeTime.
    /// </summary>
    private float chargeTime;

    public SpawnSpace GetSpawnSpace()
    {
        return spawnSpace;
    }

    public float GetChargeTime()
    {
        return chargeTime;
    }

    public void Launch(Actor owner, Vector3 direction, float chargeTime)
    {
        this.owner = owner;
        this.direction = direction;
        this.chargeTime = chargeTime;
        if (spawnSpace == SpawnSpace.Relative)
        {
            transform.SetParent(owner.transform, false);
            // The offset runs along the direction in the owner's local space: facing right with
            // relativeDistance 0.5 places it half a unit right of the owner.
            transform.localPosition = direction * relativeDistance;
        }
        else
        {
            transform.position = owner.GetCenter();
        }
        Destroy(gameObject, lifeTime);
    }

    private void Update()
    {
        if (spawnSpace == SpawnSpace.World)
        {
            transform.position += direction * speed * Time.deltaTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Health health = other.GetComponent<Health>();
        if (health && health != owner.GetHealth() && health.IsHealthColliderEnabled())
        {
            // Example: damage 10, charge 0.5 and an owner factor of 2 give a delta of -30, before
            // the target's own damage factor.
            health.ChangeHealth(-damage * (1.0f + chargeTime) * owner.GetDamageFactor(), this, owner);
            if (spawnSpace == SpawnSpace.Relative)
            {
                // A relative hitbox is not destroyed on a hit, so it can strike several targets,
                // and each hit adds a mana hit to the owner.
                owner.AddManaHit();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
