using System.Collections;
using UnityEngine;

/// <summary>
/// The scene the player stands in: its table data and limits, branch, camera and light, and the
/// change from one scene to another (loading progress, scene notifications, move packets).
/// </summary>
public partial class SceneSys : MonoSingleton<SceneSys>
{
    /// <summary>
    /// Scene packets (main number 3): the player's move, a branch change and the branch list.
    /// </summary>
    public const byte MSG_SCENE = 3;
    public const byte SUB_MOVE = 5;
    public const byte SUB_CHANGE_BRANCH = 6;
    public const byte SUB_BRANCH_INFO = 7;

    private static float mLoadProgress;

    /// <summary>
    /// 0..1 while a scene loads; the loading screen reads it.
    /// </summary>
    static public float loadProgress
    {
        get { return mLoadProgress; }
    }

    private sSceneType mSceneInfo;
    private sSceneLimit mLimit;
    private ushort mSceneID;
    private EScene mSceneKind;
    private EScene mBeforeSceneKind;
    private byte mBranch;
    private byte mBranchNo;
    private bool[] mBranchBusy = new bool[0];
    private bool mIsLoadingComplete = true;
    private bool mFirstTimeEnterScene = true;
    private CameraControl mCameraControl;
    private Transform mLight;
    private bool mLightShadows;
    private string mSpecificSceneParam = string.Empty;

    public bool UseLightMove { get; set; }

    public sSceneType SceneInfo { get { return mSceneInfo; } }

    public ushort SceneID { get { return mSceneID; } }

    /// <summary>
    /// The scene's limit row (its CheckNo).
    /// </summary>
    public ushort LimitID { get { return mSceneInfo.CheckNo; } }

    public EScene SceneKind { get { return mSceneKind; } }

    public byte Branch { get { return mBranch; } }

    /// <summary>
    /// How many branches the scene has.
    /// </summary>
    public byte BranchNo { get { return mBranchNo; } }

    public bool IsLoadingComplete { get { return mIsLoadingComplete; } }

    public string SpecificSceneParam
    {
        get { return mSpecificSceneParam; }
        set { mSpecificSceneParam = value ?? string.Empty; }
    }

    public bool isActivityScene
    {
        get { return mSceneInfo.Kind == ESceneKind.Activity || mSceneInfo.Kind == ESceneKind.ActivityAndShowBoosMsg; }
    }

    public bool isPKscene { get { return HasLimit(ESceneLimit.CanPVP); } }

    public bool isFakePVPscene { get { return HasLimit(ESceneLimit.CanFakePVP); } }

    public bool isSameGuildPK { get { return HasLimit(ESceneLimit.SameGuildPK); } }

    public bool isSameCampPK { get { return HasLimit(ESceneLimit.SameCampPK); } }

    public bool isHaveMiddleMap { get { return HasLimit(ESceneLimit.ShowMiddleMap); } }

    public bool isHaveBigMap { get { return HasLimit(ESceneLimit.ShowWorldMap); } }

    public CameraControl CameraControl { get { return mCameraControl; } }

    public Camera MainCamera { get { return mCameraControl != null ? mCameraControl.MainCamera : Camera.main; } }

    private bool HasLimit(ESceneLimit kind)
    {
        return GFunction.CheckSceneLimitByLimit(mLimit, kind);
    }

    /// <summary>
    /// Called once the game UI has loaded: creates the camera rig and the scene light.
    /// </summary>
    public void Initialize()
    {
        if (mCameraControl == null)
        {
            GameObject cam = new GameObject("CameraControl");
            cam.transform.SetParent(transform);
            mCameraControl = cam.AddComponent<CameraControl>();
        }
        if (mLight == null)
        {
            GameObject light = new GameObject("SceneLight");
            light.transform.SetParent(transform);
            light.transform.localRotation = Quaternion.Euler(50f, -30f, 0f);
            mLight = light.transform;
        }
        SetLightShadows(Singleton<SettingSys>.Inst.shadowsEnable);
    }

