/*
 * Compares two ways of loading a character model and shows the elapsed time. CombineLoad requests
 * the slot, texture, animator and material separately. It waits until all four callbacks have
 * decremented loadcount and then assembles the model. PrefabLoad loads a single prefab and
 * instantiates it. Clear destroys that instance and asks RMS to release unused data, and nothing
 * runs until Init finishes its three sequential loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestChangeModel : MonoBehaviour
{
    public int LoadModelNo = 1;
    public int LoadAniNo = 1;

    private GameObject go;
    private bool isFinish;

    private string showSpendTime = string.Empty;
    private const string constshow = "SpendTime : {0}";

    ModelSlot slot;
    Texture tex;
    RuntimeAnimatorController animator;
    Material material;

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

    /// <summary>
    /// Pending callback count for CombineLoad; it must equal the number of LoadEx calls issued
    /// there.
    /// </summary>
    private int loadcount = 4;

    void OnGUI()
    {
        if (!isFinish)
            return;

        GUI.Label(new Rect(100, 50, 100, 50), showSpendTime);

        if (GUI.Button(new Rect(100, 100, 100, 50), "CombineLoad"))
        {
            CoroutineMgr.StartCoroutineEx(CombineLoad());
        }

        if (GUI.Button(new Rect(100, 200, 100, 50), "PrefabLoad"))
        {
            CoroutineMgr.StartCoroutineEx(PrefabLoad());
        }

        if (GUI.Button(new Rect(100, 300, 100, 50), "Clear"))
        {
            Clear();
        }
    }

    IEnumerator CombineLoad()
    {
        System.DateTime beforeDateTime = System.DateTime.Now;
        // Reset before the requests are issued, so the callbacks from this run count down from
        // four.
        this.loadcount = 4;
        // Names are zero-padded to five digits, so a LoadModelNo of 12 requests "C00012_slot" and
        // "C00012_Texture".
        RMS.LoadEx<ModelSlot>(string.Format("C{0:00000}_slot", LoadModelNo), this.SlotEnd);
        RMS.LoadEx<Texture>(string.Format("C{0:00000}_Texture", LoadModelNo), this.TextureEnd);
        RMS.LoadEx<AnimatorSlot>(string.Format("A{0:00000}", LoadAniNo), this.AnimatorEnd);
        RMS.LoadEx<Material>("ModelToony", this.MaterialEnd);

        // Polls once per frame; if any callback never fires, this loop keeps waiting.
        while (loadcount > 0)
        {
            yield return null;
        }

        LoadModelAppear.CreateRoleModel(slot, tex, animator, material, null);
        System.DateTime nowDateTime = System.DateTime.Now;
        System.TimeSpan timeSpan = nowDateTime.Subtract(beforeDateTime);

        this.showSpendTime = string.Format(constshow, timeSpan);
        Debug.Log(timeSpan);
    }

    public void SlotEnd(Object obj)
    {
        this.slot = obj as ModelSlot;
        this.loadcount--;
    }

    public void TextureEnd(Object obj)
    {
        this.tex = obj as Texture;
        this.loadcount--;
    }

    public void AnimatorEnd(Object obj)
    {
        // Unlike the other callbacks, this one unwraps the AnimatorSlot and keeps only its
        // controller.
        this.animator = (obj as AnimatorSlot).animator;
        this.loadcount--;
    }

    public void MaterialEnd(Object obj)
    {
        this.material = obj as Material;
        this.loadcount--;
    }

    IEnumerator PrefabLoad()
    {
        System.DateTime beforeDateTime = System.DateTime.Now;

        RMSUnityObject model = new RMSUnityObject();
        string loadname = string.Format("C{0:00000}", LoadModelNo);
        // Waits on the load coroutine directly instead of using callbacks, and the result is
        // delivered into model.data.
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(loadname, model)).coroutine;

        if (model.data)
        {
            // Only the latest instance is kept in go, so Clear destroys just that one.
            go = GameObject.Instantiate(model.data) as GameObject;
        }
        System.DateTime nowDateTime = System.DateTime.Now;
        System.TimeSpan timeSpan = nowDateTime.Subtract(beforeDateTime);

        this.showSpendTime = string.Format(constshow, timeSpan);
        Debug.Log(timeSpan);
    }

    private void Clear()
    {
        if (go)
        {
            GameObject.Destroy(go);
        }
        CoroutineMgr.StartCoroutineEx(RMS.ClearUnUseData());
    }
}
