/*
 * Builds and reuses the battle stage. Init creates a BattleObject under the battle system, places
 * a copy of the loaded BtlPoint prefab beneath it, adds a BattleStage root and preloads effects
 * 4036 and 4037; after that, later calls only reset the stage root. InitBattleScene lays terrain
 * blocks under that root, and BattleSceneMove slides the root backwards one tween at a time.
 * ShowPosEffect and HidePosEffect spawn two effects under BattleObject on first use, then toggle
 * them. The other methods use objects that Init creates, so Init runs first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BattleCour
{
    private GameObject mBattleObject;
    private GameObject mBattleSceneRoot;
    private BattlePositionControl mBattlePosition;
    private EffectData mRPosEffect;
    private EffectData mLPosEffect;
    /// <summary>
    /// Set only after every load step in Init has finished; once it is true, Init skips all
    /// loading.
    /// </summary>
    private bool isLoaded = false;
    private bool isMoveEnd = false;
    
    public BattleCour()
    {
    }

    public IEnumerator Init()
    {
        // A repeat Init undoes the offsets BattleSceneMove has added, putting the stage root back
        // at zero without reloading anything.
        if (isLoaded)
        {
            mBattleSceneRoot.transform.localPosition = Vector3.zero;
            yield break;
        }

        // Unity's bool conversion is also false for a destroyed object, so a destroyed
        // BattleObject is recreated here.
        if (!mBattleObject)
        {
            mBattleObject = new GameObject("BattleObject");
            mBattleObject.transform.SetParent(BattleSys.Inst.transform);
        }

        if (!mBattlePosition)
        {
            RMSUnityObject rmsobj = new RMSUnityObject();
            GameObject go = null;

            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.Object>("BtlPoint", rmsobj)).coroutine;

            go = UnityEngine.Object.Instantiate(rmsobj.data) as GameObject;
            go.name = "BattlePoint";
            go.transform.SetParent(mBattleObject.transform);
            // Storing the component makes later Init calls skip this load.
            mBattlePosition = CommonTool.AddMissingComponent<BattlePositionControl>(go);

            rmsobj.DelObj();
            rmsobj = null;
            go = null;
        }

        mBattleObject.transform.position = BattleSys.Inst.BattleScenePos;

        if (mBattleSceneRoot == null)
        {
            mBattleSceneRoot = new GameObject();
            mBattleSceneRoot.name = "BattleStage";
            mBattleSceneRoot.transform.SetParent(mBattleObject.transform);
            mBattleSceneRoot.transform.localPosition = Vector3.zero;
        }

        yield return CoroutineMgr.StartCoroutineEx(EffectSys.PreLoad(EShowParticle.Model, 4036)).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(EffectSys.PreLoad(EShowParticle.Model, 4037)).coroutine;

        isLoaded = true;

        yield return 0;
    }

    public bool Loaded
    {
        get { return isLoaded; }
    }

    public BattlePositionControl BattlePos
    {
        set { mBattlePosition = value; }
        get { return mBattlePosition; }
    }

    public void SetObjectActive(bool isActive)
    {
        if (mBattlePosition)
        {
            mBattlePosition.gameObject.SetActive(isActive);
        }

        if (mBattleSceneRoot)
        {
            mBattleSceneRoot.SetActive(isActive);
        }
    }

    public void HidePosEffect()
    {
        // Both the wrapper and its Unity object are checked, because the object can be destroyed
        // while the reference stays.
        if (mLPosEffect != null && mLPosEffect.gameObject)
        {
            mLPosEffect.gameObject.SetActive(false);
        }

        if (mRPosEffect != null && mRPosEffect.gameObject)
        {
            mRPosEffect.gameObject.SetActive(false);
        }
    }

    public void ShowPosEffect()
    {
        // The first call spawns each effect, and later calls only reactivate the existing one.
        if (mRPosEffect == null)
        {
            mRPosEffect = EffectSys.Inst.Play(EShowParticle.Model, 4036, true, mBattleObject.transform, false, new Vector3(0, 0, 5), Vector3.zero, Vector3.zero);
        }
        else if (mRPosEffect.gameObject)
        {
            mRPosEffect.gameObject.SetActive(true);
        }

        if (mLPosEffect == null)
        {
            mLPosEffect = EffectSys.Inst.Play(EShowParticle.Model, 4037, true, mBattleObject.transform, false, new Vector3(0, 0, -5), Vector3.zero, Vector3.zero);
        }
        else if (mLPosEffect.gameObject)
        {
            mLPosEffect.gameObject.SetActive(true);
        }
    }
    
    public void InitBattleScene()
    {
        GameObject[] blockCopys = MergeTerrainSys.Inst.GetBattleBlock();
        for (int i = 0; i < blockCopys.Length; ++i)
        {
            blockCopys[i].transform.SetParent(mBattleSceneRoot.transform);
            // Blocks sit 90 units apart along z, so three blocks end up at 0, 90 and 180.
            blockCopys[i].transform.localPosition = new Vector3(0.0f, 0.0f, i * 90);
            blockCopys[i].SetActive(true);
        }
    }

    public IEnumerator BattleSceneMove()
    {
        // Cleared before the tween so that the wait below does not pass at once on the previous
        // move's true.
        isMoveEnd = false;

        // The target is relative to the current position, so moves add up: four calls shift the
        // root by 4 × -22.5 = -90, which is one block spacing.
        Vector3 targetPos = mBattleSceneRoot.transform.localPosition + new Vector3(0.0f, 0.0f, -22.5f);
        // Duration scales with BattleSpeed; a speed of 0.5 gives a 1-second move.
        DOTween.To(() => mBattleSceneRoot.transform.localPosition, x => { mBattleSceneRoot.transform.localPosition = x; },
            targetPos, 2.0f * BattleActShow.Inst.BattleSpeed).SetEase(Ease.Linear).OnComplete(() => isMoveEnd = true);
        yield return CoroutineUtil.WaitBool(() => isMoveEnd);
    }
}
