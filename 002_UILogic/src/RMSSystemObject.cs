/*
 * Mutable holder for an untyped result, letting a coroutine hand a value back through a shared
 * reference.
 */
using UnityEngine;

public class RMSSystemObject 
{
	public object data { get; set; }
}
