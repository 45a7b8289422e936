// Stands in for the void portal's animator controller asset (the stand-in's Animator runs no state
// machine): the "Appear" trigger leads, after 1 / AppearSpeed seconds, into the Stay state, whose
// VoidPortalBehaviors are entered.
using System.Collections;
using UnityEngine;

public class VoidPortalController : MonoBehaviour
{
    private void Update()
    {
        Animator animator = GetComponent<Animator>();
        if (animator.GetBool("Appear"))
        {
            animator.SetBool("Appear", false);
            StartCoroutine(Stay(animator));
        }
    }

    private IEnumerator Stay(Animator animator)
    {
        yield return new WaitForSeconds(1.0f / animator.GetFloat("AppearSpeed"));
        foreach (VoidPortalBehavior behaviour in animator.GetBehaviours<VoidPortalBehavior>())
        {
            behaviour.OnStateEnter(animator, new AnimatorStateInfo(), 0);
        }
    }
}
