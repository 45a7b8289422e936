/*
 * Per-scene settings that hand themselves to LevelManager in Awake, so LevelManager.Instance must
 * already exist when a scene holding this component loads.
 */
using UnityEngine;

// Every Level has a level info object
public class LevelInfo : MonoBehaviour
{
    public bool rainActive = false;
    public bool fogActive = false;
    public string levelName = "unknown";
    public Color ambientColor = Color.black;
    public Color playerLightColor = Color.white;
    [SerializeField]
    private bool giveStartItems = true;

    public bool triggersLevelDisplay = true;


    private void Awake()
    {
        LevelManager.Instance.SetLevelInfo(this);
        LevelManager.Instance.ApplyLevelInfo(this);
    }

    public bool GiveStartItems()
    {
        // True when the flag is set or the loaded save holds a checkpoint id other than -1.
        return giveStartItems || SaveGameManager.Instance.GetCurrentLoadedSaveGame().checkpointId != -1;
    }
}
