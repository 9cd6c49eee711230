/*
 * Callback type with no parameters and no return value.
 */
using UnityEngine;

public delegate void OnVoidDelegate();
