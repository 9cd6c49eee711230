using UnityEngine;

/// <summary>
/// An effect's resource: the prefab EffectSys instantiates for it.
/// </summary>
[System.Serializable]
public class EffectSlot : ScriptableObject
{
    public GameObject effect;
}
