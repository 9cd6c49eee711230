/*
 * Builds a character body under this object and takes it apart again for reuse. MakePrefab creates
 * the template: a disabled Animator on the root, and a disabled SkinnedMeshRenderer plus a
 * RoleVisibleNotify on a child. The slot-based DoStart reuses those components. It takes one
 * pooled object per bone the ModelSlot names, parents the bones by name, and wires up the mesh,
 * bones, a copied material and the animator controller. The other DoStart instead instantiates a
 * finished prefab as CompleteBody. DoClear undoes whichever start ran, telling them apart by
 * CompleteBody, and returns any bound effect to EffectSys.
 */
using ResourceManagement;
using UnityEngine;
using UnityEngine.Rendering;
using System;
using System.Collections.Generic;

/// <summary>
/// Control Body Anything. 
/// Use modelSlot animatorSlot materialSlot textureSlot To save your body;
/// </summary>
public class BodyController : MonoBehaviourEx, IRecycled
{
    //body
    public GameObject CompleteBody;//Only Use Effect Object
    /// <summary>
    /// Points at baseAnimator after the slot-based DoStart, or at the first Animator found in
    /// CompleteBody after the prefab-based one; DoClear sets it back to null.
    /// </summary>
    public Animator Animator = null;
    public MeshRenderer MeshRenderer;
    public SkinnedMeshRenderer SkinnedMeshRenderer;
    public RoleVisibleNotify RoleVisibleNotify;
    /// <summary>
    /// Bones accepted by the slot-based DoStart, in prefabBones order and with duplicate names left
    /// out; ModelSlot.boneIndex values index into it starting at 1.
    /// </summary>
    public List<GameObject> BoneList;
    public EffectData BaseEffectdata;

    /// <summary>
    /// Created once in MakePrefab and kept for every reuse of this body; the slot-based DoStart
    /// assigns them to Animator and SkinnedMeshRenderer instead of creating new components.
    /// </summary>
    public Animator baseAnimator;
    public SkinnedMeshRenderer baseSkinnedMeshRenderer;

    public static GameObject MakePrefab()
    {
        GameObject empty = new GameObject("EmptyBody");
        BodyController controller = empty.AddComponent<BodyController>();
        GameObject meshobj = new GameObject("Render");
        meshobj.transform.SetParent(empty.transform);
        controller.baseAnimator = empty.AddComponent<Animator>();
        controller.baseAnimator.enabled = false;
        controller.baseSkinnedMeshRenderer = meshobj.AddComponent<SkinnedMeshRenderer>();
        controller.baseSkinnedMeshRenderer.enabled = false;
        controller.RoleVisibleNotify = meshobj.AddComponent<RoleVisibleNotify>();
        UnityEngine.Object.DontDestroyOnLoad(empty);
        empty.SetActive(false);
        return empty;
    }

    public void DoReset()
    {

    } 

