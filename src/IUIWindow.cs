/*
 * Contract for UI windows that report visibility and can be shown, hidden or toggled.
 */
using UnityEngine;

public interface IUIWindow
{
    bool IsVisible();

    void Show();
    void Hide();
    void Toggle();
}
