using UnityEngine;

/// <summary>
/// Marks a model animator of the role-creation scene; CreateSceneSys adds it to each one.
/// </summary>
public class AniControl : MonoBehaviour
{
}
