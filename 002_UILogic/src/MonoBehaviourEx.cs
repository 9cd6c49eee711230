using UnityEngine;

/// <summary>
/// Base of the game's own components.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
    /// <summary>
    /// The object's position in its parent (UI094_Bingo moves its reel icons by it).
    /// </summary>
    public Vector3 localPosition
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }
}
