/*
 * An asset made from the Custom menu that only hands out the scene name typed into its inspector
 * field.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SceneReference", menuName = "Custom/SceneReference", order = 1)]
public class SceneReference : ScriptableObject
{
    [SerializeField] private string sceneName;

    public string GetSceneName()
    {
        return sceneName;
    }
}
