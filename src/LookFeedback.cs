/*
 * Shows or hides an object by toggling each SpriteRenderer found on it and its descendants when
 * Start ran. Renderers added after Start are not affected.
 */
using System.Collections.Generic;
using UnityEngine;

public class LookFeedback : MonoBehaviour
{
    private bool isVisible = true;
    List<SpriteRenderer> spriteRenderer = new List<SpriteRenderer>();

    private void Start()
    {
        GetComponentRecursive(gameObject, spriteRenderer);
    }

    public void Hide()
    {
        // Acts only when the state changes, so repeated Hide calls skip the loop.
        if (IsVivible())
        {
            isVisible = false;
            for (int i = 0; i < spriteRenderer.Count; i++)
            {
                spriteRenderer[i].enabled = false;
            }
        }
    }

    public void Show()
    {
        if (!IsVivible())
        {
            isVisible = true;
            for (int i = 0; i < spriteRenderer.Count; i++)
            {
                spriteRenderer[i].enabled = true;
            }
        }
    }

    public bool IsVivible()
    {
        return isVisible;
    }

    /// <summary>
    /// Depth-first walk that adds at most one T per object, because GetComponent returns only the
    /// first match.
    /// </summary>
    private void GetComponentRecursive<T>(GameObject gameObject, List<T> list) where T : Component
    {
        var component = gameObject.GetComponent<T>();

        if (component)
        {
            list.Add(component);
        }

        for (int i = 0; i < gameObject.transform.childCount; ++i)
        {
            GetComponentRecursive(gameObject.transform.GetChild(i).gameObject, list);
        }
    }
}
