using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The terrain of an outskirt scene, built block by block: the block the player stands on and the
/// eight around it are loaded (S{terrain}_{block}_slot), blocks further away are dropped, and the
/// battle scene borrows copies of the blocks around the player.
/// </summary>
public class MergeTerrainSys : Singleton<MergeTerrainSys>
{
    private Dictionary<ushort, GameObject> mBlockAy = new Dictionary<ushort, GameObject>();
    private GameObject mRoot;
    private byte mTerrainNo;

    public ushort CurrentBlockNo;
    public ushort LastBlockNo;

    private GameObject Root
    {
        get
        {
            if (mRoot == null)
            {
                mRoot = new GameObject("Terrain");
            }
            return mRoot;
        }
    }

    /// <summary>
    /// The block numbers of a block and its eight neighbours.
    /// </summary>
    private static List<ushort> GetAround(ushort blockNo)
    {
        List<ushort> list = new List<ushort>();
        byte x, y;
        GFunction.GetBlockXY(blockNo, out x, out y);
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                int bx = x + dx;
                int by = y + dy;
                if (bx >= 1 && by >= 1 && bx <= byte.MaxValue && by <= byte.MaxValue)
                {
                    list.Add(GFunction.GetBlockNo((byte)bx, (byte)by));
                }
            }
        }
        return list;
    }

    public void BuildAroundMapBlock(sSceneType scene, ushort blockNo)
    {
        if (mTerrainNo != scene.TerrainNo)
        {
            DeleteAll();
            mTerrainNo = scene.TerrainNo;
        }
        List<ushort> around = GetAround(blockNo);
        for (int i = 0; i < around.Count; i++)
        {
            if (!mBlockAy.ContainsKey(around[i]))
            {
                LoadBlock(around[i]);
            }
        }
    }

    private void LoadBlock(ushort blockNo)
    {
        mBlockAy[blockNo] = null;
        byte x, y;
        GFunction.GetBlockXY(blockNo, out x, out y);
        string name = GFunction.GetBlockSlotName(mTerrainNo, (byte)(blockNo % 100));
        RMS.LoadEx<GameObject>(name, (obj) =>
        {
            if (obj == null || !mBlockAy.ContainsKey(blockNo) || mBlockAy[blockNo] != null)
            {
                return;
            }
            GameObject block = Object.Instantiate(obj, Root.transform, false) as GameObject;
            block.name = blockNo.ToString();
            block.transform.position = new Vector3((x - 1) * GConst.TERRAIN_BLOCK_SIZE + GConst.TERRAIN_BLOCK_OFFSET_SIZE, 0f,
                (y - 1) * GConst.TERRAIN_BLOCK_SIZE + GConst.TERRAIN_BLOCK_OFFSET_SIZE);
            block.AddComponent<MapBlock>().MapBlockNo = blockNo;
            mBlockAy[blockNo] = block;
        });
    }

    /// <summary>
    /// Drops the blocks that are not around the block the player now stands on.
    /// </summary>
    public void DeleteNoNeedBlockAy(ushort blockNo)
    {
        List<ushort> around = GetAround(blockNo);
        List<ushort> remove = new List<ushort>();
        foreach (ushort key in mBlockAy.Keys)
        {
            if (!around.Contains(key))
            {
                remove.Add(key);
            }
        }
        for (int i = 0; i < remove.Count; i++)
        {
            if (mBlockAy[remove[i]] != null)
            {
                Object.Destroy(mBlockAy[remove[i]]);
            }
            mBlockAy.Remove(remove[i]);
        }
    }

    private void DeleteAll()
    {
        foreach (GameObject block in mBlockAy.Values)
        {
            if (block != null)
            {
                Object.Destroy(block);
            }
        }
        mBlockAy.Clear();
    }

    /// <summary>
    /// Copies of the player's block and the ones ahead of it (GConst.TERRAIN_BATTLE_BLOCK_NUM),
    /// hidden, for the battle stage.
    /// </summary>
    public GameObject[] GetBattleBlock()
    {
        List<GameObject> list = new List<GameObject>();
        byte x, y;
        GFunction.GetBlockXY(CurrentBlockNo, out x, out y);
        for (int i = 0; i < GConst.TERRAIN_BATTLE_BLOCK_NUM; i++)
        {
            GameObject block;
            ushort no = GFunction.GetBlockNo(x, (byte)(y + i));
            if (!mBlockAy.TryGetValue(no, out block) || block == null)
            {
                continue;
            }
            GameObject copy = Object.Instantiate(block) as GameObject;
            MapBlock mapBlock = copy.GetComponent<MapBlock>();
            if (mapBlock != null)
            {
                Object.Destroy(mapBlock);
            }
            copy.SetActive(false);
            list.Add(copy);
        }
        return list.ToArray();
    }
}
