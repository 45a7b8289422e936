/*
 * Turns the character-creation form into a new save: a name field, a difficulty cycled by a
 * button, a tutorial toggle, and an attribute screen started from a fresh SaveGame. Each time the
 * object is enabled the form resets, and Update copies the typed name into the attribute screen
 * every frame. The finish button writes a save only when a name is typed, no attribute points
 * remain and the difficulty button was pressed at least once. It then creates a new slot and calls
 * the main menu's ApplyBack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UICharacterCreation : MonoBehaviour
{
	private void Start()
	{
		finishButton.onClick.AddListener(OnFinishButton);
		difficultyButton.onClick.AddListener(OnDifficultyButton);
		toggleTutorialButton.onClick.AddListener(OnToggleTutorial);
	}
	

	private void OnToggleTutorial()
	{
		isTutorialSet = !isTutorialSet;
		
		toggleTutorialText.color = isTutorialSet ? Color.white : Color.gray;

		EventSystem.current.SetSelectedGameObject(null);
	}

	private void OnDifficultyButton()
	{
		// Steps through the first three enum values by their integer: from the value cast from 2,
		// (2 + 1) % 3 = 0 wraps back to the value cast from 0.
		diffculty = (SaveGame.Difficulty)(((int)diffculty + 1) % 3);
		ApplyDifficultyText();

		difficultyButtonClicked = true;
	}

	private void ApplyDifficultyText()
	{
		difficultyText.text = diffculty.ToString();
	}

	private void OnEnable()
	{
		Reset();
	}

	private void Reset()
	{
		// Forces the tutorial on: the toggle is called only when it is off, so it flips to on and
		// also sets the text colour to white.
		if (!isTutorialSet)
			OnToggleTutorial();

		// The field diffculty is not reset here, so the next press advances from the last value
		// chosen.
		difficultyText.text = "Difficulty";
		nameField.text = string.Empty;
		difficultyButtonClicked = false;
		attributeScreen.Init(new SaveGame(), null);
	}

	private void Update()
	{
		attributeScreen.SetName(nameField.text);
	}

	private bool CheckValidity()
	{
		return nameField.text.Length > 0 && !attributeScreen.HasPointsLeft() && difficultyButtonClicked;
	}

	private void OnFinishButton()
	{
		if (CheckValidity())
		{
			SaveGame save = new SaveGame();
			save.characterName = nameField.text;

			// Runs before the attributes are read back from the attribute screen's save game on
			// the next line.
			attributeScreen.ApplyChanges();

			ActorAttributes att = new ActorAttributes(attributeScreen.GetSaveGame().GetPlayerAttributes());
			save.SetPlayerAttributes(att);

			// CheckValidity has already required that no points remain.
			save.playerUnspendAtrributePoints = 0;

			save.SetDifficulty(diffculty);

			if (isTutorialSet)
			{
				save.sceneName = tutorialScene.GetSceneName();
				save.checkpointId = -1;
			}
			else
			{
				save.sceneName = nonTutorialScene.GetSceneName();
				save.checkpointId = 0;
			}

			SaveGameManager.Instance.CreateNewSlot(save);

			uiMainMenu.ApplyBack();
		}
	}

	[SerializeField] private UIAttributeScreen attributeScreen;
	[SerializeField] private SceneReference tutorialScene;
	[SerializeField] private SceneReference nonTutorialScene;
	[SerializeField] private InputField nameField;
	[SerializeField] private Button difficultyButton;
	[SerializeField] private Text difficultyText;
	[SerializeField] private Button finishButton;
	[SerializeField] private UIMainMenu uiMainMenu;
	[SerializeField] private Button toggleTutorialButton;
	[SerializeField] private Text toggleTutorialText;

	private SaveGame.Difficulty diffculty = SaveGame.Difficulty.Normal;
	private bool isTutorialSet = true;
	private bool difficultyButtonClicked = false;
}