    /// <summary>
    /// Leaves the current scene and loads another. The player stands at (posX, posZ); portalID
    /// uint.MaxValue means none.
    /// </summary>
    public IEnumerator ChangeScene(int sceneID, int branch, float posX, float posZ, uint portalID, bool isBattle)
    {
        mIsLoadingComplete = false;
        mLoadProgress = 0f;
        // The loading screen (UI004) follows loadProgress while the game state is LoadScene.
        Singleton<LoadingSys>.Inst.OpenLoading();
        Main.GameState = EGameState.LoadScene;
        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.ExitScene);

        mSceneID = (ushort)sceneID;
        mBranch = (byte)branch;
        mSceneInfo = Singleton<GData>.Inst.GetSceneData(mSceneID);
        mLimit = Singleton<GData>.Inst.GetSceneLimit(mSceneInfo.CheckNo);
        mSpecificSceneParam = string.Empty;
        mBeforeSceneKind = mSceneKind;
        mSceneKind = isBattle ? EScene.Battle : (mSceneInfo.CityNo != 0 ? EScene.Town : EScene.Outskirt);

        yield return null;
        // The scene's own tables (its events, NPCs, floors, devices), then its NPCs.
        if (mSceneInfo.ID != 0 && !isBattle)
        {
            yield return CoroutineMgr.StartCoroutineEx(Singleton<GData>.Inst.LoadStageData(mSceneID)).coroutine;
            MonoSingleton<NpcManager>.Inst.LoadSceneNpc(mSceneID);
        }
        mLoadProgress = 0.5f;

        // The block the player stands on and its neighbours.
        if (mSceneInfo.ID != 0)
        {
            ushort block = (ushort)GFunction.GetBlockNo(posX, posZ);
            Singleton<MergeTerrainSys>.Inst.CurrentBlockNo = block;
            Singleton<MergeTerrainSys>.Inst.LastBlockNo = block;
            Singleton<MergeTerrainSys>.Inst.BuildAroundMapBlock(mSceneInfo, block);
        }
        yield return null;