    /// <summary>
    /// Reverses DoStart. When CompleteBody is set, the Animator and renderer belong to that
    /// instantiated object, which is destroyed below, so only the references are dropped. Otherwise
    /// they are the reused base components and must be stripped of controller, texture, material,
    /// mesh and bones so the next DoStart starts empty.
    /// </summary>
    public void DoClear()
    {
        if (Animator)
        {
            //there are too many object need to destroy.
            //so we will not set all data to null.
            if (CompleteBody)
            {
                Animator.StopPlayback();
                Animator.enabled = false;
                Animator = null;
            }
            else
            {
                Animator.StopPlayback();
                Animator.runtimeAnimatorController = null;
                Animator.enabled = false;
                Animator = null;
            }
        }
        if (MeshRenderer)
        {
            //there is no object use this condition.
            MeshRenderer = null;
        }
        if (SkinnedMeshRenderer)
        {
            if (CompleteBody)
            {
                SkinnedMeshRenderer = null;
            }
            else
            {
                // This material is the per-body copy made in DoStart, so clearing its texture
                // leaves the template material untouched.
                if (SkinnedMeshRenderer.sharedMaterial)
                {
                    SkinnedMeshRenderer.sharedMaterial.mainTexture = null;
                }
                SkinnedMeshRenderer.material = null;
                SkinnedMeshRenderer.sharedMesh = null;
                SkinnedMeshRenderer.bones = null;
                SkinnedMeshRenderer.enabled = false;
                SkinnedMeshRenderer = null;
            }
        }
        if (BaseEffectdata != null)
        {
            MonoSingleton<EffectSys>.Instance.Return(BaseEffectdata);
        }
        BaseEffectdata = null;
        if (CompleteBody)
        {
            UnityEngine.Object.Destroy(CompleteBody);
            CompleteBody = null;
        }
        BoneList.Clear();//gc will recycle after this;   
    }
    /// <summary>
    /// Start by ResourceController.
    /// </summary>
    /// <param name="objpool">GameObject pool</param>
    /// <param name="modelSlot">Save body data in ScriptableObject</param>
    /// <param name="texture">Used by material.mainTexture</param>
    /// <param name="animatorSlot">Used runtimeAnimatorController</param>
    /// <param name="material">Template Material</param>
    /// <param name="appearance">Store Program Data</param>
    public void DoStart(GameObjectPool objpool, ModelSlot modelSlot, Texture texture, AnimatorSlot animatorSlot, Material material, Appearance appearance)
    {
        //debug
        if (!modelSlot || !texture || !animatorSlot || !material)
        {
            D.log("CreatBodyError");
        }

        //Only Use Effect 
        CompleteBody = null;

        //All Transform reseted in the begining;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        GameObject bone;
        Transform father;

        //Compatible old pc version use key value;
        Dictionary<string, GameObject> boneDictionary = new Dictionary<string, GameObject>();

        //Create a Body use objpool and can be recycle wisely.
        string key = string.Empty;
        // prefabBones and prefabBonesParent are parallel: entry i names a bone and the bone it
        // hangs under. A length mismatch stops the build before any object is taken from the pool.
        if (modelSlot.prefabBones.Length != modelSlot.prefabBonesParent.Length)
        {
            D.error(string.Format("Body Start Error : {0}", modelSlot.name));
            return;
        }
        if (BoneList == null)
        {
            BoneList = new List<GameObject>();
        }
        // First pass: one pooled object per name, parented to this transform and reset. A repeated
        // name is logged and its object returned to the pool at once, so the names Root, Hip, Hip
        // leave two bones in the dictionary and in BoneList.
        for (int i = 0; i < modelSlot.prefabBones.Length; i++)
        {
            key = modelSlot.prefabBones[i];
            bone = objpool.New();
            bone.name = key;
            bone.layer = appearance.layer;
            bone.transform.SetParent(transform);
            TransformUtil.ReSetLocalAll(bone.transform);
            //Check not have the same key , store the body to boneDictionary.
            if (!boneDictionary.ContainsKey(key))
            {
                boneDictionary.Add(key, bone);
                BoneList.Add(bone);
            }
            else
            {
                D.error(string.Format("Bone Name Error ShowID : {0} BoneName : {1}", modelSlot.name, key));
                //error to return to objpool
                objpool.Store(bone);
            }
        }

        // Second pass: each bone is moved under the bone its parent entry names; when that name is
        // not among the created bones, the bone stays directly under this transform.
        for (int i = 0; i < modelSlot.prefabBonesParent.Length; i++)
        {
            key = modelSlot.prefabBonesParent[i];
            //Check the bone is exist or not 
            if (boneDictionary.ContainsKey(key))
            {
                father = boneDictionary[key].transform;
                boneDictionary[modelSlot.prefabBones[i]].transform.SetParent(father);
            }
        }
        if (!string.IsNullOrEmpty(modelSlot.effectName))
        {
           // effectName serves as both a bone name and the source of an effect id, which is the
           // second underscore-separated part, parsed and cast to ushort. For example, fx_12 plays
           // effect 12 bound to the bone named fx_12.
           string[] split= modelSlot.effectName.Split('_');
            Transform tall = boneDictionary[modelSlot.effectName].transform;
            BaseEffectdata = MonoSingleton<EffectSys>.Instance.Play(EShowParticle.EsBind, (ushort)StringUtil.ToInt(split[1]), appearance.layer, true, tall);
        }

        //Setting SkinnedMesh...
        List<Transform> tranList = new List<Transform>();
        int index = 0;
        // boneIndex lists the mesh's bones in skinning order as 1-based positions in BoneList, so
        // a value of 1 maps to BoneList[0].
        for (int i = 0; i < modelSlot.boneIndex.Length; i++)
        {
            index = modelSlot.boneIndex[i];
            tranList.Add(BoneList[index - 1].transform);
        }

        SkinnedMeshRenderer = baseSkinnedMeshRenderer;
        SkinnedMeshRenderer.gameObject.layer = appearance.layer;
        SkinnedMeshRenderer.bones = tranList.ToArray();
        SkinnedMeshRenderer.sharedMesh = modelSlot.mesh;
        SkinnedMeshRenderer.localBounds = modelSlot.rendererLocalBounds;
        // Each body gets its own material copy; setting mainTexture through sharedMaterial then
        // changes only that copy, because sharedMaterial now returns it.
        SkinnedMeshRenderer.material = new Material(material);
        SkinnedMeshRenderer.sharedMaterial.mainTexture = texture;
        SkinnedMeshRenderer.shadowCastingMode = ShadowCastingMode.On;
        SkinnedMeshRenderer.receiveShadows = false;
        SkinnedMeshRenderer.enabled = false;// All False When Create;

        //Setting Animator...
        Animator = baseAnimator;
        Animator.enabled = true;
        Animator.gameObject.layer = appearance.layer;
        Animator.runtimeAnimatorController = animatorSlot.animator;

        // This overload uses the notifier made by MakePrefab; the prefab overload disables it and
        // adds its own to the instantiated renderer.
        this.RoleVisibleNotify.enabled = true;
    }
    /// <summary>
    /// Start By ResourceController .
    /// </summary>
    /// <param name="objpool">Instantiate Object</param>
    public void DoStart(UnityEngine.Object objpool, int layer = 0)
    {
        // Prefab path: the object is cloned as CompleteBody under this transform, and its Animator
        // and renderer are looked up instead of being built from bones.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        if (objpool)
        {
            CompleteBody = UnityEngine.Object.Instantiate(objpool) as GameObject;
            CompleteBody.transform.SetParent(transform);
        }

        this.RoleVisibleNotify.enabled = false;

        Animator = CompleteBody.transform.GetComponentInChildren<Animator>();

        SkinnedMeshRenderer = CompleteBody.transform.GetComponentInChildren<SkinnedMeshRenderer>();
        // A SkinnedMeshRenderer is preferred, and the MeshRenderer lookup runs only when none
        // exists. A RoleVisibleNotify is added to whichever renderer is found; with neither, none
        // is added.
        if (SkinnedMeshRenderer)
        {
            SkinnedMeshRenderer.gameObject.AddComponent<RoleVisibleNotify>();
        }
        else
        {
            MeshRenderer = CompleteBody.transform.GetComponentInChildren<MeshRenderer>();
            if (MeshRenderer)
            {
                MeshRenderer.gameObject.AddComponent<RoleVisibleNotify>();
            }
        }
    }

}
