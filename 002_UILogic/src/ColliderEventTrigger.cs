/*
 * Forwards a self-player collider entry as event 1, but skips it while in a team train without
 * being the leader.
 */
using UnityEngine;

public class ColliderEventTrigger : TSMTrigger
{
	public void OnTriggerEnter(Collider other)
	{
		OnEvent(other.gameObject);
	}

	public new void OnEvent(GameObject obj)
	{
		if (obj != null && obj.tag == "TR_SELFPLAYER")
		{
			if (Singleton<TeamMemberSys>.Inst.isBeTrain && !Singleton<TeamMemberSys>.Inst.isLeader)
			{
				return;
			}
			OnEvent(obj, 1);
		}
	}
}
