/*
 * Stores a reference skeleton pose as a ScriptableObject and maps a live avatar's transforms onto
 * it. Init walks the avatar depth-first twice, once from its root into globalInfo and once from
 * the Bip001 child into boneInfo, recording each node's name and local position, rotation and
 * scale. It then packs both arrays into serializedChunk, the only field Unity persists here.
 * Readers rebuild the arrays from that chunk on first use through DeSerialize, and the
 * name-to-index maps are built lazily from them. GetBoneArray and GetGlobalArray return a live
 * avatar's transforms in stored order, reordering by name when the hierarchy order differs.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using ResourceManagement;

[Serializable]
public class  MainAvatar : ScriptableObject {

	/// <summary>
	/// Name of the direct child that roots the bone hierarchy stored in boneInfo.
	/// </summary>
	public const string RootBoneName = "Bip001";
	/// <summary>
	/// Name of the direct child whose space ComputeBindPose treats as the mesh space.
	/// </summary>
	public const string RenderBoneName = "Render";

	/// <summary>
	/// Lazy name-to-index map over boneInfo, built in GetBoneArrayIndex and not persisted.
	/// </summary>
	[NonSerialized]
	private Dictionary<string, int> _dict;
	[NonSerialized]
	private Dictionary<string, int> _gdict;
	/// <summary>
	/// Preorder list of the Bip001 subtree with Bip001 first; it is rebuilt from serializedChunk
	/// while null.
	/// </summary>
	[NonSerialized]
	public  SkeletonBone[] boneInfo;
	/// <summary>
	/// Same as boneInfo, but for the whole avatar hierarchy starting at its root.
	/// </summary>
	[NonSerialized]
	public  SkeletonBone[] globalInfo;
	/// <summary>
	/// Binary form of both arrays; Serialize documents the layout.
	/// </summary>
	public byte[] serializedChunk;
	/// <summary>
	/// Appends tm, then its subtree in depth-first preorder with children in index order. For
	/// example, root R with children A (which has child A1) and B yields R, A, A1, B. A null tm
	/// adds nothing. This order defines every index in boneInfo and globalInfo.
	/// </summary>
	private static void AddChilds(Transform tm,List<Transform>lst )
	{
		if (tm == null)
			return;
		lst.Add (tm);
        for (int i =0; i < tm.childCount; i++)
        {
            AddChilds(tm.GetChild(i), lst);
        }
	}


    /// <summary>
    /// Returns Bip001 and fills bones with it and its descendants. Each bindpose is
    /// bone.worldToLocalMatrix times Render.localToWorldMatrix, which maps a point in Render's
    /// space into that bone's space in the current pose. Both children must exist, or the Find
    /// results are null and the calls below throw.
    /// </summary>
    public static Transform ComputeBindPose(GameObject prefab, out Transform[] bones, out Matrix4x4[] bindpose)
    {
        Transform bip = prefab.transform.Find(RootBoneName);
        Transform rend = prefab.transform.Find(RenderBoneName);
        bones = bip.gameObject.GetComponentsInChildren<Transform>();

        bindpose = new Matrix4x4[bones.Length];

        for (int i = 0; i < bones.Length; i++)
        {
            Matrix4x4 mat = bones[i].worldToLocalMatrix * rend.localToWorldMatrix;
            bindpose[i] = mat;
        }

        return bip;

    }

    /// <summary>
    /// Snapshots root and its subtree in AddChilds order, keeping each node's name and its local
    /// position, rotation and scale.
    /// </summary>
    private static SkeletonBone[] GetInfo(Transform root)
    {
        List<Transform> tmList = new List<Transform>();
        AddChilds(root, tmList);
        Transform[] tms = tmList.ToArray();
       
        var ret = new SkeletonBone[tms.Length];
        for(int i = 0; i < tms.Length; i ++)
        {
            var t =tms[i] ;
            ret[i] = new SkeletonBone() { name = t.name, position = t.localPosition, rotation = t.localRotation,scale=t.localScale};
        }
        return ret;
    }

    /// <summary>
    /// The layout is an Int32 count, then for each bone its name as a BinaryWriter length-prefixed
    /// string, position as 3 floats, rotation as 4 floats (x, y, z, w), scale as 3 floats and an
    /// Int32 1. The same block follows for globalInfo. A bone named "Bip001" takes 1 + 6 + 12 + 16
    /// + 12 + 4 = 51 bytes.
    /// </summary>
    public void Serialize()
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        bw.Write(boneInfo.Length);
        foreach(var v in boneInfo)
        {
            Serialize(bw, v);
        }
        bw.Write(globalInfo.Length);
        foreach (var v in globalInfo)
        {
            Serialize(bw, v);
        }
        serializedChunk = ms.ToArray();
    }
    /// <summary>
    /// Reads the Serialize layout, boneInfo first and then globalInfo. It does work only while
    /// boneInfo is null, so once Init or a first read has set it, later calls return at once.
    /// </summary>
    public void DeSerialize()
    {
        if (boneInfo == null)
        {
            MemoryStream ms = new MemoryStream(serializedChunk);
            BinaryReader br = new BinaryReader(ms);
            int len = br.ReadInt32();

            boneInfo = new SkeletonBone[len];

            for(int i = 0; i < len; i ++)
            {
                boneInfo[i] = DeSerializeSkeletonBone(br);
            }

            len = br.ReadInt32();

            globalInfo = new SkeletonBone[len];

            for (int i = 0; i < len; i++)
            {
                globalInfo[i] = DeSerializeSkeletonBone(br);
            }

        }
    }

    private SkeletonBone DeSerializeSkeletonBone(BinaryReader br)
    {
        SkeletonBone v = new SkeletonBone();
        v.name = br.ReadString();
        v.position = DeserializeVector3(br);
        v.rotation = DeSerializeQuaternion(br);
        v.scale = DeserializeVector3(br);
        // Reads and discards the trailing Int32 that each bone carries, keeping the stream in step
        // with Serialize.
        br.ReadInt32();
        return v;
    }
    private Quaternion DeSerializeQuaternion(BinaryReader br)
    {
        Quaternion val = new Quaternion();
        val.x = br.ReadSingle();
        val.y = br.ReadSingle();
        val.z = br.ReadSingle();
        val.w = br.ReadSingle();
        return val;
    }

    private Vector3 DeserializeVector3(BinaryReader br)
    {
        Vector3 val = new Vector3();
        val.x = br.ReadSingle();
        val.y = br.ReadSingle();
        val.z = br.ReadSingle();
        return val;
    }

    /// <summary>
    /// The field order here must match DeSerializeSkeletonBone.
    /// </summary>
    private void Serialize(BinaryWriter bn,SkeletonBone bone)
    {
        bn.Write(bone.name);
        Serialize(bn, bone.position);
        Serialize(bn, bone.rotation);
        Serialize(bn, bone.scale);
        bn.Write(1);

    }

    private void Serialize(BinaryWriter bn,Quaternion value)
    {
        bn.Write(value.x);
        bn.Write(value.y);
        bn.Write(value.z);
        bn.Write(value.w);
    }

    private void Serialize(BinaryWriter bn, Vector3 value)
    {
        bn.Write(value.x);
        bn.Write(value.y);
        bn.Write(value.z);
    }

    /// <summary>
    /// Captures globalInfo from the avatar root and boneInfo from its Bip001 child, then rewrites
    /// serializedChunk.
    /// </summary>
    public void Init(GameObject baseAvatar)
    {
        Transform tm = baseAvatar.transform;
        globalInfo = GetInfo(tm);

        tm = baseAvatar.transform.Find(RootBoneName);
        boneInfo = GetInfo(tm);
        Serialize();
    }
	/// <summary>
	/// 获取骨骼的数组的下标
	/// </summary>
	/// <returns>The bone array index.</returns>
	/// <param name="bname">Bname.</param>
	public int GetBoneArrayIndex(string bname)
	{
		// The first call deserializes and builds the map, and duplicate bone names would make
		// Dictionary.Add throw. Returns -1 when there is no data or the name is unknown.
		if (_dict ==null)
		{

			DeSerialize ();
			if (boneInfo == null)
				return -1;
			
			_dict = new Dictionary<string, int> (this.boneInfo.Length);
			for (var i = 0; i < this.boneInfo.Length; i++) 
			{
				_dict.Add(this.boneInfo[i].name, i);
			}
		}

		int ret;

		if (_dict.TryGetValue(bname, out ret))
		{
			return ret;
		}
		return -1;
	}

	/// <summary>
	/// Returns the stored name at ind, or an empty string for an index outside 0 to Length-1 or
	/// when there is no data.
	/// </summary>
	public string GetBoneName(int ind)
	{
        if(boneInfo == null)
        {
            DeSerialize();
        }
		if (this.boneInfo != null && ind >=0 && ind < this.boneInfo.Length) {
			return this.boneInfo[ind].name;
		}
		return string.Empty;
	}


	/// <summary>
	/// Collects the live Bip001 subtree in AddChilds order. If its count equals boneInfo's and the
	/// names match position by position, it is returned as is. With equal counts but a different
	/// order, a warning is logged and each transform is placed at its stored index by name, e.g.
	/// stored [A, B, C] and live [A, C, B] give [A, B, C]. A count mismatch or an unknown name logs
	/// an error and returns null.
	/// </summary>
	public Transform[] GetBoneArray(GameObject baseAvatar)
	{
        if(boneInfo == null)
        {
            DeSerialize();
        }
		Transform tm =baseAvatar.transform.Find (RootBoneName);

		List<Transform> tmList = new List<Transform> (this.boneInfo.Length);
		AddChilds(tm,tmList);
		Transform[] tms = tmList.ToArray ();
		bool flag = tms.Length == this.boneInfo.Length;
        if (flag)
        {
            for (int i = 0; i < tms.Length; i++)
            {
                if (tms[i].name != boneInfo[i].name)
                {
                    flag = false;
                    break;
                }
            }
            if (!flag)
            {
                D.warn("baseAvatar and boneNames order not match");
                flag = true;

                Transform[] tms1 = new Transform[tms.Length];
                for (int i = 0; i < tms.Length; i++)
                {
                    var _i = GetBoneArrayIndex(tms[i].name);
                    if (_i >= 0)
                    {
                        tms1[_i] = tms[i];
                    }
                    else
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    tms = tms1;
                }
            }
        }
		if (flag)
		{
			return tms;
		}
		else
		{
			D.error("baseAvatar and boneNames not match");
			return null;
		}
	}
	/// <summary>
	/// Uses the same matching as the other overload, but returns only the transforms at the stored
	/// indices in boneInds, in boneInds order; e.g. boneInds {2, 0} yields [bone 2, bone 0]. Only
	/// names at the requested indices are compared before falling back to reordering. Returns null
	/// for a null baseAvatar.
	/// </summary>
	public Transform[] GetBoneArray(GameObject baseAvatar,int[] boneInds)
	{
        if(boneInfo == null)
        {
            DeSerialize();
        }
		if (baseAvatar == null) {
			return null;
		}
		Transform tm =baseAvatar.transform.Find (RootBoneName);

		List<Transform> tmList = new List<Transform> (boneInfo.Length);
		AddChilds(tm,tmList);
		Transform[] tms = tmList.ToArray ();
        Transform[] tms1 = new Transform[boneInds.Length];

        bool flag = tms.Length == this.boneInfo.Length;
        if (flag)
        {
            for (int i = 0; i < boneInds.Length; i++)
            {
                var _i = boneInds[i];
                if (tms[_i].name != boneInfo[_i].name)
                    {
                        flag = false;
                        break;
                    }
                tms1[i] = tms[_i];
            }
            if (!flag)
            {
                D.warn("baseAvatar and boneNames order not match");
                flag = true;

                // Fallback: rebuild the full array in stored order by name, then retry the
                // requested picks against it.
                Transform[] tms2 = new Transform[tms.Length];
                for (int i = 0; i < tms.Length; i++)
                {
                    var _i = GetBoneArrayIndex(tms[i].name);
                    if (_i >= 0)
                    {
                        tms2[_i] = tms[i];
                    }
                    else
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    tms = tms2;
                    for (int i = 0; i < boneInds.Length; i++)
                    {
                        var _i = boneInds[i];
                        if (tms[_i].name != boneInfo[_i].name)
                        {
                            flag = false;
                            break;
                        }
                        tms1[i] = tms[_i];
                    }
                }
            }
        }
		if (flag)
		{
			return tms1;
		}
		else
		{
			D.error("baseAvatar and boneNames not match");
			return null;
		}
	}



	/// <summary>
	/// 获取属性数组的下标
	/// </summary>
	/// <returns>The global array index.</returns>
	/// <param name="bname">Bname.</param>
	public int GetGlobalArrayIndex(string bname)
	{
		// Lazy map over globalInfo, built and used as in GetBoneArrayIndex.
		if (_gdict ==null)
		{
            DeSerialize();
			if (globalInfo == null)
				return -1;

			_gdict = new Dictionary<string, int> (this.globalInfo.Length);
			for (var i = 0; i < this.globalInfo.Length; i++) 
			{
				_gdict.Add(this.globalInfo[i].name, i);
			}
		}

		int ret;

		if (_gdict.TryGetValue(bname, out ret))
		{
			return ret;
		}
		return -1;
	}

	public string GetGlobalName(int ind)
	{
        if(globalInfo == null)
        {
            DeSerialize();
        }
		if (this.globalInfo != null && ind >=0 && ind < this.globalInfo.Length) {
			return this.globalInfo[ind].name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Same matching as GetBoneArray, but over the whole hierarchy from baseAvatar's root and
	/// against globalInfo.
	/// </summary>
	public Transform[] GetGlobalArray(GameObject baseAvatar)
	{
        if(globalInfo == null)
        {
            DeSerialize();
        }
		Transform tm = baseAvatar.transform;

		List<Transform> tmList = new List<Transform> (globalInfo.Length);
		AddChilds(tm,tmList);
		Transform[] tms = tmList.ToArray ();
		bool flag = tms.Length == this.globalInfo.Length;
        if (flag)
        {
            for (int i = 0; i < tms.Length; i++)
            {
                if (tms[i].name != globalInfo[i].name)
                {
                    flag = false;
                    break;
                }
            }
            if (!flag)
            {
                D.warn("baseAvatar and globalNames order not match");
                flag = true;

                Transform[] tms1 = new Transform[tms.Length];
                for (int i = 0; i < tms.Length; i++)
                {
                    var _i = GetGlobalArrayIndex(tms[i].name);
                    if (_i >= 0)
                    {
                        tms1[_i] = tms[i];
                    }
                    else
                    {
                        flag = false;
                        break;
                    }
                }
                if (flag)
                {
                    tms = tms1;
                }
            }
        }
		if (flag)
		{
			return tms;
		}
		else
		{
			D.error("baseAvatar and globalNames not match");
			return null;
		}
	}

	/// <summary>
	/// Writes the stored local scale, rotation and position back by index. bonearray must be in
	/// boneInfo order with at least as many entries, as GetBoneArray returns it. No DeSerialize is
	/// done here, so boneInfo must already be loaded.
	/// </summary>
	public void  SetAvatarTPos(Transform[] bonearray)
	{
		for (var i = 0; i < this.boneInfo.Length; i++) 
		{
			bonearray [i].localScale = boneInfo [i].scale;
			bonearray [i].localRotation = boneInfo [i].rotation;
			bonearray [i].localPosition = boneInfo [i].position;
		}
	}

	/// <summary>
	/// Deserializes on demand and then indexes directly, so an out-of-range boneInd throws.
	/// </summary>
	public SkeletonBone GetBoneSkeleton(int boneInd)
	{
        if(boneInfo == null)
        {
            DeSerialize();
        }
		return boneInfo [boneInd];
	}
}
