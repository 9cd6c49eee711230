/*
 * Action on an event context; the ref array lets the callee replace the caller's int array.
 */
using UnityEngine;

public delegate void EventEffectDelegate(EventContext context, ref int[] ValueAy);
