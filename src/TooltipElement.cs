/*
 * Shows one shared tooltip window while the pointer is over this UI element. Pointer enter fills
 * the window with the TooltipText asset's formatted text, or with the plain string if no asset is
 * set, and shows it. Update then moves the window each frame while the pointer stays inside, and
 * pointer exit or disabling the element hides it. The window is looked up on every use from the
 * in-game UIManager, falling back to UIMainMenu, and each step does nothing if neither exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TooltipElement : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    [SerializeField] private TooltipText tooltipText;
    [SerializeField] private string text;

    /// <summary>
    /// True makes Update place the window at the mouse position; false places it at this object's
    /// transform position.
    /// </summary>
    private bool useMousePos;
    private bool pointerInside;

    public void SetText(string text) {
        this.text = text;
    }

    /// <summary>
    /// The window is hidden only if this element showed it, so disabling an element the pointer is
    /// not over leaves a tooltip shown by another element alone.
    /// </summary>
    private void OnDisable() {
        if(pointerInside) {
            pointerInside = false;
            TooltipWindow window = GetTooltipWindow();
            if (window) {
                window.Hide();
            }
        }
    }

    void Start() {
    }

    private void OnMouseEnter(BaseEventData data) {
        useMousePos = true;
        OnEnter(data);

    }

    private void OnButtonEnter(BaseEventData data) {
        useMousePos = false;
        OnEnter(data);
    }

    private void OnEnter(BaseEventData data) {
        pointerInside = true;

        TooltipWindow window = GetTooltipWindow();
        if (window) {

            // The asset takes precedence over the string given by SetText or the inspector.
            if(tooltipText != null) {
                window.SetToolTip(tooltipText.GetText());
            } else {
                window.SetToolTip(text);
            }
            

            window.Show();
        }
    }

    void Update() {
        if (pointerInside) {
            TooltipWindow window = GetTooltipWindow();
            if (window) {
                if (useMousePos) {
                    window.SetPosition(Input.mousePosition);
                } else {
                    window.SetPosition(gameObject.transform.position);
                }
            }
        }
    }

    private void OnExit(BaseEventData data) {
        pointerInside = false;

        TooltipWindow window = GetTooltipWindow();
        if (window) {
            window.Hide();
        }
    }

    /// <summary>
    /// The in-game UIManager is checked first, so if both singletons exist, its window is the one
    /// used.
    /// </summary>
    private TooltipWindow GetTooltipWindow() {

        TooltipWindow window = null;

        if (UIManager.Instance) {
            window = UIManager.Instance.GetTooltipWindow();
        } else if (UIMainMenu.Instance) {
            window = UIMainMenu.Instance.GetTooltipWindow();
        } 

        return window;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        OnMouseEnter(eventData);
    }

    public void OnPointerExit(PointerEventData eventData) {
        OnExit(eventData);
    }
}
