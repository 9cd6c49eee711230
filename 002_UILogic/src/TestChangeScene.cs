/*
 * Times scene switches through SceneSys and holds helpers that load scene meshes, textures and
 * materials by name. After Init's three sequential loads, both buttons run a scene change that
 * cycles loadno through 1 and 2 and displays how long it took. Each asset loader fires a fixed set
 * of RMS requests under a named lock and fills a name-keyed dictionary from its callbacks. It then
 * waits for a counter to reach zero before releasing the lock. BuildScene, BuildSceneObj and
 * ChangeScene read those dictionaries by key, so the matching assets must be loaded first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestChangeScene : MonoBehaviour
{
    private bool isFinish;

    private string showSpendTime = string.Empty;
    private const string constshow = "SpendTime : {0}";

    /// <summary>
    /// Scene number for the next change; it is reset to 1 whenever it reaches 3, so switches
    /// alternate 1, 2, 1, 2.
    /// </summary>
    ushort loadno = 1;

    IEnumerator Init()
    {
        yield return CoroutineMgr.StartCoroutineEx(RMSGlobal.LoadResourcePath()).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(RMS.StartLoad()).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(GData.Inst.LoadData()).coroutine;
        isFinish = true;
    }

    // Use this for initialization
    void Start()
    {
        CoroutineMgr.StartCoroutineEx(Init());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (!isFinish)
            return;

        GUI.Label(new Rect(100, 50, 100, 50), showSpendTime);

        if (GUI.Button(new Rect(100, 100, 100, 50), "TestChangeScene"))
        {
            CoroutineMgr.StartCoroutineEx(ChangeScene1());
        }

        if (GUI.Button(new Rect(100, 200, 100, 50), "ChangeScene"))
        {
            CoroutineMgr.StartCoroutineEx(ChangeScene2());
        }
    }

    IEnumerator ChangeScene1()
    {
        System.DateTime beforeDateTime = System.DateTime.Now;
        if (this.loadno >= 3)
        {
            this.loadno = 1;
        }
        // The post-increment passes the current number and then advances it; with loadno at 2 this
        // loads scene 2 and leaves 3, which the next call resets to 1.
        yield return CoroutineMgr.StartCoroutineEx(SceneSys.Inst.ChangeScene(this.loadno++, 10, 10f, 0f, uint.MaxValue, false)).coroutine;
        System.DateTime nowDateTime = System.DateTime.Now;
        System.TimeSpan timeSpan = nowDateTime.Subtract(beforeDateTime);

        this.showSpendTime = string.Format(constshow, timeSpan);
        Debug.Log(timeSpan);
    }

    IEnumerator ChangeScene2()
    {
        System.DateTime beforeDateTime = System.DateTime.Now;
        if (this.loadno >= 3)
        {
            this.loadno = 1;
        }
        yield return CoroutineMgr.StartCoroutineEx(SceneSys.Inst.ChangeScene(this.loadno++, 10, 10f, 0f, uint.MaxValue, false)).coroutine;
        System.DateTime nowDateTime = System.DateTime.Now;
        System.TimeSpan timeSpan = nowDateTime.Subtract(beforeDateTime);

        this.showSpendTime = string.Format(constshow, timeSpan);
        Debug.Log(timeSpan);
    }

    private void TestScene()
    {
        CoroutineMgr.StartCoroutineEx(LoadData());
    }

    IEnumerator LoadData()
    {
        RMSUnityObject tempObject = new RMSUnityObject();
        // The loaded slot lands in tempObject.data once the load coroutine completes.
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<SceneSlot>("S003_01_slot", tempObject)).coroutine;

        SceneSlot slot = (SceneSlot)tempObject.data;
        Debug.Log(slot.name);
    }

    /// <summary>
    /// Caches keyed by asset name; each loader adds a given name only once.
    /// </summary>
    Dictionary<string, Mesh> mMeshAy = new Dictionary<string, Mesh>();
    Dictionary<string, Texture2D> mTextureAy = new Dictionary<string, Texture2D>();
    Dictionary<string, Material> mMaterialAy = new Dictionary<string, Material>();

    private void ChangeScene()
    {
        // Expects objects named Scene and SceneObj to exist, as BuildScene and BuildSceneObj
        // create them; each dictionary lookup throws if its asset is absent.
        GameObject Scene = GameObject.Find("Scene");
        MeshFilter filter = CommonTool.AddMissingComponent<MeshFilter>(Scene);
        MeshRenderer renderer = CommonTool.AddMissingComponent<MeshRenderer>(Scene);
        filter.mesh = this.mMeshAy["S101_01_mesh"];
        renderer.material = mMaterialAy["S101_material"];

        Scene = GameObject.Find("SceneObj");
        filter = CommonTool.AddMissingComponent<MeshFilter>(Scene);
        renderer = CommonTool.AddMissingComponent<MeshRenderer>(Scene);
        filter.mesh = this.mMeshAy["S101_01_obj_mesh"];
        renderer.material = mMaterialAy["S101_obj_material"];
    }

    private void BuildScene()
    {
        GameObject Scene = new GameObject("Scene");
        Scene.transform.position = Vector3.zero;

        MeshFilter filter = CommonTool.AddMissingComponent<MeshFilter>(Scene);
        MeshRenderer renderer = CommonTool.AddMissingComponent<MeshRenderer>(Scene);
        filter.mesh = this.mMeshAy["S009_01_mesh"];
        renderer.material = mMaterialAy["S009_material"];
    }

    private void BuildSceneObj()
    {
        GameObject Scene = new GameObject("SceneObj");
        Scene.transform.position = Vector3.zero;

        MeshFilter filter = CommonTool.AddMissingComponent<MeshFilter>(Scene);
        MeshRenderer renderer = CommonTool.AddMissingComponent<MeshRenderer>(Scene);
        filter.mesh = this.mMeshAy["S009_01_obj_mesh"];
        renderer.material = mMaterialAy["S009_obj_material"];
    }

    /// <summary>
    /// Each counter equals the number of requests its loader issues (eight meshes, nine textures,
    /// four materials), and each loader waits until its counter reaches zero.
    /// </summary>
    int meshCount = 8;
    int textureCount = 9;
    int materialCount = 4;

    IEnumerator LoadMesh()
    {
        // The lock is held for the whole batch and released only after every mesh callback has
        // counted.
        RMS.AddRMSLock("Test_Mesh");

        RMS.LoadEx<GameObject>("S009_01_mesh", this.LoadMeshEnd);
        RMS.LoadEx<GameObject>("S009_02_mesh", this.LoadMeshEnd);
        RMS.LoadEx<GameObject>("S009_03_mesh", this.LoadMeshEnd);

        RMS.LoadEx<GameObject>("S009_01_obj_mesh", this.LoadMeshEnd);
        RMS.LoadEx<GameObject>("S009_02_obj_mesh", this.LoadMeshEnd);
        RMS.LoadEx<GameObject>("S009_03_obj_mesh", this.LoadMeshEnd);

        RMS.LoadEx<GameObject>("S101_01_mesh", this.LoadMeshEnd);
        RMS.LoadEx<GameObject>("S101_01_obj_mesh", this.LoadMeshEnd);

        // A null result only logs an error and does not decrement, so a failed load keeps this
        // loop waiting.
        while (meshCount != 0)
        {
            yield return null;
        }

        RMS.DelRMSLock("Test_Mesh");
        Debug.Log("LoadMeshEnd");
    }

    private void LoadMeshEnd(Object obj)
    {
        if (obj == null)
        {
            Debug.LogError("Load Mesh Error");
            return;
        }
        // The mesh is taken from a temporary instance, and the clone's "(Clone)" suffix is cut so
        // that, for example, "S009_01_mesh(Clone)" is keyed as "S009_01_mesh".
        GameObject go = GameObject.Instantiate(obj) as GameObject;
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;

        string name = go.name;
        int find = name.IndexOf("(Clone)");
        if (find >= 0)
        {
            name = name.Substring(0, find);
        }

        // Duplicate names are ignored and do not decrement the counter, so each distinct name
        // counts once.
        if (!mMeshAy.ContainsKey(name))
        {
            mMeshAy.Add(name, mesh);
            meshCount--;
        }

        // Only the mesh reference is kept; the temporary instance is destroyed.
        GameObject.Destroy(go);
    }

    IEnumerator LoadTexture()
    {
        RMS.AddRMSLock("Test_Testure");

        RMS.LoadEx<Texture2D>("S009_01_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S009_02_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S009_03_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S009_obj_tex", this.LoadTextureEnd);

        RMS.LoadEx<Texture2D>("S101_01_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S101_02_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S101_03_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S101_04_tex", this.LoadTextureEnd);
        RMS.LoadEx<Texture2D>("S101_obj_tex", this.LoadTextureEnd);

        while (textureCount != 0)
        {
            yield return null;
        }

        RMS.DelRMSLock("Test_Testure");
        Debug.Log("LoadTextureEnd");
    }

    private void LoadTextureEnd(Object obj)
    {
        if (obj == null)
        {
            Debug.LogError("Load Texture Error");
            return;
        }

        // Textures are keyed by their own asset name, with no instantiation.
        Texture2D texture = (Texture2D)obj;
        string name = texture.name;

        if (!mTextureAy.ContainsKey(name))
        {
            mTextureAy.Add(name, texture);
            textureCount--;
        }
    }

    /// <summary>
    /// Follows the LoadMesh pattern for four materials, under its own lock name.
    /// </summary>
    IEnumerator LoadMaterial()
    {
        RMS.AddRMSLock("Test_Material");

        RMS.LoadEx<Material>("S009_material", this.LoadMaterialEnd);
        RMS.LoadEx<Material>("S009_obj_material", this.LoadMaterialEnd);
        RMS.LoadEx<Material>("S101_material", this.LoadMaterialEnd);
        RMS.LoadEx<Material>("S101_obj_material", this.LoadMaterialEnd);

        while (materialCount != 0)
        {
            yield return null;
        }

        RMS.DelRMSLock("Test_Material");
        Debug.Log("LoadMaterialEnd");
    }

    private void LoadMaterialEnd(Object obj)
    {
        if (obj == null)
        {
            Debug.LogError("Load Material Error");
            return;
        }

        Material material = (Material)obj;
        string name = material.name;

        if (!mMaterialAy.ContainsKey(name))
        {
            mMaterialAy.Add(name, material);
            materialCount--;
        }
    }
}
