/*
 * Lists progression flags; Count sits last, so its value equals the number of entries before it.
 */
using UnityEngine;
using UnityEngine.UI;

public enum EProgressionFlags
{
    None,

    Count
}
