/*
 * Bool predicate on a trigger object and a context; the ref array lets the callee replace the
 * caller's array.
 */
using UnityEngine;

public delegate bool EventConditionDelegate(GameObject TriggerObj, EventContext contex, ref int[] ValueAy);
