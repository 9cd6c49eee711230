/*
 * Callback type that receives a name string and a Unity object, returning nothing.
 */
using System;
using UnityEngine;

public delegate void EndAsyncEvent(string name, UnityEngine.Object obj);
