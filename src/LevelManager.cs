/*
 * Keeps a single LevelManager alive across scene loads, and any later copy destroys itself.
 * ChangeLevel resets the per-scene registries and stores player health and mana. It then either
 * loads the scene at once or runs FadeLevel, which fades out, saves, loads and fades back in. In
 * the new scene, teleporters and checkpoints register themselves and LevelInfo sets itself, and
 * GetPlayerSpawnPos then picks where the player appears. It also turns layer names into indices
 * and creates shared prefabs such as ghosts, dialogue boxes and loot bags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Managers changing levels and spawning prefabs
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Result of a spawn lookup: which source gave the position, whether any source was found, and
    /// the position.
    /// </summary>
    public class SpawnInfo
    {
        public enum SpawnType : int
        {
            Unknown,
            LevelTeleporter,
            Checkpoint,
        }
        public SpawnType spawnType;
        public bool success;
        public Vector3 pos;

        public SpawnInfo()
        {

        }

        public SpawnInfo(SpawnType type, bool succes, Vector3 pos)
        {
            spawnType = type;
            success = succes;
            this.pos = pos;
        }
    }

    public static LevelManager Instance { get; private set; }
    /// <summary>
    /// Set by the current scene's LevelInfo. SetGameCamera and SetPlayer read colors from it, so it
    /// must be set before either is called.
    /// </summary>
    private LevelInfo levelInfo = null;

    [SerializeField]
    private Material levelFadeMaterialPrefab = null;
    private Material levelFadeMaterialInstance = null;

    [Header("Prefabs")]
    [SerializeField]
    private MiniGhost miniGhostPrefab = null;
    [SerializeField]
    private DamageText damageTextPrefab = null;
    [SerializeField]
    private BloodSplatter[] bloodSplatterPrefabs = null;
    [SerializeField]
    private StaticDecal[] bloodDecalPrefabs = null;
    [SerializeField]
    private WorldTextBox worldTextBoxPrefab = null;
    [SerializeField]
    private PickupItem pickUpItemPrefab = null;
    [SerializeField]
    private GameObject healEffectPrefab = null;
    [SerializeField]
    private GameObject manaEffectPrefab = null;

    /// <summary>
    /// These names are set in the Inspector and turned into layer indices in Awake. A name Unity
    /// does not know gives -1 from LayerMask.NameToLayer.
    /// </summary>
    [Header("Layers")]
    [SerializeField]
    private string friendlyLayerName = null;
    [SerializeField]
    private string friendlyProjectileLayerName = null;
    [SerializeField]
    private string hostileLayerName = null;
    [SerializeField]
    private string hostileProjectileLayerName = null;
    [SerializeField]
    private string bigObstacleLayerName = null;
    [SerializeField]
    private string smallObstacleLayerName = null;
    [SerializeField]
    private string noneLayerName = null;
    [SerializeField]
    private string obstacleColliderLayerName = null;
    [SerializeField]
    private string obstacleOnlyLayerName = null;

    // Layers
    public int FriendlyLayer { get; private set; }
    public int FriendlyProjectileLayer { get; private set; }
    public int HostileLayer { get; private set; }
    public int HostileProjectileLayer { get; private set; }
    public int BigObstacleLayer { get; private set; }
    public int SmallObstacleLayer { get; private set; }
    public int NoneLayer { get; private set; }
    public int ObstacleColliderLayer { get; private set; }
    public int ObstacleOnlyLayer { get; private set; }

    /// <summary>
    /// Fractions from 0 to 1, taken by Reset from the outgoing player so they outlive the scene
    /// change, and returned by GetPlayerHealthAndMana.
    /// </summary>
    private float playerHealthPercent = 1.0f;
    private float playerManaPercent = 1.0f;

    /// <summary>
    /// Set by EnableDebugLoad. It makes ChangeLevel skip the fade and makes the next
    /// GetPlayerSpawnPos use the saved position, which then clears it.
    /// </summary>
    private bool debugLoad = false;
    [SerializeField]
    private float levelFadeTime = 1.5f;
    private int targetTeleporterId = -1;
    private Color fadeColor = Color.black;
    private string levelName = "unknown";
    private GameCamera gameCamera = null;
    private PlayerActor player = null;
    /// <summary>
    /// True only while FadeLevel runs, which blocks any further ChangeLevel.
    /// </summary>
    private bool isLoadingLevel = false;
    private List<LevelTeleporter> registeredTeleporters = new List<LevelTeleporter>();
    private List<Checkpoint> registeredCheckpoints = new List<Checkpoint>();

    public void SetFadeColor(Color color)
    {
        fadeColor = color;
    }

    public DamageText GetDamageTextPrefab()
    {
        return damageTextPrefab;
    }

    public bool LevelIsFading
    {
        get
        {
            return isLoadingLevel;
        }
    }

    public bool IsDisplayingLevelName
    {
        get
        {
            return false;
        }
    }

    public string GetLevelName()
    {
        return levelName;
    }

    /// <summary>
    /// Reads levelInfo's ambient color, so levelInfo must already be set. If a player exists, the
    /// camera is aimed at its focus point before being placed directly on its target.
    /// </summary>
    public void SetGameCamera(GameCamera cam)
    {
        gameCamera = cam;
        if (player)
        {
            gameCamera.SetTarget(player.GetFocusPoint());
        }
        gameCamera.GetScreenLighting().SetBackgroundColor(levelInfo.ambientColor, 2.0f);
        gameCamera.SetDirectlyToTarget();
    }

    public GameCamera GetGameCamera()
    {
        return gameCamera;
    }

    public void SetLevelInfo(LevelInfo levleInfo)
    {
        levelInfo = levleInfo;
    }

    /// <summary>
    /// Builds the test bit from the layer index: layer 8 gives 1&lt;&lt;8 = 256, so a mask of 0x100
    /// returns true.
    /// </summary>
    public bool CheckBit(LayerMask layerMask, int layer)
    {
        return (layerMask & (1 << layer)) != 0;
    }

    public bool CheckBits(LayerMask layer, LayerMask otherLayer)
    {
        return (layer & otherLayer) != 0;
    }

    /// <summary>
    /// The first instance becomes the singleton, resolves the layers, copies the fade material so
    /// fades never tint the asset, and survives scene loads. Any later instance destroys its own
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            FriendlyLayer = LayerMask.NameToLayer(friendlyLayerName);
            HostileLayer = LayerMask.NameToLayer(hostileLayerName);
            FriendlyProjectileLayer = LayerMask.NameToLayer(friendlyProjectileLayerName);
            HostileProjectileLayer = LayerMask.NameToLayer(hostileProjectileLayerName);
            BigObstacleLayer = LayerMask.NameToLayer(bigObstacleLayerName);
            SmallObstacleLayer = LayerMask.NameToLayer(smallObstacleLayerName);
            NoneLayer = LayerMask.NameToLayer(noneLayerName);
            ObstacleColliderLayer = LayerMask.NameToLayer(obstacleColliderLayerName);
            ObstacleOnlyLayer = LayerMask.NameToLayer(obstacleOnlyLayerName);

            levelFadeMaterialInstance = GameObject.Instantiate(levelFadeMaterialPrefab);
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            GameObject.Destroy(gameObject);

            return;
        }
    }

    /// <summary>
    /// Clears both registries because the next scene registers its own objects. It also stores the
    /// target teleporter and keeps the player's health and mana fractions, which fall back to 1.0
    /// when there is no player.
    /// </summary>
    private void Reset(int targetTeleportedId)
    {
        registeredTeleporters.Clear();
        registeredCheckpoints.Clear();
        targetTeleporterId = targetTeleportedId;
        gameCamera = null;

        if (player)
        {
            playerHealthPercent = player.GetPlayerActor().GetHealth().GetPercent();
            playerManaPercent = player.GetPlayerActor().GetManaPercent();
        }
        else
        {
            playerHealthPercent = 1.0f;
            playerManaPercent = 1.0f;
        }

        player = null;
    }

    public MiniGhost CreateMiniGhost(Vector3 pos, Actor target)
    {
        GameObject ghost = GameObject.Instantiate(miniGhostPrefab.gameObject);
        ghost.transform.position = pos;
        var miniGhost = ghost.GetComponent<MiniGhost>();
        miniGhost.SetTarget(target);
        return miniGhost;
    }

    public void EnableDebugLoad()
    {
        debugLoad = true;
    }

    public PlayerActor GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// Hands the player to UIManager. A non-null player's light is tinted with the level's color,
    /// so levelInfo must be set first.
    /// </summary>
    public void SetPlayer(PlayerActor playerActor)
    {
        player = playerActor;
        UIManager.Instance.SetPlayer(playerActor);

        // Set player light color
        if (player)
        {
            SpriteRenderer lightSource = player.GetLightSource();

            lightSource.color = levelInfo.playerLightColor;
        }

    }

    public bool CanChangeLevel()
    {
        return !isLoadingLevel;
    }

    /// <summary>
    /// While a fade runs, the call is only logged. With a fade material and no debug load, the
    /// coroutine does the saving and loading. Otherwise the slot is saved and the scene loaded at
    /// once, without isLoadingLevel ever being set.
    /// </summary>
    public void ChangeLevel(string sceneName, int targetTeleporterId = -1)
    {
        if (CanChangeLevel())
        {
            // Reset runs first so the stored values come from the outgoing player and the new
            // scene starts with empty registries.
            Reset(targetTeleporterId);

            if (levelFadeMaterialInstance && !debugLoad)
            {
                StartCoroutine(FadeLevel(sceneName, levelFadeTime, fadeColor));
            }
            else
            {
                SaveGameManager.Instance.SaveCurrentSlot();
                SceneManager.LoadScene(sceneName);
            }
        }
        else
        {
            Debug.Log("Cant change level when level loading is in progress.");
        }
    }

    /// <summary>
    /// Runs on the persistent manager, so it continues after LoadScene replaces the scene. Each
    /// frame it draws a full-screen quad after rendering; alpha is elapsed time divided by
    /// fadeTime. With 1.5 seconds at 60 frames per second, each half takes about 90 frames.
    /// </summary>
    private IEnumerator FadeLevel(string sceneName, float fadeTime, Color inColor)
    {
        isLoadingLevel = true;
        float curFadeTime = 0.0f;
        float t = 0;

        {
            Color color = inColor;
            color.a = 0;
            while (t < 1.0f)
            {
                yield return new WaitForEndOfFrame();
                curFadeTime += Time.deltaTime;
                t = curFadeTime / fadeTime;
                color.a = t;

                levelFadeMaterialInstance.color = color;

                HelpUtil.DrawScreenFilledQuad(levelFadeMaterialInstance);
            }
            // Resets to exactly full opacity, since the last fade-out step can push t slightly
            // past 1.
            curFadeTime = fadeTime;
            t = 1;
            color = inColor;
            // Saving happens while the screen is covered. LoadScene then takes effect on a later
            // frame, during which the fade-in loop keeps drawing.
            SaveGameManager.Instance.SaveCurrentSlot();
            SceneManager.LoadScene(sceneName);
            while (t > 0.0f)
            {
                yield return new WaitForEndOfFrame();
                curFadeTime -= Time.deltaTime;
                t = curFadeTime / fadeTime;
                color.a = t;
                levelFadeMaterialInstance.color = color;
                HelpUtil.DrawScreenFilledQuad(levelFadeMaterialInstance);
            }
        }

        // Cleared only once the fade-in ends, so no new level change can start mid-fade.
        isLoadingLevel = false;
    }

    public void RegisterTeleporter(LevelTeleporter levelTeleporter)
    {
        registeredTeleporters.Add(levelTeleporter);
    }

    private LevelTeleporter GetLevelTeleporter(int id)
    {
        for (int i=0; i<registeredTeleporters.Count; ++i)
        {
            if (registeredTeleporters[i].GetTeleporterId() == id)
            {
                return registeredTeleporters[i];
            }
        }

        return null;
    }

    public Checkpoint GetCheckpoint(int id)
    {
        for (int i = 0; i < registeredCheckpoints.Count; ++i)
        {
            if (registeredCheckpoints[i].GetCheckpointId() == id)
            {
                return registeredCheckpoints[i];
            }
        }

        return null;
    }

    public void RegisterCheckpoint(Checkpoint checkpoint)
    {
        registeredCheckpoints.Add(checkpoint);
    }

    /// <summary>
    /// Checks sources in order: a pending debug load uses the saved x and y once; then the
    /// teleporter matching targetTeleporterId; then the checkpoint matching the save's
    /// checkpointId. If none matches, success is false and the position is zero. For example,
    /// ChangeLevel("X", 3) spawns at teleporter 3 even if the save names a checkpoint.
    /// </summary>
    public SpawnInfo GetPlayerSpawnPos()
    {
        SaveGame saveGame = SaveGameManager.Instance.GetCurrentLoadedSaveGame();

        if (debugLoad)
        {
            debugLoad = false;

            return new SpawnInfo(SpawnInfo.SpawnType.Unknown, true, new Vector3(saveGame.playerPosX, saveGame.playerPosY, 0.0f));
        }
        LevelTeleporter teleporter = GetLevelTeleporter(targetTeleporterId);

        if (teleporter)
        {
            return new SpawnInfo(SpawnInfo.SpawnType.LevelTeleporter, true, teleporter.GetSpawnPos().transform.position);
        }
        
        Checkpoint checkpoint = GetCheckpoint(saveGame.checkpointId);
        if (checkpoint)
        {
            return new SpawnInfo(SpawnInfo.SpawnType.Checkpoint, true, checkpoint.GetPlayerSpawnPos());
        }

        Debug.LogWarning("Could not find StartPos for player! TargetTeleporterId: " + targetTeleporterId + ", Checkpoint id: " + saveGame.checkpointId);

        return new SpawnInfo(SpawnInfo.SpawnType.Unknown, false, Vector3.zero);
    }

    /// <summary>
    /// id must be from 0 to GetNumBloodDecals() - 1; the array access is the only check.
    /// </summary>
    public StaticDecal GetBloodDecalPrefab(int id)
    {
        return bloodDecalPrefabs[id];
    }
    public int GetNumBloodDecals()
    {
        return bloodDecalPrefabs.Length;
    }

    public BloodSplatter GetBloodSplatterPrefab(int id)
    {
        return bloodSplatterPrefabs[id];
    }

    public int GetNumBloodSplatters()
    {
        return bloodSplatterPrefabs.Length;
    }

    /// <summary>
    /// Reads the parameter, not the stored levelInfo, and sends the level text only when a
    /// UIManager exists.
    /// </summary>
    public void ApplyLevelInfo(LevelInfo levelInfo)
    {
        levelName = levelInfo.levelName;
        if (UIManager.Instance)
        {
            UIManager.Instance.SetLevelText(levelName, levelInfo.triggersLevelDisplay);
        }
    }

    public WorldTextBox CreateDialogueBox(Dialogue dialogue, GameObject dialogueAnchor)
    {
        GameObject wtbox = GameObject.Instantiate(worldTextBoxPrefab.gameObject);
        WorldTextBox wtbComp = wtbox.GetComponent<WorldTextBox>();
        wtbComp.SetAnchor(dialogueAnchor);
        wtbComp.SetDialogue(dialogue);
        return wtbComp;
    }

    public PickupItem DropLootBag(Vector3 pos, List<Item.Stack> itemStacks)
    {
        GameObject bag = GameObject.Instantiate(pickUpItemPrefab.gameObject);
        bag.transform.position = pos;
        var pickupItem = bag.GetComponent<PickupItem>();
        pickupItem.SetMode(PickupItem.UseMode.OncePerLevel);
        pickupItem.SetItems(itemStacks);
        return pickupItem;
    }

    public GameObject CreateHealEffect()
    {
        return GameObject.Instantiate(healEffectPrefab);
    }

    public GameObject CreateManaEffect()
    {
        return GameObject.Instantiate(manaEffectPrefab);
    }

    public LevelInfo GetLevelInfo()
    {
        return levelInfo;
    }

    /// <summary>
    /// x is the health fraction and y the mana fraction kept by the last Reset.
    /// </summary>
    public Vector2 GetPlayerHealthAndMana()
    {
        return new Vector2(playerHealthPercent, playerManaPercent);
    }
}
