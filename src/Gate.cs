/*
 * Opens on activation unless locked, and shows the closed visuals only while closed. Awake applies
 * the serialized open state once. The Force methods let other code change the lock and open state
 * together.
 */
using UnityEngine;

/// <summary>
/// Activating an unlocked closed gate opens it; closedRoot is active while it is closed.
/// </summary>
[RequireComponent(typeof(Activatable))]
public class Gate : MonoBehaviour
{
    [SerializeField] private bool isOpen;
    [SerializeField] private bool isLocked;
    [SerializeField] private GameObject closedRoot;

    public bool IsOpen
    {
        get { return isOpen; }
    }

    private void Awake()
    {
        GetComponent<Activatable>().onActivation.AddListener(OnActivate);
        SetOpen(isOpen);
    }

    private void OnActivate()
    {
        if (!isLocked && !isOpen)
        {
            SetOpen(true);
        }
    }

    private void SetOpen(bool open)
    {
        isOpen = open;
        closedRoot.SetActive(!open);
    }

    public void ForceCloseAndLock()
    {
        // Locking before closing stops a later activation from reopening the gate until Unlock or
        // ForceUnlockAndOpen is called.
        isLocked = true;
        SetOpen(false);
    }

    public void Unlock()
    {
        // Only removes the lock; the gate stays closed until it is next activated.
        isLocked = false;
    }

    public void ForceUnlockAndOpen()
    {
        isLocked = false;
        SetOpen(true);
    }
}
