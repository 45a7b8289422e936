using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The amount of a hit, shown where it landed for a short time.
/// </summary>
public class DamageText : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private float lifeTime = 1.0f;

    public void SetDamage(float damage)
    {
        text.text = damage.ToString("0");
    }

    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}
