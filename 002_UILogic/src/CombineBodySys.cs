/*
 * Loads and caches the assets that make up a character body, then builds bodies from them with
 * pooled objects. LoadCombineModel is a coroutine that uses an appearance's showID and animatorID
 * to fetch either one complete prefab or a slot, texture and animator set into the static caches.
 * CreateBody only reads those caches, so it returns null until the matching load has finished.
 * Bodies come from a BodyController pool and their bone objects from a separate GameObject pool,
 * both built in Init under the RoleFactory transform, and ReturnBody puts both back.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;


public class CombineBodySys : Singleton<CombineBodySys>
{
    /// <summary>
    /// Caches keyed by the formatted asset name, e.g. showID 42 gives "C00042_slot". They are
    /// static, so they are shared by all callers until UnloadAllCombineModel clears them, and only
    /// the Get* loaders below add to them.
    /// </summary>
    static public Dictionary<string, UnityEngine.Object> slotResources = new Dictionary<string, UnityEngine.Object>();
    static public Dictionary<string, UnityEngine.Object> textureResources = new Dictionary<string, UnityEngine.Object>();
    static public Dictionary<string, UnityEngine.Object> animatorResources = new Dictionary<string, UnityEngine.Object>();
    static public Dictionary<string, UnityEngine.Object> completeResources = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// Model names with a load in progress. While a name is here, LoadCombineModel makes a second
    /// coroutine for the same name wait instead of starting its own fetch.
    /// </summary>
    static private HashSet<string> combiningResources = new HashSet<string>();

    private const int INIT_BODYPOOL_NUM = 60;
    UnityEngine.GameObject mEmptyBody;
    UnityEngine.GameObject mBodyRoot;
    /// <summary>
    /// Pool of BodyController objects cloned from mEmptyBody; CreateBody takes bodies from it and
    /// ReturnBody gives them back.
    /// </summary>
    ResourceManagement.MonoBehaviourPool<BodyController> mBodyPool;

    UnityEngine.GameObject mEmptyBodyCollider;
    UnityEngine.GameObject mBodyColliderRoot;
    /// <summary>
    /// Pool cloned from the empty mEmptyBodyCollider; it is handed to BodyController.DoStart and
    /// refilled from BoneList in ReturnBody.
    /// </summary>
    ResourceManagement.GameObjectPool mBodyColliderPool;

    /// <summary>
    /// Loads a ModelSlot into slotResources unless it is already cached. If the load yields no
    /// data, nothing is stored, so a later CreateBody for this appearance returns null. The key is
    /// checked again after the yield because another coroutine may have added it meanwhile, and
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    static IEnumerator GetSlot(string assetName)
    {
        if (slotResources.ContainsKey(assetName))
        {

            yield break;
        }

        // Holder that RMS.LoadEx fills; DelObj is called on it on both the failure path and the
        // success path.
        RMSUnityObject tempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<ModelSlot>(assetName, tempObject)).coroutine;
        if (tempObject.data == null)
        {
            tempObject.DelObj();
            yield break;
        }

        if (!slotResources.ContainsKey(assetName))
            slotResources.Add(assetName, tempObject.data);
        tempObject.DelObj();
    }

    /// <summary>
    /// Same pattern as GetSlot, for the body texture.
    /// </summary>
    static IEnumerator GetTexture(string assetName)
    {
        if (textureResources.ContainsKey(assetName))
        {

            yield break;
        }

        RMSUnityObject tempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.Texture>(assetName, tempObject)).coroutine;
        if (tempObject.data == null)
        {
            tempObject.DelObj();
            yield break;
        }

        if (!textureResources.ContainsKey(assetName))
            textureResources.Add(assetName, tempObject.data);
        tempObject.DelObj();
    }

    /// <summary>
    /// Same pattern as GetSlot, for the AnimatorSlot.
    /// </summary>
    static IEnumerator GetAnimator(string assetName)
    {
        if (animatorResources.ContainsKey(assetName))
        {

            yield break;
        }

        RMSUnityObject tempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<AnimatorSlot>(assetName, tempObject)).coroutine;
        if (tempObject.data == null)
        {
            tempObject.DelObj();
            yield break;
        }

        if (!animatorResources.ContainsKey(assetName))
            animatorResources.Add(assetName, tempObject.data);
        tempObject.DelObj();
    }

    /// <summary>
    /// Same pattern as GetSlot, for a whole GameObject prefab, which OB and MOB appearances use.
    /// </summary>
    static IEnumerator GetComplete(string assetName)
    {
        if (completeResources.ContainsKey(assetName))
        {

            yield break;
        }

        RMSUnityObject tempObject = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.GameObject>(assetName, tempObject)).coroutine;
        if (tempObject.data == null)
        {
            tempObject.DelObj();
            yield break;
        }
        if (!completeResources.ContainsKey(assetName))
            completeResources.Add(assetName, tempObject.data);
        tempObject.DelObj();
    }

    /// <summary>
    /// Fills the caches that CreateBody needs. With iscomplete set, only OB or MOB appearances are
    /// accepted, and any other gender logs an error and loads nothing. OB and MOB load one prefab.
    /// Other genders first load the shared materials, then the slot, the texture and the animator,
    /// each awaited in turn.
    /// </summary>
    public IEnumerator LoadCombineModel(Appearance appearance,bool iscomplete = false)
    {
        if (iscomplete)
        {
            if (appearance.gender != EGender.OB && appearance.gender != EGender.MOB)
            {
                D.error(string.Format("Loadcombine Error : {0}",appearance.showID));
                yield break;
            }
        }


        string loadname = GFunction.GetModelPrefabName(appearance.showID);

        // Polls once per frame until no other coroutine holds this name. No yield lies between
        // this check and the Add, so another coroutine cannot claim the name in between.
        while (combiningResources.Contains(loadname))
        {
            yield return null;
        }
        combiningResources.Add(loadname);

        if (appearance.gender == EGender.OB || appearance.gender == EGender.MOB)
        {
            yield return CoroutineMgr.StartCoroutineEx(GetComplete(string.Format("C{0:00000}_Prefab", appearance.showID))).coroutine;
        }
        else
        {
            yield return CoroutineMgr.StartCoroutineEx(Singleton<MaterialSys>.Inst.LoadMaterial()).coroutine;

            yield return CoroutineMgr.StartCoroutineEx(GetSlot(string.Format("C{0:00000}_slot", appearance.showID))).coroutine;
            yield return CoroutineMgr.StartCoroutineEx(GetTexture(string.Format("C{0:00000}_Texture", appearance.showID))).coroutine;
            // The animator is keyed by animatorID, not showID, e.g. animatorID 7 gives "A00007",
            // so appearances with different showIDs can share one cached animator.
            yield return CoroutineMgr.StartCoroutineEx(GetAnimator(string.Format("A{0:00000}", appearance.animatorID))).coroutine;
        }

        // The name is released even when a loader found nothing, so waiters go on and simply find
        // that entry missing.
        combiningResources.Remove(loadname);
        yield break;
    }

    /// <summary>
    /// Builds a body synchronously from the caches and starts no coroutine. It returns null if any
    /// required entry is missing, so LoadCombineModel for the same appearance must finish first.
    /// isPlayer picks the ModelToonyEx material instead of ModelToony.
    /// </summary>
    public BodyController CreateBody(Appearance appearance,bool isPlayer = false)
    {
        BodyController body = null;
        Material mat = null;
        UnityEngine.Object obj = null;
        UnityEngine.Object tex = null;
        UnityEngine.Object ani = null;
        UnityEngine.Object complete = null;

        if (appearance.gender == EGender.OB || appearance.gender == EGender.MOB)
        {
            if (completeResources.TryGetValue(string.Format("C{0:00000}_Prefab", appearance.showID), out complete))
            {
                body = mBodyPool.GetObject();
                // Complete prefabs are started without the collider pool, material or appearance.
                body.DoStart(complete, 0);
            }
        }
        else
        {
            if (slotResources.TryGetValue(string.Format("C{0:00000}_slot", appearance.showID), out obj))
            {
                if (textureResources.TryGetValue(string.Format("C{0:00000}_Texture", appearance.showID), out tex))
                {
                    if (animatorResources.TryGetValue(string.Format("A{0:00000}", appearance.animatorID), out ani))
                    {
                        if(isPlayer == true)
                            mat = Singleton<MaterialSys>.Inst.GetMaterial(MaterialSys.EMaterial.ModelToonyEx);
                        else
                            mat = Singleton<MaterialSys>.Inst.GetMaterial(MaterialSys.EMaterial.ModelToony);

                        body = mBodyPool.GetObject();
                        // ReturnBody later stores the objects listed in body.BoneList back into
                        // this same collider pool.
                        body.DoStart(mBodyColliderPool, obj as ModelSlot, tex as Texture, ani as AnimatorSlot, mat, appearance);
                    }
                }
            }
        }

        return body;
    }

    /// <summary>
    /// A null body is ignored. Each object in BoneList goes back to the collider pool, and after
    /// that the body itself is pooled.
    /// </summary>
    public void ReturnBody(BodyController body)
    {
        if (body == null)
            return;

        List<GameObject> boneList = body.BoneList;
        if (boneList != null)
        {
            for (int i = 0; i < boneList.Count; i++)
            {
                mBodyColliderPool.Store(boneList[i]);
            }
            
        }

        mBodyPool.PoolObject(body);
    }

    /// <summary>
    /// Runs a complete-model load and then calls EndFunc with the prefab cached under combinedName,
    /// or null if there is none. Data is passed through to EndFunc unchanged.
    /// </summary>
    IEnumerator GetCompleteBody<T>(Appearance appearance, T Data, Action<UnityEngine.Object,T> EndFunc)
    {
        string combinedName = GFunction.GetModelPrefabName(appearance.showID) + "_Prefab";

        yield return CoroutineMgr.StartCoroutineEx(LoadCombineModel(appearance, true)).coroutine;

        UnityEngine.Object cachedModel;

        if (!completeResources.TryGetValue(combinedName, out cachedModel))
        {
            cachedModel = null;
        }
        if (EndFunc != null)
        {
            EndFunc.Invoke((UnityEngine.Object)cachedModel, Data);
        }
    }
    /// <summary>
    /// Starts GetCompleteBody without waiting for it; the model reaches the caller only through
    /// EndFunc.
    /// </summary>
    public void CreatCompleteBody<T>(Appearance appearance, T Data, Action<UnityEngine.Object, T> EndFunc)
    {
        CoroutineMgr.StartCoroutineEx(GetCompleteBody<T>(appearance, Data, EndFunc));
    }
    void UnloadCombineModel(string name)
    {
    }

    /// <summary>
    /// Drops every cached asset reference and the in-progress set. A coroutine waiting in
    /// LoadCombineModel stops waiting once its name is gone from the set.
    /// </summary>
    public void UnloadAllCombineModel()
    {
        slotResources.Clear();
        textureResources.Clear();
        animatorResources.Clear();
        completeResources.Clear();
        combiningResources.Clear();
    }

    /// <summary>
    /// Builds two roots under the RoleFactory transform. One holds the body template and a pool of
    /// INIT_BODYPOOL_NUM bodies; the other holds an empty GameObject template for the bone collider
    /// pool.
    /// </summary>
    protected override void Init()
    {
        mBodyRoot = new GameObject("BodyRoot");
        mBodyRoot.transform.SetParent(MonoSingleton<RoleFactory>.Inst.transform);
        mBodyRoot.transform.localPosition = Vector3.zero;
        mBodyRoot.transform.localRotation = Quaternion.identity;
        mBodyRoot.transform.localScale = Vector3.one;

        mEmptyBody = BodyController.MakePrefab();
        mEmptyBody.transform.SetParent(mBodyRoot.transform);
        mEmptyBody.transform.localPosition = Vector3.zero;
        mEmptyBody.transform.localRotation = Quaternion.identity;
        mEmptyBody.transform.localScale = Vector3.one;
        mBodyPool = new ResourceManagement.MonoBehaviourPool<BodyController>(
            mBodyRoot.transform, INIT_BODYPOOL_NUM, mEmptyBody, Vector3.zero, Quaternion.identity);




        mBodyColliderRoot = new GameObject("BodyColliderRoot");
        mBodyColliderRoot.transform.SetParent(MonoSingleton<RoleFactory>.Inst.transform);
        mBodyColliderRoot.transform.localPosition = Vector3.zero;
        mBodyColliderRoot.transform.localRotation = Quaternion.identity;
        mBodyColliderRoot.transform.localScale = Vector3.one;

        mEmptyBodyCollider = new GameObject("EmptyBodyCollider");
        mEmptyBodyCollider.transform.SetParent(mBodyColliderRoot.transform);
        mEmptyBodyCollider.transform.localPosition = Vector3.zero;
        mEmptyBodyCollider.transform.localRotation = Quaternion.identity;
        mEmptyBodyCollider.transform.localScale = Vector3.one;
        mBodyColliderPool = new ResourceManagement.GameObjectPool(
            mEmptyBodyCollider, Vector3.zero, Quaternion.identity, mBodyColliderRoot.transform);
    }

    protected override void OnDestroyInst()
    {
        
        
    }

}
