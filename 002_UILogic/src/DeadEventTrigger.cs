/*
 * Raises base event 3 for objects tagged as the self player or an NPC.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DeadEventTrigger : TSMTrigger
{
	public new void OnEvent(GameObject DeadMan)
	{
		if (DeadMan.tag == "TR_SELFPLAYER" || DeadMan.tag == "TR_NPC")
		{
			OnEvent(DeadMan.gameObject, 3);
		}
	}
}
