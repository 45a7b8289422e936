using UnityEngine;

/// <summary>
/// Sorts its sprite by the pivot's height: lower is in front.
/// </summary>
public class ZOrderDynamic : MonoBehaviour
{
    [SerializeField] private Transform pivot;

    public void SetPivot(Transform pivot)
    {
        this.pivot = pivot;
    }

    private void LateUpdate()
    {
        if (pivot)
        {
            GetComponent<SpriteRenderer>().sortingOrder = -(int)(pivot.position.y * 100);
        }
    }
}
