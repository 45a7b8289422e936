/*
 * Destroys its game object lifeTime seconds after Start, 0.5 by default.
 */
using UnityEngine;

public class BloodSplatter : MonoBehaviour
{
    [SerializeField] private float lifeTime = 0.5f;

    private void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}
