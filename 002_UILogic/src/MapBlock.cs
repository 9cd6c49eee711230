/*
 * Turns a terrain block into a cubic trigger 45 units on each side that reports the local player's
 * movement to MergeTerrainSys. Entering a new block shifts the current block number into the last
 * one and builds the blocks around it. Leaving the previous block drops blocks the current one no
 * longer needs, while leaving any other block makes the last block current again.
 */
using UnityEngine;

public class MapBlock : MonoBehaviourEx
{
    public ushort mMapBlockNo ;

    public ushort MapBlockNo
    {
        get { return mMapBlockNo; }
        set { mMapBlockNo = value; }
    }

	// Use this for initialization
	void Start () 
    {
        this.gameObject.tag = "Terrain";
        BoxCollider trigger_collider = gameObject.AddComponent<BoxCollider>();
        trigger_collider.center = Vector3.zero;
        trigger_collider.size = new Vector3(45f, 45f, 45f);
        trigger_collider.isTrigger = true;
    }

    void OnTriggerEnter(Collider MyPlayer)
    {
        if (MyPlayer.tag == "TR_SELFPLAYER")
        {
            D.log("OnTriggerEnter : " + mMapBlockNo);

            // Example: walking from block 5 into 6 sets last to 5 and current to 6, then builds
            // around 6.
            if (Singleton<MergeTerrainSys>.Inst.CurrentBlockNo != mMapBlockNo)
            {
                Singleton<MergeTerrainSys>.Inst.LastBlockNo = Singleton<MergeTerrainSys>.Inst.CurrentBlockNo;                                
                Singleton<MergeTerrainSys>.Inst.CurrentBlockNo = mMapBlockNo;                
                
                Singleton<MergeTerrainSys>.Inst.BuildAroundMapBlock(MonoSingleton<SceneSys>.Inst.SceneInfo, mMapBlockNo);
            }
        }
    }
    void OnTriggerExit(Collider MyPlayer)
    {
        if (MyPlayer.tag == "TR_SELFPLAYER")
        {
            D.log("OnTriggerExit : " + mMapBlockNo);

            // Leaving 5 afterwards matches last, so unneeded blocks around 6 are deleted; stepping
            // into 6 and back out of it instead makes 5 current again.
            if (Singleton<MergeTerrainSys>.Inst.LastBlockNo == mMapBlockNo)
            {
                Singleton<MergeTerrainSys>.Inst.DeleteNoNeedBlockAy(Singleton<MergeTerrainSys>.Inst.CurrentBlockNo);
            }
            else
            {
                Singleton<MergeTerrainSys>.Inst.CurrentBlockNo = Singleton<MergeTerrainSys>.Inst.LastBlockNo;
            }            
        }
    }	
}
