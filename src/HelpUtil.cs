using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class HelpUtil
{
    public static void DrawScreenFilledQuad(Material material)
    {
        Graphics.Blit(null, material);
    }

    /// <summary>
    /// Fades the graphic's alpha from one value to another over time.
    /// </summary>
    public static IEnumerator FadeAlphaIn(Graphic graphic, float from, float to, float time)
    {
        Color color = graphic.color;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            color.a = Mathf.Lerp(from, to, t / time);
            graphic.color = color;
            yield return null;
        }
        color.a = to;
        graphic.color = color;
    }

    /// <summary>
    /// The object's own component, else the first found in its children, depth first.
    /// </summary>
    public static T GetComponentRecursive<T>(GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        for (int i = 0; !component && i < gameObject.transform.childCount; ++i)
        {
            component = GetComponentRecursive<T>(gameObject.transform.GetChild(i).gameObject);
        }
        return component;
    }
}
