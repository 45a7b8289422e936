/*
 * Sets the "Use" trigger on the referenced Animator each time TriggerUse is called.
 */
using UnityEngine;

public class ActorAnimator : MonoBehaviour
{
    [SerializeField] private Animator animator;

    public void TriggerUse()
    {
        animator.SetTrigger("Use");
    }
}
