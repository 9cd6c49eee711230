/*
 * Tracks the players in the current scene in a dictionary keyed by ManID and drives their roles
 * through a role getter manager whose callback, AfterCreateRole, attaches each created role to its
 * player. Loading is a countdown shared by AddPlayer and AfterCreateRole: a list batch sets
 * mLoadPlayerCount to its size, and each skipped entry or finished role decrements it.
 * FinishLoadingPlayer is sent once isLoading turns false. ExitScene resets the received flag, so
 * isLoading stays true until the next batch arrives. The rest routes per-player server events
 * (move, teleport, status, title, appearance, visibility, follow warriors) to the matching
 * PlayerData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class PlayerManager : MonoSingleton<PlayerManager>, IWatcher<ESceneStatus>
{
    /// <summary>
    /// Roles of the current batch still pending; Awake starts it at -1, and it can go below zero
    /// because isLoading only tests for greater than zero.
    /// </summary>
    private int mLoadPlayerCount = 0;
    /// <summary>
    /// True once a player list has been received for the current scene; while false, isLoading
    /// reads true regardless of the count.
    /// </summary>
    private bool mIsReceiveLoadPlayer = false;

    /// <summary>
    /// Placeholder with ManID 0 and no appearance, built in Init, so callers can read Self.ManID
    /// without a null check.
    /// </summary>
    private PlayerData mNullPlayer;

    public PlayerData Self
    {
        get
        {
            if (mSelf == null)
                return mNullPlayer;
            return mSelf;
        }
    } 
    private void Awake()
    {
        mIsReceiveLoadPlayer = false;
        // With the flag false and the count at -1, isLoading stays true until the first AddPlayer
        // list arrives.
        mLoadPlayerCount = -1;
        DontDestroyOnLoad(gameObject);

        // 初始化玩家的角色获取管理器
        mRoleGetterManager = new PlayerGetterManager(AfterCreateRole);
    }

    // 是否角色获取管理器创建好角色
    public void AfterCreateRole(PlayerGetter getter)
    {
        // Counted down before the lookup, so a role whose player has meanwhile left still counts
        // toward finishing the batch.
        mLoadPlayerCount--;

        PlayerData player = null;

        bool flag = mPlayerDic.TryGetValue(getter.Index, out player); // getter.Index == player.ManID
        if (!flag)
        {
            // 没找到这个人了
            if (getter.Role != null)
            {
                // No player will own this role, so it goes back to RoleFactory.
                RoleFactory.Inst.Return(getter.Role);
            }

            // 当退出场景直接返回
            return;
        }

        player.AttatchToRole(getter);

        // While a batch is still loading, the notify is held back until the last role finishes, so
        // FinishLoadingPlayer fires once per batch instead of once per role.
        if (isLoading == false)
        {
            // 当没有时就直接发送通知
            NotifyManager.Inst.Notify(ESceneStatus.FinishLoadingPlayer);
        }
    }

    // 创建角色
    public void CreateRole(Appearance appr, Vector3 pos, Quaternion rot, bool defaultVisible, bool isNewHand, uint index)
    {
        // The index comes back as getter.Index, and AfterCreateRole uses it to find the player, so
        // it must be that player's ManID.
        mRoleGetterManager.CreateRole(eCreateType.Player, appr, pos, rot, defaultVisible, null, isNewHand, index);
    }

    #region 玩家管理

    public void PlayerChangeStatus(uint id, byte status)
    {
        PlayerData player = GetPlayer(id);
        if (player != null)
        {
            player.ChangeStatus(status);
        }
    }

    public void PlayerMove(uint id, float x, float z, bool isLerp = false, int speedpercent = 500, bool isServerMove = false)
    {
        PlayerData player = GetPlayer(id);
        if (player != null)
        {
            // The speed percent, 500 by default, is set before the move is issued.
            player.ChangeSpeedPercent(speedpercent);
            player.Move(x, z, isLerp, isServerMove);
        }
    }

    public void PlayerTeleport(uint id, float x, float z, uint Face = 0xffffffff, EObjectTeleport tpkind = EObjectTeleport.None)
    {
        PlayerData player = GetPlayer(id);
        if (player != null)
        {
            // Self falls back to the placeholder when the main role has not been created yet
            // or it was deleted.
            player.Teleport(x, z, Face, tpkind, id == Self.ManID);
        }
    }

    public void PlayerTeleport(uint id, float x, float z, uint Face, sPathFindNpc ptf)
    {
        PlayerData player = GetPlayer(id);
        if (player != null)
        {
            // Only the own player triggers path finding, and only when the target has a non-zero
            // SceneID.
            bool autoplay = id == Self.ManID;
            player.Teleport(x, z, Face, EObjectTeleport.None, autoplay);
            if (autoplay && ptf.SceneID != 0)
            {
                GPlayerData.Inst.MoveToTarget(ref ptf, null, true);
            }
        }
    }

    public bool PlayerTrigInputEvent(uint index, float distance)
    {
        PlayerData player = null;

        // An unknown index returns false instead of throwing.
        if (mPlayerDic.TryGetValue(index, out player))
            return player.TrigInput(distance);

        return false;
    }

    public PlayerData GetPlayer(uint id)
    {
        // Unknown IDs give null, and every per-player handler here silently ignores them.
        if (mPlayerDic.ContainsKey(id) == false)
        {
            return null;
        }

        return mPlayerDic[id];
    }

    public bool isLoading
    {
        // Example: a batch of 3 sets the count to 3, and each AfterCreateRole lowers it; after the
        // third, the count is 0 and that call sends the notify.
        get { return mIsReceiveLoadPlayer == false || mLoadPlayerCount > 0; }
    }

    //角色加载完成标志
    public void AddPlayer(List<sSceneMan> sceneManList)
    {
        mIsReceiveLoadPlayer = true;
        if (sceneManList == null || sceneManList.Count == 0)
        {
            // An empty batch gets no role callbacks, so the finish notify has to be sent here.
            mLoadPlayerCount = 0;

            NotifyManager.Inst.Notify(ESceneStatus.FinishLoadingPlayer);
        }
        else
        {
            // Set before the per-player calls because those decrement it for entries they skip.
            mLoadPlayerCount = sceneManList.Count;
            for (int index = 0; index < sceneManList.Count; ++index)
            {
                AddPlayer(sceneManList[index]);
            }
        }
    }

    // 增加一个场景角色
    public void AddPlayer(sSceneMan sceneMan)
    {
        // A duplicate ManID builds no role, so its slot in the countdown is released here.
        if (mPlayerDic.ContainsKey(sceneMan.ManID))
        {
            D.warn(string.Format("ManID: {0}", sceneMan.ManID));
            mLoadPlayerCount--;
            return;
        }

        // In the new-hand battle only the own player is built; every other entry is dropped and
        // counted down.
        if (NewHandBattle.isNewHand)
        {
            if (GPlayerData.Inst.ManID == sceneMan.ManID)
            {
                PlayerData newPlayer = new PlayerData(sceneMan.ManID, sceneMan.WarriorAppearance);
                mPlayerDic.Add(newPlayer.ManID, newPlayer);              
                newPlayer.BuildNewHandRoleControl(sceneMan);
            }
            else
            {
                mLoadPlayerCount--;
                D.warn("NewHandNoPlayer");
            }
        }
        else
        {
            PlayerData newPlayer = new PlayerData(sceneMan.ManID, sceneMan.WarriorAppearance);
            mPlayerDic.Add(newPlayer.ManID, newPlayer);
            // Warriors show only when the party check, the scene limit and the user setting all
            // allow it.
            newPlayer.ShowWarrior = ScenesSimplePartySys.Inst.CheckRoleShowWarrior(newPlayer.ManID)
                && GFunction.CheckSceneLimitBySceneID(SceneSys.Inst.SceneID, ESceneLimit.ShowWarrior) && Singleton<SettingSys>.Inst.showPlayerWarrior;
            newPlayer.BuildRoleControl(sceneMan);
        }
    }

    // 清除所有角色
    public void ClearAllPlayer()
    {
        mRoleGetterManager.Clear();

        if (mPlayerDic != null)
        {
            // Iterates over a copy of the keys, not the live dictionary; the load counters are
            // left untouched.
            var dicKeys = mPlayerDic.Keys.ToArray();

            for (int index = 0; index < dicKeys.Length; ++index)
            {
                mPlayerDic[dicKeys[index]].Clear();
            }

            mPlayerDic.Clear();
        }
    }

    // 删除一个场景角色
    public void DelPlayer(uint id)
    {
        if (mPlayerDic.ContainsKey(id) == false)
        {
            return;
        }

        // Cleared first so Self falls back to the placeholder once the own player is removed.
        if (mPlayerDic[id] == mSelf) mSelf = null;

        mPlayerDic[id].Clear();

        mPlayerDic.Remove(id);
    }
    #endregion

    // 开关其他玩家护宠
    public void TurnPlayerWarrior(bool open)
    {
        foreach(PlayerData player in mPlayerDic.Values)
        {
            if(open)
            {
                // The scene check stops the pass for everyone; a failing party check skips only
                // that player.
                if (!GFunction.CheckSceneLimitBySceneID(SceneSys.Inst.SceneID, ESceneLimit.ShowWarrior))
                    return;
                if (!ScenesSimplePartySys.Inst.CheckRoleShowWarrior(player.ManID))
                    continue;
                // Only players without follow warriors get them, so repeated calls create no
                // duplicates.
                if (!player.isCreatFollowWarrior)
                {
                    player.ShowWarrior = true;
                    player.CreateAllFollowWarrior();
                }
            }
            else
            {
                // Only players that actually have follow warriors are cleared.
                if (player.isCreatFollowWarrior)
                {
                    player.ClearAllFollowWarrior();
                    player.ShowWarrior = false;
                }
            }
        }
    }

    // 设置全员的可见状态
    public void SetAllPlayerVisible(bool visible, bool isSetSelf = false)
    {
        var ids = mPlayerDic.Keys.ToArray();

        for (int index = 0; index < ids.Length; ++index)
        {
            PlayerData player = mPlayerDic[ids[index]];

            // Compared by reference; when mSelf is null, Self is the placeholder, which is not in
            // the dictionary, so no one is skipped.
            if (isSetSelf == false && player == Self) continue;

            player.Active = visible;
        }
    }

	public void PlayerFaceTo(uint id, ushort degree)
    {
        PlayerData player = GetPlayer(id);
        if (player != null)
        {
            player.FaceTo(degree);
        }
    }

    public void PlayerChangeTitle(uint id, ushort titleID)
    {
        PlayerData player = GetPlayer(id);
        if (player != null)
        {
            player.ChangeTitle(titleID);
        }
    }

    public void PlayerChangeAppearance(sSceneMan sceneMan)
    {
        PlayerData player = GetPlayer(sceneMan.ManID);

        if (player != null)
        {
            player.ChangeAppearance(sceneMan);
            player.SetAppearanceData(sceneMan.WarriorAppearance);

            // Warriors are rebuilt for the new appearance only when the role is attached, not
            // reloading and meant to show them.
            if (player.isAttachToRole && !player.ReLoadingAppr && player.ShowWarrior)
            {
                player.ClearAllFollowWarrior();
                player.CreateAllFollowWarrior();
            }
        }
    }

    // 此处承载了整个主角加载完后的表现逻辑
    public void AfterCreateMainRole(PlayerData player)
    {
        mSelf = player;

        // The new-hand scene skips setting the facing and retargeting the camera; both branches
        // update speed and send LoadingComplete.
        if (NewHandBattle.isEnterNewHandScene(SceneSys.Inst.SceneID))
        {
            mSelf.UpdateSpeed();
            NotifyManager.Inst.Notify(EMainRoleAction.LoadingComplete);
        }
        else
        {
            mSelf.FaceTo(GPlayerData.Inst.face);
            // 更换摄像机
            SceneSys.Inst.SetCameraTarget(null, true);

            mSelf.UpdateSpeed();

            NotifyManager.Inst.Notify(EMainRoleAction.LoadingComplete);
        }
    }

    public bool CheckPlayerInDic(uint id)
    {
        return mPlayerDic.ContainsKey(id);
    }

    protected override void Init()
    {
        base.Init();

        mNullPlayer = new PlayerData(0, null);
        mPlayerDic = new Dictionary<uint, PlayerData>();

        // Registers for ESceneStatus so OnStateChange sees ExitScene.
        NotifyManager.Inst.Register(this);
    }

    protected override void OnDestroyInst()
    {
        // Unregisters only while NotifyManager still exists.
        if (NotifyManager.IsExist)
        {
            NotifyManager.Inst.UnRegister(this);
        }

        base.OnDestroyInst();
    }


    public void OnStateChange(ESceneStatus state)
    {
        // 当退出场景的时候
        if (state == ESceneStatus.ExitScene)
        {
            // Only the flag is reset; the count is overwritten when the next list arrives.
            mIsReceiveLoadPlayer = false;
        }
    }

    #region 成员变量
    private PlayerData mSelf; // 玩家自身。。。

    //玩家字典
    private Dictionary<uint, PlayerData> mPlayerDic;
    #endregion


    public override string ResName
    {
        get { return "PlayerManager"; }
    }

    #region 角色管理器
    /// <summary>
    /// Built in Awake with AfterCreateRole as its completion callback.
    /// </summary>
    PlayerGetterManager mRoleGetterManager; // 角色获取管理器，只能有一个
    #endregion
}
