/*
 * Stores tooltip text as a ScriptableObject asset and fills its placeholder with a fixed number
 * chosen by its Type when GetText is called.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TooltipText", menuName = "Custom/TooltipText", order = 1)]
public class TooltipText : ScriptableObject {

    [TextArea]
    [SerializeField] private string text;

    [SerializeField] private Type type;

    public enum Type {
        None,
        Power,
        Swiftness,
        Resistance,
        Willpower
 
    }

    /// <summary>
    /// Power, Resistance and Willpower replace each literal "{0}" with 5, 15 or 10. Swiftness uses
    /// string.Format with 2.5 for both {0} and {1}, so any other braces in that text throw. None
    /// returns the text unchanged.
    /// </summary>
    public string GetText() {
        string tempText = text;

        if (type == Type.Power) {
            tempText = tempText.Replace("{0}", 5f.ToString());
        } else if(type == Type.Resistance) {
            tempText = tempText.Replace("{0}", 15f.ToString());
        } else if(type == Type.Swiftness) {
            tempText = string.Format(tempText,
                2.5f.ToString(),
                2.5f.ToString());
        } else if(type == Type.Willpower) {
            tempText = tempText.Replace("{0}", 10f.ToString());
        }

        return tempText;
    }
}
