using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Activation stores this checkpoint and scene in the current save and reloads the level from it.
/// </summary>
[RequireComponent(typeof(Activatable))]
public class Checkpoint : MonoBehaviour
{
    [SerializeField] private int checkpointId;
    [SerializeField] private GameObject spawnPoint;

    private void Awake()
    {
        LevelManager.Instance.RegisterCheckpoint(this);
        GetComponent<Activatable>().onActivation.AddListener(OnActivate);
    }

    public int GetCheckpointId()
    {
        return checkpointId;
    }

    /// <summary>
    /// The spawn point's position, else this object's.
    /// </summary>
    public Vector3 GetPlayerSpawnPos()
    {
        return spawnPoint ? spawnPoint.transform.position : transform.position;
    }

    public void SetActivatable(bool activatable)
    {
        GetComponent<Activatable>().enabled = activatable;
    }

    private void OnActivate()
    {
        SaveGame save = SaveGameManager.Instance.GetCurrentLoadedSaveGame();
        save.checkpointId = checkpointId;
        save.sceneName = SceneManager.GetActiveScene().name;
        SaveGameManager.Instance.SetSlotAndScene(save);
    }
}
