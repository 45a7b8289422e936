/*
 * Camera control that registers itself with LevelManager at start. Each LateUpdate it snaps to the
 * target's position, keeping its own z, then adds random jitter while the shake timer runs.
 * DeathZoom runs a coroutine that shrinks the orthographic size.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Follows its target directly, with a short shake on hits and a zoom on the player's death.
/// </summary>
[RequireComponent(typeof(Camera))]
public class GameCamera : MonoBehaviour
{
    [SerializeField] private float shakeTime = 0.2f;
    [SerializeField] private float shakeStrength = 0.2f;
    [SerializeField] private float deathZoomTime = 2.0f;
    [SerializeField] private float deathZoomFactor = 0.5f;

    private GameObject target;
    private float shakeTimeLeft;

    private void Start()
    {
        LevelManager.Instance.SetGameCamera(this);
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }

    /// <summary>
    /// Keeping z keeps the camera's distance from the 2D scene; with no target the camera stays
    /// where it is.
    /// </summary>
    public void SetDirectlyToTarget()
    {
        if (target)
        {
            Vector3 pos = target.transform.position;
            pos.z = transform.position.z;
            transform.position = pos;
        }
    }

    public ScreenLighting GetScreenLighting()
    {
        return GetComponent<ScreenLighting>();
    }

    public void DefaultShake()
    {
        shakeTimeLeft = shakeTime;
    }

    public void DeathZoom()
    {
        StartCoroutine(Zoom());
    }

    private void LateUpdate()
    {
        // Snapping first means the shake offset is applied fresh each frame instead of adding up
        // over frames.
        SetDirectlyToTarget();
        if (shakeTimeLeft > 0)
        {
            shakeTimeLeft -= Time.deltaTime;
            // Each axis offset lies between -0.5 and 0.5 times shakeStrength, so within ±0.1 at
            // the default 0.2.
            transform.position += new Vector3(Random.value - 0.5f, Random.value - 0.5f, 0) * shakeStrength;
        }
    }

    private IEnumerator Zoom()
    {
        Camera cam = GetComponent<Camera>();
        float startSize = cam.orthographicSize;
        for (float t = 0; t < deathZoomTime; t += Time.deltaTime)
        {
            cam.orthographicSize = Mathf.Lerp(startSize, startSize * deathZoomFactor, t / deathZoomTime);
            yield return null;
        }
        // Sets the exact end size, because the loop stops before t reaches deathZoomTime. With the
        // defaults, a size of 5 ends at 2.5 after 2 seconds.
        cam.orthographicSize = startSize * deathZoomFactor;
    }
}
