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
    /// Moves the window to pos, kept inside the screen by StayInsideBounds.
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
        // The pivot is the upper-left corner, so the window hangs right of and below pos.
        Vector2 size = myRectTransform.sizeDelta;
        myRectTransform.position = new Vector3(Mathf.Clamp(pos.x, 0, Screen.width - size.x), Mathf.Clamp(pos.y, size.y, Screen.height), pos.z);
    }

    public void SetParentRect(RectTransform rectTransform) {
    }
}
