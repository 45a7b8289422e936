using UnityEngine;

/// <summary>
/// A harmful area: SetEnabled switches its trigger, so a Health already inside is hit when it
/// is enabled.
/// </summary>
public class DamageSource : MonoBehaviour
{
    [SerializeField] private float damage = 20.0f;
    [SerializeField] private Collider2D damageCollider;

    public void SetEnabled(bool enable)
    {
        damageCollider.enabled = enable;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Health health = other.GetComponent<Health>();
        if (health)
        {
            health.ChangeHealth(-damage, null, null);
        }
    }
}
