/*
 * Base for an actor's actions: subclasses must implement TryAction and may override StopAction and
 * IsRunning, which by default do nothing and return false.
 */
using UnityEngine;

public abstract class ActorAction : MonoBehaviour
{
    [SerializeField] protected Actor actor;

    public void SetActor(Actor actor)
    {
        this.actor = actor;
    }

    public abstract void TryAction();

    public virtual void StopAction()
    {
    }

    public virtual bool IsRunning()
    {
        return false;
    }
}
