using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a role model straight from its parts (no pool), as BodyController.DoStart does from
/// the pool: the slot's bones linked to their parents, a skinned renderer with the slot's mesh
/// and a copy of the material carrying the texture, and an animator with the controller.
/// </summary>
public static class LoadModelAppear
{
    public static GameObject CreateRoleModel(ModelSlot slot, Texture tex, RuntimeAnimatorController animator, Material material, Transform parent)
    {
        GameObject root = new GameObject(slot.name);
        if (parent != null)
        {
            root.transform.SetParent(parent);
        }
        TransformUtil.ReSetLocalAll(root.transform);

        Dictionary<string, Transform> boneDictionary = new Dictionary<string, Transform>();
        List<Transform> boneList = new List<Transform>();
        for (int i = 0; i < slot.prefabBones.Length; i++)
        {
            if (boneDictionary.ContainsKey(slot.prefabBones[i]))
            {
                D.error(string.Format("Bone Name Error ShowID : {0} BoneName : {1}", slot.name, slot.prefabBones[i]));
                continue;
            }
            Transform bone = new GameObject(slot.prefabBones[i]).transform;
            bone.SetParent(root.transform);
            TransformUtil.ReSetLocalAll(bone);
            boneDictionary.Add(slot.prefabBones[i], bone);
            boneList.Add(bone);
        }
        for (int i = 0; i < slot.prefabBonesParent.Length && i < slot.prefabBones.Length; i++)
        {
            Transform father;
            if (boneDictionary.TryGetValue(slot.prefabBonesParent[i], out father))
            {
                boneDictionary[slot.prefabBones[i]].SetParent(father);
            }
        }

        // boneIndex values start at 1, as in BodyController.
        Transform[] bones = new Transform[slot.boneIndex.Length];
        for (int i = 0; i < slot.boneIndex.Length; i++)
        {
            bones[i] = boneList[slot.boneIndex[i] - 1];
        }
        SkinnedMeshRenderer renderer = root.AddComponent<SkinnedMeshRenderer>();
        renderer.bones = bones;
        renderer.sharedMesh = slot.mesh;
        renderer.localBounds = slot.rendererLocalBounds;
        renderer.material = new Material(material);
        renderer.sharedMaterial.mainTexture = tex;

        Animator ani = root.AddComponent<Animator>();
        ani.runtimeAnimatorController = animator;
        return root;
    }
}
