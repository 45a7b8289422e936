using UnityEngine;

/// <summary>
/// Something the player can activate (UseAction), or that activates when the player enters its
/// trigger; does nothing while disabled.
/// </summary>
public class Activatable : MonoBehaviour
{
    public VoidEvent onActivation = new VoidEvent();

    [SerializeField] private bool activateOnEnter;

    public void Activate()
    {
        if (enabled)
        {
            onActivation.Invoke();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (activateOnEnter && other.GetComponent<PlayerActor>())
        {
            Activate();
        }
    }
}
