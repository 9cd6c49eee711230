using UnityEngine;

/// <summary>
/// Set on an effect prefab: how long a one-shot effect lasts, in seconds of content time.
/// </summary>
public class EffectLifeTime : MonoBehaviour
{
    public float LifeTime;
}
