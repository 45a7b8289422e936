/*
 * Each call cancels any fade still running on this object, then lerps from the camera's present
 * colour to the target over the given seconds and ends exactly on it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the camera's object and fades its background colour.
/// </summary>
public class ScreenLighting : MonoBehaviour
{
    public void SetBackgroundColor(Color color, float time)
    {
        StopAllCoroutines();
        StartCoroutine(FadeBackground(color, time));
    }

    private IEnumerator FadeBackground(Color color, float time)
    {
        Camera cam = GetComponent<Camera>();
        Color startColor = cam.backgroundColor;
        // With a time of zero or less the loop never runs and the colour is set at once.
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            cam.backgroundColor = Color.Lerp(startColor, color, t / time);
            yield return null;
        }
        cam.backgroundColor = color;
    }
}
