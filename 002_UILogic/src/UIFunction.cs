using UnityEngine;

/// <summary>
/// A UI callback with no arguments.
/// </summary>
public delegate void UIFunction();
