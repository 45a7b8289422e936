/*
 * Hides the effect in Start and shows it when the actor raises onManaHitChanged. Nothing here
 * hides it again.
 */
using UnityEngine;

public class ManaHitRestore : MonoBehaviour
{
    [SerializeField]
    private Actor actor;
    [SerializeField]
    private GameObject effectRoot;


    void Start()
    {
        actor.onManaHitChanged.AddListener(OnManaChanged);

        if (effectRoot.activeSelf)
        {
            effectRoot.SetActive(false);
        }
    }

    private void OnManaChanged()
    {
        effectRoot.SetActive(true);
    }
}
