/*
 * Exposes a UI button's two corner labels and its icon image as properties that read and write the
 * underlying Text and Image components. On Start, if both a tooltip asset and the upper-left label
 * are assigned, the label is filled with the asset's formatted text.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconButton : MonoBehaviour {

    [SerializeField] private TooltipText upperLeftCornerTooltipText;
    [SerializeField] private Text upperLeftCornerText;
    [SerializeField] private Text lowerRightCornerText;
    [SerializeField] private Image icon;

    public string UpperLeftText {
        get { return upperLeftCornerText.text; }
        set { upperLeftCornerText.text = value; }
    }
    public string LowerRightText {
        get { return lowerRightCornerText.text; }
        set { lowerRightCornerText.text = value; }
    }

    public Sprite Icon {
        get { return icon.sprite; }
        set { icon.sprite = value; }
    }

    public Color IconColor {
        get { return icon.color; }
        set { icon.color = value; }
    }

    /// <summary>
    /// Start runs after Awake, so any value written to UpperLeftText before then is overwritten
    /// whenever a tooltip asset is assigned.
    /// </summary>
    void Start() {
        if (upperLeftCornerTooltipText && upperLeftCornerText) {
            upperLeftCornerText.text = upperLeftCornerTooltipText.GetText();
        }
    }
}
