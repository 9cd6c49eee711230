using UnityEngine;

/// <summary>
/// A floor trigger object of the scene; FloorManager finds it by scene index.
/// </summary>
public class FloorData : MonoBehaviour
{
}
