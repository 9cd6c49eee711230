/*
 * Loads the character-creation scene and swaps the shown model among a male, a female and up to
 * four pet animators using a jump-out, drop-in DOTween sequence. Load instantiates the prefab and
 * caches the animators; ChangeSex and ChangePet check their input and call ChangeModel.
 * ChangeModel blocks further changes through AnimatorIsPlaying until WaterShow fires partway
 * through the sequence. WaterShow lifts that block, then either moves forward or back in the
 * create-role UI when mWaitStateChange is set, or applies a choice queued in showSex or showPet.
 * SetValue must supply positions, eases and timings first, and Clear tears everything down so Load
 * can run again.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CreateSceneSys : MonoSingleton<CreateSceneSys>
{
    public enum eState
    {
        Sex,
        Pet
    }

    public const float PLAY_ANI_TIME = 0.9f;
    public const float PLAY_CHANGE_SEX_ANI_TIME = 4.5f;

    private bool mIsLoad;
    private GameObject mMainGO;
    private Animator mSceneAni;

    public Animator mMaleAni;
    public Animator mFemaleAni;

    /// <summary>
    /// byte.MaxValue means nothing is shown yet; otherwise 0 is male, and any other value for mSex
    /// selects the female model.
    /// </summary>
    private byte mSex = byte.MaxValue;
    private byte mPet = byte.MaxValue;

    public Animator[] mPetAniAy = new Animator[4];

    private readonly string[] PetModelNameAy = {"CP_2011","CP_2012", "CP_2018", "CP_2019" };

    public CreateSceneSys.eState mState;
    public bool mWaitStateChange;
    /// <summary>
    /// A choice queued while a swap is running; WaterShow applies it once the block lifts, and
    /// byte.MaxValue means none is queued.
    /// </summary>
    public byte showSex = byte.MaxValue;
    public byte showPet = byte.MaxValue;
    public bool AnimatorIsPlaying;
    public DateTime LockTime = Singleton<GData>.Inst.mServerDateTime;

    public int[] BoySoundAy = { 2003, 2004, 2007, 2008, 2011, 2012 };
    public int[] GirlSoundAy = { 2001, 2002, 2005, 2006, 2009, 2010 };

    Vector3 mTopPos;
    Vector3 mDownPos;
    Ease mExitEase;
    Ease mInEase;
    float mSpendTimne;
    float mShowWaterTime;
    Sequence mSequence;

    private UI102_CreateRole mUI102;

    public UI102_CreateRole UI102
    {
        get
        {
            if (mUI102 == null)
            {
                // Looked up lazily and cached once found; it stays null while the create-role UI
                // has no component.
                mUI102 = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUIID.CreateRole) as UI102_CreateRole;
            }
            return mUI102;
        }
    }

    public void CreateRole()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI((int)EUIID.Login, true);       
        
        Handheld.PlayFullScreenMovie("Story.mp4", Color.black,FullScreenMovieControlMode.Full);
        
        MonoSingleton<UGUIManager>.Inst.OpenUI((int)EUIID.CreateRole);

        Singleton<GPlayerData>.Inst.LoginRoleType = eRoleType.Born;
        MonoSingleton<GameTrackManager>.Inst.Game_Event(string.Empty, "CreateRole", null);
        D.log("開始創角");
    }

    /// <summary>
    /// Until this runs, positions are zero vectors and durations are zero, so every swap would
    /// finish at once at the origin.
    /// </summary>
    public void SetValue( Vector3 toppos , Vector3 downpos,Ease exitease, Ease inease,float time,float watertime)
    {
        mTopPos =toppos;
        mDownPos = downpos;   
        mExitEase = exitease;
        mInEase = inease;
        mSpendTimne = time;
        mShowWaterTime = watertime;
    }

    public bool isShowAni = false;

    public void LoadCreateScene()
    {
        CoroutineMgr.StartCoroutineEx(Load());
    }

    public void Clear()
    {
        if (mMainGO)
        {
            UnityEngine.Object.Destroy(mMainGO);
        }

        if (mSequence != null)
        {
            // Completes the swap sequence rather than killing it, so tweens jump to their end
            // state.
            mSequence.Complete();
        }
        
        mIsLoad = false;
        mMainGO = null;
        mSceneAni = null;
        mMaleAni = null;
        mFemaleAni = null;

        for (int i = 0; i < mPetAniAy.Length; i++)
        {
            mPetAniAy[i] = null;
        }

        mSex = byte.MaxValue;
        mPet = byte.MaxValue;
        mState = CreateSceneSys.eState.Sex;
    }

    public void ChangePet(byte type)
    {
        if (!mMainGO)
        {
            return;
        }

        if (AnimatorIsPlaying)
        {
            return;
        }

        // Rejects a repeat of the pet already shown and any index past the cached pets; in the Sex
        // state the current sex model is swapped out instead of a pet, and mState is not changed
        // here.
        if (mPet == type && mState == CreateSceneSys.eState.Pet)
        {
            return;
        }

        if (type >= mPetAniAy.Length)
        {
            return;
        }

        if (mState == CreateSceneSys.eState.Sex)
        {
            if (mSex == 0)
            {
                ChangeModel(mMaleAni, mPetAniAy[type]);
            }
            else
            {
                ChangeModel(mFemaleAni, mPetAniAy[type]);
            }
        }
        else
        {
            ChangeModel(mPetAniAy[mPet], mPetAniAy[type]);
        }

        mPet = type;
    }

    public void ChangeSex(byte type)
    {
        if (!mMainGO)
        {
            return;
        }

        if (AnimatorIsPlaying)
        {
            return;
        }

        if (mSex == type && mState == CreateSceneSys.eState.Sex)
        {
            return;
        }

        // mSex is set before the swap starts, so PlayAni calls made during the swap already see
        // the new value.
        mSex = type;

        if (mState == CreateSceneSys.eState.Sex)
        {
            if (type == 0)
            {
                // Male (0) replaces the female model and any other value replaces the male; in the
                // Pet state, mPet must index a loaded pet.
                ChangeModel(mFemaleAni, mMaleAni);
            }
            else
            {
                ChangeModel(mMaleAni, mFemaleAni);
            }
        }
        else
        {
            if (type == 0)
            {
                ChangeModel(mPetAniAy[mPet], mMaleAni);
            }
            else
            {
                ChangeModel(mPetAniAy[mPet], mFemaleAni);
            }
        }
    }

    public void ChangeArms()
    {
        if (!mMainGO)
        {
            return;
        }
    }

    public void PlayAni(EPlayAniType type)
    {
        if (mState == CreateSceneSys.eState.Sex)
        {
            // The model is chosen from mState, mSex and mPet as they stand when this is called,
            // not from the models passed to ChangeModel.
            GFunction.PlayAnimator(mSex == 0 ? mMaleAni : mFemaleAni, type);
        }
        else
        {
            GFunction.PlayAnimator(mPetAniAy[mPet], type);
        }
    }

    public void RefreshQuickLoginInfo()
    {
        if ((UI102 != null) && UI102.isActiveAndEnabled)
        {
            UI102.ShowQuickLoginInfo(Singleton<SettingSys>.Inst.isSend001_080);
        }
    }

    private void WaterShow()
    {
        if (AnimatorIsPlaying)
        {
            // Runs at mShowWaterTime inside the swap and lifts the AnimatorIsPlaying block here,
            // while the drop-in tween may still be running.
            mSceneAni.SetTrigger("JumpIn");
            AnimatorIsPlaying = false;
        }

        if (mWaitStateChange)
        {
            mWaitStateChange = false;
            // A pending page change wins over any queued model choice; the Sex state moves forward
            // and the Pet state moves back.
            if (mState == eState.Sex)
                UI102?.OnClick_Next();
            else
                UI102?.OnClick_Back();
        }
        else
        {
            if (mState == eState.Sex)
            {
                if (showSex != byte.MaxValue)
                {
                    // ChangeSex and ChangePet can start a fresh ChangeModel here, which replaces
                    // mSequence while the current sequence plays out.
                    ChangeSex(showSex);
                }
            }
            else
            {
                if (showPet != byte.MaxValue)
                {
                    ChangePet(showPet);
                }
            }
        }
    }

    private void InEnd()
    {
        PlayAni(EPlayAniType.Victory);
    }

    private void ExitEnd()
    {
        PlayAni(EPlayAniType.Fall);
    }

    private void ChangeModel(Animator oldmodel, Animator newmodel)
    {
        AnimatorIsPlaying = true;
        // Changes are locked for 4.5 seconds of server time from this moment.
        LockTime = Singleton<GData>.Inst.ServerDateTime.AddSeconds(4.5);
        CreateSceneSys.Inst.isShowAni = true;
        GFunction.PlayAnimator(oldmodel, EPlayAniType.Jump);

        mSequence = DOTween.Sequence().OnKill(delegate
        {
            mSequence = null;
        });
        // The sequence plays at once: the old model leaves over mSpendTimne, then the new one
        // arrives over the same time; with 0.9 s and a water time of 1.2 s, exit runs 0 to 0.9,
        // entry 0.9 to 1.8, and WaterShow fires at 1.2.
        mSequence.Append(oldmodel.transform.DOLocalMove(mTopPos, mSpendTimne).
            SetEase(mExitEase).
            OnComplete(delegate
            {
                ExitEnd();
            }));

        mSequence.Append(newmodel.transform.DOLocalMove(mDownPos, mSpendTimne).
            SetEase(mInEase).
            OnComplete(delegate
            {
                InEnd();
            }));

        mSequence.InsertCallback(mShowWaterTime, delegate
        {
            WaterShow();
        });
    }

    private IEnumerator Load()
    {
        // mIsLoad stays true even when the asset fails to load, so later calls return here until
        // Clear resets it.
        if (mIsLoad)
        {
            yield break;
        }

        mIsLoad = true;
        RMSUnityObject rmsobj = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>("CreateScene", rmsobj)).coroutine;
        
        if ((bool)rmsobj.data) {
            mMainGO = UnityEngine.Object.Instantiate(rmsobj.data) as GameObject;
            mMainGO.transform.SetParent(transform);

            // Children are searched for under this object, which holds the new scene as a child;
            // each model runs at half speed.
            mSceneAni = GameObjectUtil.FindChildGameObjectByName(gameObject, "CCS").GetComponent<Animator>();

            mMaleAni = GameObjectUtil.FindChildGameObjectByName(gameObject, "PB_001").GetComponent<Animator>();
            mMaleAni.speed = 0.5f;
            mMaleAni.gameObject.AddComponent<AniControl>();

            mFemaleAni = GameObjectUtil.FindChildGameObjectByName(gameObject, "PG_001").GetComponent<Animator>();
            mFemaleAni.speed = 0.5f;
            mFemaleAni.gameObject.AddComponent<AniControl>();

            // Bounded by both arrays, so only pets that have both a slot and a model name are
            // cached.
            for (int i = 0; i < mPetAniAy.Length && i < PetModelNameAy.Length; i++)
            {
                mPetAniAy[i] = GameObjectUtil.FindChildGameObjectByName(gameObject, PetModelNameAy[i]).GetComponent<Animator>();
                mPetAniAy[i].speed = 0.5f;
                mPetAniAy[i].gameObject.AddComponent<AniControl>();
            }
        }
        rmsobj.DelObj();

        AnimatorIsPlaying = false;
        // Shows the male model first; when loading failed, mMainGO is null and ChangeSex returns
        // at once.
        ChangeSex(0);
    }
}
