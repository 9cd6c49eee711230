/*
 * Four click callback shapes: a Button, or a GameObject plus an optional tag index and an optional
 * edit text.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void OnClickEvent(UnityEngine.UI.Button aBtn);
public delegate void OnClickEvent2(GameObject Obj);
public delegate void OnClickEvent3(GameObject Obj, int tagIndex);
public delegate void OnClickEvent4(GameObject Obj, int tagIndex, string EditCharacter);
