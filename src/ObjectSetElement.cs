/*
 * Data for one placed object: its set, id, lock flag and alternatives.
 */
using UnityEngine;

public class ObjectSetElement : MonoBehaviour
{
    /// <summary>
    /// Each direction is one bit, so Up|Left is 5.
    /// </summary>
    [System.Flags]
    public enum TileNeighbour {
        None = 0,
        Up = 1,
        UpLeft = 2, 
        Left = 4,
        Leftdown = 8,
        Down = 16,
        DownRight = 32,
        Right = 64,
        RightUp = 128,
    }

    public ObjectSetInfo tileset;
    public Vector2i objectId;

    public bool locked;
    public ObjectSetElement[] alternatives;
}
