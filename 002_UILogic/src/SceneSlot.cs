using UnityEngine;

/// <summary>
/// A scene's resource, loaded by name through RMS.
/// </summary>
[System.Serializable]
public class SceneSlot : ScriptableObject
{
}
