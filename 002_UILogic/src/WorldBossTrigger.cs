/*
 * Sends the world-boss battle request for this trigger's index when given the self player's
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldBossTrigger : TSMTrigger
{
	public new void OnEvent(GameObject player)
	{
		if (player == MonoSingleton<PlayerManager>.Inst.Self.gameObject)
		{
			MonoSingleton<BattleSys>.Inst.SendWorldBossBattle(index);
		}
	}
}
