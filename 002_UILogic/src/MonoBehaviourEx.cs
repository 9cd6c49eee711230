using UnityEngine;

/// <summary>
/// Base of the game's own components.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
}
