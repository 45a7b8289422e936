/*
 * Awake publishes this menu as Instance without a duplicate check, and Start wires the two
 * buttons. New game swaps the main panel for character creation, and ApplyBack swaps them back.
 * Continue takes the last entry of the manager's list, where saves go as they are created or
 * written, and does nothing when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene: New game opens character creation, Continue loads the newest save.
/// </summary>
public class UIMainMenu : MonoBehaviour
{
    public static UIMainMenu Instance { get; private set; }

    [SerializeField] private TooltipWindow tooltipWindow;
    [SerializeField] private GameObject mainPanel;
    [SerializeField] private GameObject characterCreation;
    [SerializeField] private Button newGameButton;
    [SerializeField] private Button continueButton;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        newGameButton.onClick.AddListener(OnNewGame);
        continueButton.onClick.AddListener(OnContinue);
    }

    public TooltipWindow GetTooltipWindow()
    {
        return tooltipWindow;
    }

    public void ApplyBack()
    {
        characterCreation.SetActive(false);
        mainPanel.SetActive(true);
    }

    private void OnNewGame()
    {
        mainPanel.SetActive(false);
        characterCreation.SetActive(true);
    }

    private void OnContinue()
    {
        List<SaveGame> saves = SaveGameManager.Instance.GetSaveGames();
        if (saves.Count > 0)
        {
            SaveGameManager.Instance.SetSlotAndScene(saves[saves.Count - 1]);
        }
    }
}
