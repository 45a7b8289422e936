/*
 * Runs a scripted tutorial as a chain of coroutines. Each stage locks gates, shows a world
 * dialogue box, waits for the box to finish and for a player action, then unlocks the way on and
 * starts the next stage. Start subscribes to the area triggers, dummy damage, the weapon pickup
 * and player death. It then picks the entry stage from the loaded save's checkpoint id. The stages
 * share state only through boolean flags and counters set by the callbacks and FixedUpdate, which
 * the coroutines poll once per frame. A player death caused by the boss or the fireball dummies
 * sets a save flag that selects a different dialogue on a later load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : MonoBehaviour {
    //Tutorial triggers
    private const float EVENT_ZONE_DIALOGUE_OFFSET = 1.0f;
    /// <summary>
    /// Offsets passed to SetOffset for dialogue boxes anchored on gates and checkpoints;
    /// EVENT_ZONE_DIALOGUE_OFFSET is used for boxes on the skeleton-area trigger.
    /// </summary>
    private const float GATE_DIALOGUE_OFFSET = 1.5f;
    private const float CHECKPOINT_DIALOGUE_OFFSET = 1.5f;

    /// <summary>
    /// Seconds each entry stage waits before its first dialogue; EquipItemRoutine first waits for
    /// LevelManager's fade to end and then waits this long again.
    /// </summary>
    private const float FADE_LEVEL_TIME = 3.0f;

    /// <summary>
    /// Thresholds the stages poll for. Dodges come from FixedUpdate, and melee, spell and charged
    /// hits come from OnDummyDamaged.
    /// </summary>
    private const int NUM_NEEDED_DODGES = 6;
    private const int NUM_NEEDED_MELEE_HITS = 5;
    private const int NUM_NEEDED_SPELL_HITS = 4;
    private const int NUM_NEEDED_FULLY_CHARGED_HITS = 3;


    [SerializeField] private GameObject secondCheckpointDialoguePoint;
    /// <summary>
    /// Passed to every dialogue box by CreateTextbox as its per-character time, limited to 0–2 in
    /// the inspector.
    /// </summary>
    [SerializeField] [Range(0, 2)] private float dialogueCharTime;
    [SerializeField] private Item tutorialTeleportItem;
    [SerializeField] private SkeletonActor skeletonBoss;



    //Dialogues
    [Header("Dialogues")]
    [SerializeField] private Dialogue helloDialogue;
    [SerializeField] private Dialogue equipDialogue;
    [SerializeField] private Dialogue enterArenaDialogue;
    [SerializeField] private Dialogue arenaStartDialogue;
    [SerializeField] private Dialogue arenaDialogue2;
    [SerializeField] private Dialogue arenaDialogue3;
    [SerializeField] private Dialogue arenaDialogue4;

    [SerializeField] private Dialogue dodge10TimesDialogue;
    [SerializeField] private Dialogue leaveWizardAreaDialogue;

    [SerializeField] private Dialogue enteredCheckpointAreaDialogue;

    [SerializeField] private Dialogue afterCheckpointDialogue;
    [SerializeField] private Dialogue fireballDodgeDialogueSecond;
    [SerializeField] private Dialogue afterFireballDialogue;

    [SerializeField] private Dialogue beforeSkeletonsDialogue;
    [SerializeField] private Dialogue skeletonFailedDialogue;
    [SerializeField] private Dialogue skeletonKilledDialogue;
    [SerializeField] private Dialogue assignItemAndTeleportDialogue;


    //Items
    [Header("Items")]
    [SerializeField] private PickupItem weaponSpellBag;


    //Dumies
    [Header("Dummies")]
    [SerializeField] private BattleDummyActor dummyActor;
    [SerializeField] private BattleDummyActor wizardDummy;

    [SerializeField] private BattleDummyActor fireballDummy0;
    [SerializeField] private BattleDummyActor fireballDummy1;


    //Gates
    [Header("Gates")]
    [SerializeField] private Gate enterBattleGate;
    [SerializeField] private Gate exitBattleGate;
    [SerializeField] private Gate exitWizardGate;
    [SerializeField] private Gate exitCheckpontGate;
    [SerializeField] private Gate exiteFireballLaneGate;


    //Event Areas
    [Header("Event Areas")]
    [SerializeField] private Activatable enteredTrainingAreaEvent;
    [SerializeField] private Activatable enteredWizardAreaEvent;
    [SerializeField] private Activatable enteredCheckpontAreaEvent;
    [SerializeField] private Activatable enteredFireballAreaEvent;
    [SerializeField] private Activatable exitFireballAreaEvent;
    [SerializeField] private Activatable enteredSkeletonAreaEvent;


    //Checkpoints
    [Header("Checkpoints")]
    [SerializeField] private Checkpoint firstCheckpoint;
    [SerializeField] private Checkpoint secondCheckpoint;

    /// <summary>
    /// Remembers whether the player's health collider was off on the previous physics step, so that
    /// each off period counts as only one dodge.
    /// </summary>
    private bool wasPlayerInviLastFrame;
    private bool enteredFireballArea;

    private bool pickedUpWeapons;
    private bool enteredTrainingArea;
    private bool enteredWizardArea;
    private bool enteredCheckpointArea;
    private bool getPassedTheFireballs;

    private bool enteredSkeletonArea;
    private bool killedAllSkeletons;

    private int dodgeCount;
    private int meleeHitCounts;
    private int spellHitCounts;
    private int fullyChargedAttacks;

    PlayerActor player;

    /// <summary>
    /// Save-game flag names. OnPlayerDeath sets them, and CheckpointRoutine and SkeletonRoutine
    /// read them to choose a retry dialogue.
    /// </summary>
    private const string killedBySkeletonString = "KilledByTutorialSkeleton";
    private const string diedAtFireballsString = "KilledByTutorialFireballs";

    void Start() {
        // The boss's zero-health subscription is deferred to AssignSkeletons; every other listener
        // is added directly below.
        StartCoroutine(AssignSkeletons());

        // The dummy's health-change event drives all three hit counters.
        dummyActor.GetHealth().onHealthChanged.AddListener(OnDummyDamaged);
        weaponSpellBag.onPickUpEvent.AddListener(OnPickupWeaponSpell);

        //Event Areas
        enteredTrainingAreaEvent.onActivation.AddListener(OnEnteredTrainingArea);
        enteredWizardAreaEvent.onActivation.AddListener(OnEnteredWizardArea);
        enteredCheckpontAreaEvent.onActivation.AddListener(OnEnteredCheckpointArea);
        enteredFireballAreaEvent.onActivation.AddListener(OnEnteredFireBallArea);
        exitFireballAreaEvent.onActivation.AddListener(OnExitedFireBallArea);
        enteredSkeletonAreaEvent.onActivation.AddListener(OnEnteredSkeletonArea);

        // Needs LevelManager to already hold the player; the death listener receives the damage
        // source, which OnPlayerDeath compares against the boss and the fireball dummies.
        player = LevelManager.Instance.GetPlayer();
        player.GetPlayerActor().GetHealth().onZeroHealth.AddListener(OnPlayerDeath);

        // A boss that is inactive at startup counts as already killed, which sends checkpoint 1 to
        // the aftermath branch below.
        if (!skeletonBoss.gameObject.activeSelf) {
            killedAllSkeletons = true;
        }

        int checkpoint = SaveGameManager.Instance.GetCurrentLoadedSaveGame().checkpointId;

        // Checkpoint id -1 starts the equip stage, 0 the fireball lane, and 1 the skeleton fight
        // or its aftermath; any other id starts no stage.
        if (checkpoint == -1) {
            StartCoroutine(EquipItemRoutine());
        } else if (checkpoint == 0) {
            StartCheckpointRoutine();
        } else if (checkpoint == 1 && !killedAllSkeletons) {
            StartSkeletonRoutine();
        } else if (checkpoint == 1) {

            // After the boss is dead, a loot bag with one teleport item is dropped at the
            // skeleton-area trigger unless the inventory already holds that item.
            if (!player.GetInventory().HasItem(tutorialTeleportItem)) {
                List<Item.Stack> itemStack = new List<Item.Stack>();
                itemStack.Add(new Item.Stack(tutorialTeleportItem, 1));
                LevelManager.Instance.DropLootBag(enteredSkeletonAreaEvent.gameObject.transform.position, itemStack);
            }

            StartSkeletonKilledRoutine();
        }
    }

    /// <summary>
    /// The boss is compared only while it is active. src is null-checked before the fireball
    /// comparison, so a death with no source sets neither flag. Both flags are kept through
    /// SaveGameManager for the next load.
    /// </summary>
    private void OnPlayerDeath(Health arg0, float arg1, Actor src) {
        if (skeletonBoss && skeletonBoss.gameObject.activeSelf) {
            if (src == skeletonBoss.GetActor()) {
                SaveGameManager.Instance.SetFlag(killedBySkeletonString);
            }
        }

        if (src) {
            if (src == fireballDummy0.GetActor() || src == fireballDummy1.GetActor()) {
                SaveGameManager.Instance.SetFlag(diedAtFireballsString);
            }
        }
    }


    /// <summary>
    /// Subscribes after a 0.1 s delay, and only if the boss, its actor and its health all exist.
    /// Without that subscription, killedAllSkeletons is set only by Start's inactive-boss check.
    /// </summary>
    private IEnumerator AssignSkeletons() {
        yield return new WaitForSeconds(0.1f);
        if (skeletonBoss && skeletonBoss.GetActor() && skeletonBoss.GetActor().GetHealth()) {
            skeletonBoss.GetActor().GetHealth().onZeroHealth.AddListener(OnSkeletonKilled);
        }
    }

    /// <summary>
    /// A single boss death counts as all skeletons killed.
    /// </summary>
    private void OnSkeletonKilled(Health arg0, float arg1, Actor arg2) {
        killedAllSkeletons = true;
    }

    private void OnEnteredSkeletonArea() {
        enteredSkeletonArea = true;
    }

    private void StartSkeletonRoutine() {
        StartCoroutine(SkeletonRoutine());
    }

    private void OnExitedFireBallArea() {
        getPassedTheFireballs = true;
    }

    private void OnEnteredFireBallArea() {
        enteredFireballArea = true;
    }

    private void OnEnteredCheckpointArea() {
        enteredCheckpointArea = true;
    }

    private void OnEnteredWizardArea() {
        enteredWizardArea = true;
    }

    private void OnEnteredTrainingArea() {
        enteredTrainingArea = true;
    }

    /// <summary>
    /// Creates a dialogue box attached to root. autoDestroy sets both destroy-on-end and
    /// deactivate-on-end. Every caller here passes false and hides the box itself with
    /// SetActive(false).
    /// </summary>
    private WorldTextBox CreateTextbox(Dialogue dialogue, GameObject root, bool autoDestroy) {
        WorldTextBox textbox = LevelManager.Instance.CreateDialogueBox(dialogue, root);
        textbox.SetCharTime(dialogueCharTime);
        textbox.SetDestroyOnDialogueEnd(autoDestroy);
        textbox.SetDeactivateOnEnd(autoDestroy);
        return textbox;
    }

    private void OnPickupWeaponSpell() {
        pickedUpWeapons = true;
    }

    /// <summary>
    /// Projectiles spawned in Relative space count as melee hits and all others as spell hits.
    /// Either kind with more than 0.65 s of charge also counts as fully charged, and damage without
    /// a projectile is ignored. Example: a spell charged 0.8 s adds one to spellHitCounts and one
    /// to fullyChargedAttacks.
    /// </summary>
    private void OnDummyDamaged(Health h, float delta, Projectile projectile, Actor source) {
        if (projectile) {
            if (projectile.GetSpawnSpace() == Projectile.SpawnSpace.Relative) {
                meleeHitCounts++;
            } else {
                spellHitCounts++;
            }

            if (projectile.GetChargeTime() > 0.65f) {
                fullyChargedAttacks++;
            }
        }
    }

    /// <summary>
    /// Counts a dodge on each change of the player's health collider from enabled to disabled. The
    /// first check re-arms the detector once the collider is back on. Example: collider off for ten
    /// physics steps and then on again gives one dodge, not ten.
    /// </summary>
    private void FixedUpdate() {
        if (player) {

            if (wasPlayerInviLastFrame && player.GetPlayerActor().GetHealth().IsHealthColliderEnabled()) {
                wasPlayerInviLastFrame = false;
            }

            if (!wasPlayerInviLastFrame && !player.GetPlayerActor().GetHealth().IsHealthColliderEnabled()) {
                wasPlayerInviLastFrame = true;
                dodgeCount++;
            }
        }
    }

    /// <summary>
    /// First stage. The arena gate stays locked until the player has picked up the weapon bag and
    /// equipped a full set. The gate is then unlocked, and the routine waits for the training-area
    /// trigger before starting BattleRoutine.
    /// </summary>
    private IEnumerator EquipItemRoutine() {
        enterBattleGate.ForceCloseAndLock();

        while (LevelManager.Instance.LevelIsFading) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(FADE_LEVEL_TIME);
        // Gate-anchored boxes get GATE_DIALOGUE_OFFSET; each box is kept on screen until the
        // awaited player action happens.
        WorldTextBox textBox = CreateTextbox(helloDialogue, enterBattleGate.gameObject, false);
        textBox.SetOffset(GATE_DIALOGUE_OFFSET);
        while (!textBox.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        while (!pickedUpWeapons) {
            yield return new WaitForEndOfFrame();
        }
        // Short pauses separate hiding one box from creating the next.
        yield return new WaitForSeconds(0.5f);
        textBox.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.1f);

        textBox = CreateTextbox(equipDialogue, enterBattleGate.gameObject, false);
        textBox.SetOffset(GATE_DIALOGUE_OFFSET);
        while (!textBox.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        // Checks every equip set each frame; any set holding both a magic item and a weapon item
        // ends the wait.
        PlayerActor.ItemSet[] playerSets = player.GetEquipSets();
        bool hasEquipped = false;
        while (!hasEquipped) {
            for (int i = 0; i < playerSets.Length; i++) {
                if (playerSets[i].magicItem != null && playerSets[i].weaponItem != null) {
                    hasEquipped = true;
                }
            }
            yield return new WaitForEndOfFrame();
        }
        textBox.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        enterBattleGate.Unlock();

        textBox = CreateTextbox(enterArenaDialogue, enterBattleGate.gameObject, false);
        textBox.SetOffset(GATE_DIALOGUE_OFFSET);
        while (!textBox.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        while (!enteredTrainingArea) {
            yield return new WaitForEndOfFrame();
        }

        textBox.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        StartBattleRoutine();
    }

    private void StartBattleRoutine() {
        StartCoroutine(BattleRoutine());
    }

    /// <summary>
    /// Training stage. Locks both arena gates and then requires melee hits, spell hits and fully
    /// charged hits on the dummy in turn. It then unlocks the exit and waits for the wizard-area
    /// trigger.
    /// </summary>
    private IEnumerator BattleRoutine() {
        enterBattleGate.ForceCloseAndLock();
        exitBattleGate.ForceCloseAndLock();

        yield return new WaitForSeconds(2);

        WorldTextBox currentText = CreateTextbox(arenaStartDialogue, dummyActor.GetDialogueRoot(), false);
        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }
        // meleeHitCounts is not reset, so melee hits on the dummy since Start already count here.
        while (meleeHitCounts < NUM_NEEDED_MELEE_HITS) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        currentText = CreateTextbox(arenaDialogue2, dummyActor.GetDialogueRoot(), false);
        // Only spell hits from this point count. fullyChargedAttacks is never reset, so charged
        // hits from the melee and spell steps already count toward the third step.
        spellHitCounts = 0;
        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }
        while (spellHitCounts < NUM_NEEDED_SPELL_HITS) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        currentText = CreateTextbox(arenaDialogue3, dummyActor.GetDialogueRoot(), false);
        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }
        while (fullyChargedAttacks < NUM_NEEDED_FULLY_CHARGED_HITS) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        currentText = CreateTextbox(arenaDialogue4, dummyActor.GetDialogueRoot(), false);
        // The exit opens while the last arena dialogue is still playing.
        exitBattleGate.Unlock();
        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        while (!enteredWizardArea) {
            yield return new WaitForEndOfFrame();
        }

        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        StartWizardRoutine();
    }

    private void StartWizardRoutine() {
        StartCoroutine(WizardRoutine());
    }

    /// <summary>
    /// Dodge stage. Locks the arena exit behind the player and the wizard gate ahead, and waits for
    /// NUM_NEEDED_DODGES dodges. It then opens the way to the first checkpoint and shows that
    /// checkpoint's dialogue.
    /// </summary>
    private IEnumerator WizardRoutine() {
        bool endLoop = true;
        exitBattleGate.ForceCloseAndLock();
        exitWizardGate.ForceCloseAndLock();

        yield return new WaitForSeconds(2);

        // FixedUpdate counts dodges from the start of the level, so resetting here discards dodges
        // made in earlier stages.
        dodgeCount = 0;
        WorldTextBox currentText = CreateTextbox(dodge10TimesDialogue, wizardDummy.GetDialogueRoot(), false);
        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        while (dodgeCount < NUM_NEEDED_DODGES) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        dodgeCount = 0;
        currentText = CreateTextbox(leaveWizardAreaDialogue, wizardDummy.GetDialogueRoot(), false);
        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        // The wizard gate unlocks only after the leave dialogue finishes; the box stays shown
        // until the checkpoint-area trigger fires.
        exitWizardGate.Unlock();

        while (!enteredCheckpointArea) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);


        yield return new WaitForSeconds(0.1f);
        // The first checkpoint is made non-activatable while its gate locks and its dialogue box
        // is created, then made activatable again.
        firstCheckpoint.SetActivatable(false);
        exitCheckpontGate.ForceCloseAndLock();
        currentText = CreateTextbox(enteredCheckpointAreaDialogue, firstCheckpoint.gameObject, false);
        currentText.SetOffset(CHECKPOINT_DIALOGUE_OFFSET);
        firstCheckpoint.SetActivatable(true);

        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }
        while (endLoop) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);


    }

    private void StartCheckpointRoutine() {
        StartCoroutine(CheckpointRoutine());
    }

    /// <summary>
    /// Entry for checkpoint 0. Picks the retry dialogue if the player has died to the fireballs
    /// before, and opens the checkpoint gate once the dialogue ends. Both dummies shoot only
    /// between the fireball-area trigger and the lane-exit trigger.
    /// </summary>
    private IEnumerator CheckpointRoutine() {
        exitWizardGate.ForceCloseAndLock();
        exitCheckpontGate.ForceCloseAndLock();
        firstCheckpoint.SetActivatable(false);


        yield return new WaitForSeconds(FADE_LEVEL_TIME);


        WorldTextBox currentText = null;
        // Nothing in this class clears the flag, so once set it selects the retry dialogue on
        // every later load of checkpoint 0.
        if (SaveGameManager.Instance.HasFlag(diedAtFireballsString)) {
            currentText = CreateTextbox(fireballDodgeDialogueSecond, firstCheckpoint.gameObject, false);
        } else {
            currentText = CreateTextbox(afterCheckpointDialogue, firstCheckpoint.gameObject, false);
        }
        currentText.SetOffset(CHECKPOINT_DIALOGUE_OFFSET);

        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        // ForceUnlockAndOpen is used here instead of Unlock, so the gate both unlocks and opens.
        exitCheckpontGate.ForceUnlockAndOpen();
        while (!enteredFireballArea) {
            yield return new WaitForEndOfFrame();
        }

        currentText.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        fireballDummy0.SetShootFireballs(true);
        fireballDummy1.SetShootFireballs(true);

        bool stayBool = true;

        while (!getPassedTheFireballs) {
            yield return new WaitForEndOfFrame();
        }

        fireballDummy0.SetShootFireballs(false);
        fireballDummy1.SetShootFireballs(false);
        // The closing dialogue is anchored on the second checkpoint and stays shown.
        currentText = CreateTextbox(afterFireballDialogue, secondCheckpoint.gameObject, false);
        currentText.SetOffset(CHECKPOINT_DIALOGUE_OFFSET);

        while (stayBool) {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

    }

    /// <summary>
    /// Entry for checkpoint 1 while the boss is alive. Shows the retry or intro dialogue at
    /// secondCheckpointDialoguePoint and opens the lane gate after it. The gate relocks once the
    /// player enters the skeleton area, and the routine then hands over to SkeletonKilledRoutine.
    /// </summary>
    private IEnumerator SkeletonRoutine() {
        exitCheckpontGate.ForceCloseAndLock();
        exiteFireballLaneGate.ForceCloseAndLock();

        yield return new WaitForSeconds(FADE_LEVEL_TIME);

        WorldTextBox currentText = null;
        if (SaveGameManager.Instance.HasFlag(killedBySkeletonString)) {
            currentText = CreateTextbox(skeletonFailedDialogue, secondCheckpointDialoguePoint.gameObject, false);
        } else {
            currentText = CreateTextbox(beforeSkeletonsDialogue, secondCheckpointDialoguePoint.gameObject, false);
        }

        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        exiteFireballLaneGate.ForceUnlockAndOpen();

        while (!enteredSkeletonArea) {
            yield return new WaitForEndOfFrame();
        }

        // The lane gate closes behind the player as soon as the skeleton-area trigger fires.
        exiteFireballLaneGate.ForceCloseAndLock();
        currentText.gameObject.SetActive(false);
        StartSkeletonKilledRoutine();

    }

    private void StartSkeletonKilledRoutine() {
        StartCoroutine(SkeletonKilledRoutine());
    }

    /// <summary>
    /// Waits for the boss kill and then 5 s more before showing the victory dialogue. That box
    /// stays until the save reports no unspent attribute points, and then the item-and-teleport
    /// dialogue replaces it.
    /// </summary>
    public IEnumerator SkeletonKilledRoutine() {
        while (!killedAllSkeletons) {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(5.0f);

        WorldTextBox currentText = CreateTextbox(skeletonKilledDialogue, enteredSkeletonAreaEvent.gameObject, false);

        currentText.SetOffset(EVENT_ZONE_DIALOGUE_OFFSET);

        while (!currentText.HasFinished()) {
            yield return new WaitForEndOfFrame();
        }

        // The save is read each frame; with zero unspent points this wait ends at once.
        while (SaveGameManager.Instance.GetCurrentLoadedSaveGame().playerUnspendAtrributePoints > 0) {
            yield return new WaitForEndOfFrame();
        }
        currentText.gameObject.SetActive(false);


        bool stay = true;
        currentText = CreateTextbox(assignItemAndTeleportDialogue, enteredSkeletonAreaEvent.gameObject, false);
        currentText.SetOffset(EVENT_ZONE_DIALOGUE_OFFSET);

        while (stay) {
            yield return new WaitForEndOfFrame();
        }


    }
}
