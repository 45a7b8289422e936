/*
 * An editor-created asset holding dialogue lines; GetLines returns the serialized array itself,
 * not a copy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Dialogue", menuName = "Custom/Dialogue", order = 1)]
public class Dialogue : ScriptableObject
{
    [TextArea] [SerializeField] private string[] lines;

    public string[] GetLines()
    {
        return lines;
    }
}
