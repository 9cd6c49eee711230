/*
 * Test harness that waits for resource paths, the resource loader and game data to load in
 * sequence. It then offers buttons to play an effect on Target, hand it back to EffectSys, and log
 * whether an effect is currently held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class TestChangeEffect : MonoBehaviour
{
    public EShowParticle ShowParticle = EShowParticle.Model;
    public UnityEngine.GameObject Target;
    public ushort LoadEffectNo = 10008;
    public EffectData effectData;

    private GameObject go;
    private bool isFinish;

    private string showSpendTime = string.Empty;
    private const string constshow = "SpendTime : {0}";


    IEnumerator Init()
    {
        // Each step is awaited before the next begins, and isFinish keeps OnGUI blank until all
        // three are done.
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

        if (GUI.Button(new Rect(100, 100, 100, 50), "LoadEffect"))
        {
            // Each press overwrites effectData, so Clear returns only the most recent effect.
            this.effectData = EffectSys.Inst.Play(EShowParticle.Battle, 5, true, this.Target.transform);
        }

        if (GUI.Button(new Rect(100, 200, 100, 50), "Clear"))
        {
            EffectSys.Inst.Return(this.effectData);
        }

        if (GUI.Button(new Rect(100, 300, 100, 50), "Look"))
        {
            Debug.Log(this.effectData == null);
        }
    }

    public void EffectEnd(EffectData data)
    {
        Debug.Log("EffectEnd");
    }
}