        SetCameraType(mSceneKind);
        PlaySceneAudio();
        mLoadProgress = 1f;
        mIsLoadingComplete = true;
        Main.GameState = EGameState.Complete;
        Singleton<LoadingSys>.Inst.CloseLoading(true);

        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.FinishLoadingScene);
        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.EnterScene);
        mFirstTimeEnterScene = false;
        // A game scene entered shows its name (UI061).
        if (mSceneInfo.ID != 0 && !isBattle)
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(61);
        }
    }

    public void ResetFirstTimeEnterScene()
    {
        mFirstTimeEnterScene = true;
    }

    /// <summary>
    /// After a battle, the scene kind goes back to what it was before it.
    /// </summary>
    public void SetBeforeSceneType()
    {
        mSceneKind = mBeforeSceneKind == EScene.Battle ? EScene.Outskirt : mBeforeSceneKind;
        SetCameraType(mSceneKind);
    }

    /// <summary>
    /// Places the camera for the kind of scene: a battle view or the follow view.
    /// </summary>
    public void SetCameraType(EScene kind)
    {
        if (mCameraControl == null)
        {
            return;
        }
        if (kind == EScene.Battle)
        {
            mCameraControl.SetBattleView();
            return;
        }
        mCameraControl.SetCameraPos(CountCameraPos(0.5f));
        mCameraControl.SetCameraRot(CountCameraRot(0.5f));
    }

    /// <summary>
    /// Follows the given target, or the player's own role when it is null.
    /// </summary>
    public void SetCameraTarget(Transform target, bool teleport)
    {
        if (mCameraControl == null)
        {
            return;
        }
        if (target == null && MonoSingleton<PlayerManager>.Inst.Self != null)
        {
            target = MonoSingleton<PlayerManager>.Inst.Self.transform;
        }
        mCameraControl.Target = target;
        if (teleport)
        {
            mCameraControl.TeleportToTarget();
        }
    }

    /// <summary>
    /// Zooming moves the camera only outside battle.
    /// </summary>
    public bool CheckViewChange()
    {
        return mSceneKind != EScene.Battle && mCameraControl != null;
    }

    /// <summary>
    /// Camera position for a zoom of 0 (near) to 1 (far).
    /// </summary>
    public Vector3 CountCameraPos(float rate)
    {
        return Vector3.Lerp(new Vector3(0f, 6f, -9f), new Vector3(0f, 12f, -16f), rate);
    }

    public Vector3 CountCameraRot(float rate)
    {
        return Vector3.Lerp(new Vector3(25f, 0f, 0f), new Vector3(38f, 0f, 0f), rate);
    }

    /// <summary>
    /// Turns the scene light with the time of day, when the scene uses a moving light.
    /// </summary>
    public void SetLightMove()
    {
        if (!UseLightMove || mLight == null || mLimit.UseLightMove == 0)
        {
            return;
        }
        System.DateTime now = Singleton<GData>.Inst.ServerDateTime;
        float day = (float)now.TimeOfDay.TotalSeconds / 86400f;
        mLight.localRotation = Quaternion.Euler(50f, day * 360f, 0f);
    }

    /// <summary>
    /// Whether the scene light casts shadows (the setting, or off while the HUD is hidden).
    /// </summary>
    public void SetLightShadows(bool enable)
    {
        mLightShadows = enable;
    }

    public void PlaySceneAudio()
    {
        ushort music = mSceneKind == EScene.Battle ? mSceneInfo.BattleMusicNo : mSceneInfo.MusicNo;
        if (music != 0)
        {
            MonoSingleton<MultimediaSys>.Inst.PlayAudio(music, MultimediaSys.PlayMode.Loop);
        }
    }

    /// <summary>
    /// Leaves the beginners' battle scene for the scene that follows it.
    /// </summary>
    public void SkipNewHandBattleScene()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(62, true);
        Singleton<NotifyManager>.Inst.Notify(ESceneStatus.SkipShow);
    }

    public bool GetBranchType(int idx)
    {
        return idx >= 0 && idx < mBranchBusy.Length && mBranchBusy[idx];
    }

    /// <summary>
    /// The branch list answer: a count and a busy flag for each.
    /// </summary>
    public void SetBranchInfo(byte count, bool[] busy)
    {
        mBranchNo = count;
        mBranchBusy = busy ?? new bool[0];
    }

    /// <summary>
    /// The 3-7 answer: the branch count byte and a busy byte for each; the picker (UI116) lists
    /// them.
    /// </summary>
    public void RecMsg_BranchInfo(ref TNetMsg Msg)
    {
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        bool[] busy = new bool[count];
        for (int i = 0; i < count; i++)
        {
            busy[i] = TPacket.GetBufToByte(ref Msg.Value) != 0;
        }
        SetBranchInfo(count, busy);
        MonoSingleton<UGUIManager>.Inst.OpenUI(116, (int)SelectItemByTwoRowSys.ESelectType.SceneBranch);
    }

    /// <summary>The 3-6 answer: the branch byte; the scene is entered again on it, where the player stands.</summary>
    public void RecMsg_ChangeBranch(ref TNetMsg Msg)
    {
        byte branch = TPacket.GetBufToByte(ref Msg.Value);
        Vector3 pos = Singleton<GPlayerData>.Inst.Position;
        CoroutineMgr.StartCoroutineEx(ChangeScene(mSceneID, branch, pos.x, pos.z, uint.MaxValue, false));
    }

    public void SendGetBranchInfo()
    {
        TPacket.PushWord(mSceneID);
        GSocket.SendMsg(MSG_SCENE, SUB_BRANCH_INFO, true, null);
    }

    public void SendChangeBranch(int branch)
    {
        if (branch == mBranch)
        {
            return;
        }
        TPacket.PushWord(mSceneID);
        TPacket.PushByte((byte)branch);
        GSocket.SendMsg(MSG_SCENE, SUB_CHANGE_BRANCH, true, null);
    }

    public void SendMove(Vector3 pos)
    {
        TPacket.PushWord(mSceneID);
        TPacket.PushWord((ushort)(pos.x * 10f));
        TPacket.PushWord((ushort)(pos.z * 10f));
        GSocket.SendMsg(MSG_SCENE, SUB_MOVE);
    }
}
