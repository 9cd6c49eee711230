/*
 * Click callback carrying the GameObject, a ushort value and a bool.
 */
using UnityEngine;

public delegate void TitleClick(GameObject go, ushort value1, bool value2);
