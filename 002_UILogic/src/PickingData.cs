using UnityEngine;

/// <summary>
/// A picking point of the scene with its scene record (index and position).
/// </summary>
public class PickingData : MonoBehaviour
{
    public sScenePicking SceneData;
}
