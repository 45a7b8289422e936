using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the save slots (slot&lt;N&gt;.json in Application.persistentDataPath) and the one in play.
/// </summary>
public class SaveGameManager : MonoBehaviour
{
    public static SaveGameManager Instance { get; private set; }

    /// <summary>
    /// Oldest first; a slot created or saved in this run moves to the end.
    /// </summary>
    private List<SaveGame> saveGames = new List<SaveGame>();
    private Dictionary<SaveGame, string> slotFiles = new Dictionary<SaveGame, string>();
    private SaveGame currentSaveGame = null;
    private SaveGameEvent beforeSaveSlot = new SaveGameEvent();

    /// <summary>
    /// A later instance does nothing: it shares its object with a LevelManager, whose duplicate
    /// check destroys that object.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> files = new List<string>(Directory.GetFiles(Application.persistentDataPath, "slot*.json"));
            files.Sort((a, b) => File.GetLastWriteTimeUtc(a).CompareTo(File.GetLastWriteTimeUtc(b)));
            for (int i = 0; i < files.Count; ++i)
            {
                SaveGame save = JsonUtility.FromJson<SaveGame>(File.ReadAllText(files[i]));
                saveGames.Add(save);
                slotFiles[save] = files[i];
            }
        }
    }

    private string GetSlotFile(int slot)
    {
        return Path.Combine(Application.persistentDataPath, "slot" + slot + ".json");
    }

    /// <summary>
    /// Gives the save the first slot file that is neither on disk nor taken; it is written on the
    /// next SaveCurrentSlot.
    /// </summary>
    private void AddSlot(SaveGame save)
    {
        int slot = saveGames.Count;
        while (File.Exists(GetSlotFile(slot)) || slotFiles.ContainsValue(GetSlotFile(slot)))
        {
            ++slot;
        }

        slotFiles[save] = GetSlotFile(slot);
        saveGames.Add(save);
    }

    /// <summary>
    /// With none loaded (a level started directly), a fresh save for the active scene in a new
    /// slot becomes current.
    /// </summary>
    public SaveGame GetCurrentLoadedSaveGame()
    {
        if (currentSaveGame == null)
        {
            currentSaveGame = new SaveGame();
            currentSaveGame.sceneName = SceneManager.GetActiveScene().name;
            AddSlot(currentSaveGame);
        }

        return currentSaveGame;
    }

    public List<SaveGame> GetSaveGames()
    {
        return saveGames;
    }

    public void AddBeforeSaveSlotListener(UnityAction<SaveGame> action)
    {
        beforeSaveSlot.AddListener(action);
    }

    /// <summary>
    /// Lets the listeners (the player) write into the current save, then writes its file.
    /// </summary>
    public void SaveCurrentSlot()
    {
        SaveGame save = GetCurrentLoadedSaveGame();
        beforeSaveSlot.Invoke(save);
        File.WriteAllText(slotFiles[save], JsonUtility.ToJson(save));
        saveGames.Remove(save);
        saveGames.Add(save);
    }

    public void CreateNewSlot(SaveGame save)
    {
        AddSlot(save);
        SetSlotAndScene(save);
    }

    /// <summary>
    /// Makes the save current and loads its scene; a present player is refilled first, since a
    /// restart begins full.
    /// </summary>
    public void SetSlotAndScene(SaveGame save)
    {
        currentSaveGame = save;
        if (LevelManager.Instance.GetPlayer())
        {
            LevelManager.Instance.GetPlayer().GetPlayerActor().RefillManaAndHealth();
        }

        LevelManager.Instance.ChangeLevel(save.sceneName);
    }

    public void SetFlag(string flag)
    {
        GetCurrentLoadedSaveGame().SetFlag(flag);
    }

    public bool HasFlag(string flag)
    {
        return GetCurrentLoadedSaveGame().HasFlag(flag);
    }

    public static int GetExpHurdle(int level)
    {
        return 100 + 50 * level;
    }

    public static float GetDamageReduceFactor(SaveGame.Difficulty difficulty)
    {
        switch (difficulty)
        {
            case SaveGame.Difficulty.Easy:
                return 0.5f;
            case SaveGame.Difficulty.Hard:
                return 1.5f;
            default:
                return 1.0f;
        }
    }
}
