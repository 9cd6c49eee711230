using UnityEngine;

/// <summary>
/// A switch device object of the scene with its scene record (index, state and position).
/// </summary>
public class DeviceData : MonoBehaviour
{
    public sSceneDevice SceneData;
}
