using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single shared tooltip panel; visibility is the GameObject's own active state.
/// </summary>
public class TooltipWindow : MonoBehaviour {

    [SerializeField] private Text text;
    [SerializeField] private RectTransform myRectTransform;

    public void SetToolTip(string text) {
        this.text.text = text;
    }

    /// <summary>
    /// Position is passed to StayInsideBounds, which has an empty body, so the window does not
    /// move.
    /// </summary>
    public void SetPosition(Vector3 pos) {
        StayInsideBounds(pos);
    }

    public void SetAlignment(TextAnchor anchor) {
        text.alignment = anchor;
    }

    /// <summary>
    /// Show and Hide are no-ops when the window is already in that state.
    /// </summary>
    public void Show() {
        if (!IsVisible()) {
            gameObject.SetActive(true);
        }
    }

    public void Hide() {
        if (IsVisible()) {
            gameObject.SetActive(false);
        }
    }

    public void Toggle() {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public bool IsVisible() {
        return gameObject.activeSelf;
    }

    private void StayInsideBounds(Vector3 pos) {
    }

    public void SetParentRect(RectTransform rectTransform) {
    }
}
