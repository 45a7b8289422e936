using UnityEngine;

public class BloodSplatter : MonoBehaviour
{
}
