/*
 * Loads a fixed set of materials by name through a coroutine and caches them by name for later
 * lookup by enum. GetMaterial turns an EMaterial into its member name with ToString, so each
 * member name has to equal an entry in MaterialNameAy; the enum's numeric values play no part in
 * the lookup. LoadMaterial can run again and fetches only names not yet cached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 材质管理
public class MaterialSys : Singleton<MaterialSys>
{
    public readonly string[] MaterialNameAy = new string[]
    {
        "SceneObj",
        "SceneVp2",
        "SceneVp3",
        "SceneVp4",
        "SceneWater",
        "ModelToony",
        "ModelToonyEx",
        "UIETCAlpha",
    };

    public enum EMaterial
    {
        // scene
        SceneObj = 0,
        SceneVp2 = 1,
        SceneVp3 = 2,
        SceneVp4 = 3,
        SceneWater = 4,
        // model
        ModelToony = 101,
        ModelToonyEx = 102,
        // ui
        UIETCAlpha = 201,
    }

    Dictionary<string, Material> mMaterialDic = new Dictionary<string, Material>();

    public IEnumerator LoadMaterial()
    {
        RMSUnityObject obj = new RMSUnityObject();
        for (int i = 0; i < MaterialNameAy.Length; i++)
        {
            // 判断是否重复加载
            if (!mMaterialDic.ContainsKey(MaterialNameAy[i]))
            {
                // Each load is awaited in turn, and its result arrives in obj.data; only a result
                // that tests true is cached.
                yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<Material>(MaterialNameAy[i], obj)).coroutine;
                // 压入材质管理器
                if (obj.data && !mMaterialDic.ContainsKey(MaterialNameAy[i]))
                {
                    // 材质管理器
                    mMaterialDic.Add(MaterialNameAy[i], obj.data as Material);
                }
            }
        }
    }
    public Material GetMaterial(EMaterial materialtype)
    {
        Material material;
        var key = materialtype.ToString();
        // A material that was never loaded, or whose load gave nothing, comes back as null.
        if(!mMaterialDic.TryGetValue(key, out material))
        {
            material = null;
        }
        return material;
    }
}
