/*
 * Forwards any object, unfiltered, to the base trigger as event 2.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputEventTrigger : TSMTrigger
{
	public new void OnEvent(GameObject obj)
	{
		OnEvent(obj, 2);
	}
}
