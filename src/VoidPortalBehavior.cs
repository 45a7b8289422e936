/*
 * Animator state behaviour that forwards entry into its state to the linked VoidPortal, which
 * VoidPortal.Start assigns; an unlinked behaviour only logs an error.
 */
using UnityEngine;

public class VoidPortalBehavior : StateMachineBehaviour
{
    public VoidPortal voidPortal;

    public VoidPortal.State state;



    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (voidPortal)
        {
            voidPortal.OnEnterState(state);
        }
        else
        {
            Debug.LogError("VoidPortalBehavior has no VoidPortalAnimator!");
        }
    }
}
