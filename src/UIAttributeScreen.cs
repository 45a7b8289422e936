/*
 * Init copies the save's attributes and unspent points into this screen's fields. The four buttons
 * each raise one copied attribute by one while points remain, and Refresh redraws every text after
 * each change. Neither the save nor the player changes until ApplyChanges writes the attributes
 * and points back and hands the player a copy of its own.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spends a save's attribute points on a working copy; ApplyChanges writes it back.
/// </summary>
public class UIAttributeScreen : MonoBehaviour
{
    [SerializeField] private Text nameText;
    [SerializeField] private Text pointsText;
    [SerializeField] private Text powerText;
    [SerializeField] private Text swiftnessText;
    [SerializeField] private Text resistanceText;
    [SerializeField] private Text willpowerText;
    [SerializeField] private Button powerButton;
    [SerializeField] private Button swiftnessButton;
    [SerializeField] private Button resistanceButton;
    [SerializeField] private Button willpowerButton;
    [SerializeField] private Button applyButton;

    private SaveGame save;
    private PlayerActor player;
    /// <summary>
    /// A default copy exists so the button handlers have an object to edit even before Init
    /// replaces it.
    /// </summary>
    private ActorAttributes attributes = new ActorAttributes();
    private int points;

    private void Awake()
    {
        // Each handler takes the field by ref only when clicked, so it edits whichever copy Init
        // set last.
        powerButton.onClick.AddListener(() => Spend(ref attributes.power));
        swiftnessButton.onClick.AddListener(() => Spend(ref attributes.swiftness));
        resistanceButton.onClick.AddListener(() => Spend(ref attributes.resistance));
        willpowerButton.onClick.AddListener(() => Spend(ref attributes.willpower));
        // The apply button may be left unset; then nothing on this screen calls ApplyChanges.
        if (applyButton)
        {
            applyButton.onClick.AddListener(ApplyChanges);
        }
    }

    /// <summary>
    /// Needs no Awake or Start first; player may be null (character creation).
    /// </summary>
    public void Init(SaveGame save, PlayerActor player)
    {
        this.save = save;
        this.player = player;
        // The save's attributes are copied so that spending points here cannot alter the save
        // before ApplyChanges.
        attributes = new ActorAttributes(save.GetPlayerAttributes());
        points = save.playerUnspendAtrributePoints;
        nameText.text = save.characterName;
        Refresh();
    }

    public void SetName(string characterName)
    {
        nameText.text = characterName;
    }

    public bool HasPointsLeft()
    {
        return points > 0;
    }

    public SaveGame GetSaveGame()
    {
        return save;
    }

    public void ApplyChanges()
    {
        save.SetPlayerAttributes(attributes);
        save.playerUnspendAtrributePoints = points;
        if (player)
        {
            // The player gets a separate copy, so later spending on this screen does not reach the
            // player until the next apply.
            player.SetAttributes(new ActorAttributes(attributes));
        }
    }

    private void Spend(ref int value)
    {
        if (points > 0)
        {
            // With 2 points and power 5, two clicks on power give power 7 and 0 points; a third
            // click does nothing.
            value++;
            points--;
            Refresh();
        }
    }

    private void Refresh()
    {
        pointsText.text = points.ToString();
        powerText.text = attributes.power.ToString();
        swiftnessText.text = attributes.swiftness.ToString();
        resistanceText.text = attributes.resistance.ToString();
        willpowerText.text = attributes.willpower.ToString();
    }
}
