/*
 * Routes main-scene touch input: a tap raycasts into the scene and either selects an NPC or
 * player, acts on the one already selected, or walks the player to tapped terrain, while a drag
 * moves the player relative to the camera. Nearby NPCs are gathered from RoleAction notifications
 * into a list that FindNearNpc and SwitchClick pick from, and each movement update reselects the
 * nearest one. The current choice lives in one SelectRole instance that is broadcast on each
 * Select. The resulting button, joystick and info-panel state goes into a sJoystickShowData whose
 * isDirty flag the UI reads and clears with ResetDirtyFlag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Snapshot of what the main UI should show for the joystick and selection panel; JoystickSys sets
/// isDirty whenever it changes a field.
/// </summary>
public struct sJoystickShowData
{
    public bool isDirty;

    public bool isActiveBtnVisible;
    public bool isSwitchBtnVisible;
    public bool isJoystickVisible;
    public bool isJoystickBGVisible;
    public bool isInviteBtnVisible;
    public bool isInfoBGVisible;
    public bool isInfoContentVisible;
    public string infoContent;
    public string infoSpriteName;
    public bool isInfoSpriteDirty;
    public Color infoColor;

    /// <summary>
    /// Resets to the hidden default with both dirty flags set, so the next reader redraws
    /// everything, sprite included.
    /// </summary>
    public void Clear()
    {
        this.isActiveBtnVisible = false;
        this.isSwitchBtnVisible = false;
        this.isJoystickVisible = false;
        this.isJoystickBGVisible = false;
        this.isInviteBtnVisible = false;
        this.isInfoBGVisible = false;
        this.isInfoContentVisible = false;
        this.infoContent = string.Empty;
        this.infoSpriteName = "bk125";
        this.isInfoSpriteDirty = true;
        this.isDirty = true;
        this.infoColor = GColor.Game_Color_0;
    }
}


/// <summary>
/// Mutable holder of the selected object and its kind; JoystickSys keeps a single instance and
/// passes that same reference to notifications and state handlers.
/// </summary>
public class SelectRole
{
    public SelectRole()
    {
        Clear();
    }

    public GameObject Selected
    {
        get;
        set;
    }

    public ESelectRoleKind SelectKind
    {
        get;
        set;
    }

    public void Clear()
    {
        this.Selected = null;
        this.SelectKind = ESelectRoleKind.None;
    }
}

public class JoystickSys : Singleton<JoystickSys>,
    IWatcher<RoleAction>,
    IWatcher<ESceneStatus>,
    IWatcher<sUpdateMove>
{

    /// <summary>
    /// mStartDrag is true between BeginDrag and StopDrag unless Drag cancels it; isReleaseDrag
    /// marks that the pointer-up ending a drag must not also count as a tap.
    /// </summary>
    private bool mStartDrag;
    private bool isReleaseDrag;

	//记录当前索引位置
	private int mCurrentListIndex;
    //当前屏幕上的npc
    private List<GameObject> mNearNpcList;

    /// <summary>
    /// Created once in Init and reused; Select overwrites its fields rather than replacing it.
    /// </summary>
    private SelectRole mLastSelect;
    private GameObject mTarget;

    private UI002_Main mMainUI;

    /// <summary>
    /// Changed in place by the handlers; because it is a struct, ShowData hands out a copy that
    /// readers cannot use to change it.
    /// </summary>
    private sJoystickShowData mShowData;


 
    public bool isDirty
    {
        get
        {
            return this.mShowData.isDirty;
        }   
    }

    public sJoystickShowData ShowData
    {
        get
        {
            return this.mShowData;
        }
    }

    public void UIReload()
    {
        this.mShowData.Clear();

    }

    public void ResetDirtyFlag()
    {
        mShowData.isDirty = false;
    }

    public bool StartDrag
    {
        get
        {
            return mStartDrag;
        }
    }

    protected override void Init()
    {
        this.mStartDrag = false;

		mCurrentListIndex = -1;
        mNearNpcList = new List<GameObject>();
        mLastSelect = new SelectRole();

        Singleton<NotifyManager>.Inst.Register(this as IWatcher<RoleAction>);
        Singleton<NotifyManager>.Inst.Register(this as IWatcher<ESceneStatus>);
        Singleton<NotifyManager>.Inst.Register(this as IWatcher<sUpdateMove>);


        // Handlers for ESelectRoleKind None, Player and Npc; OnPointerClick looks up the one for
        // the current SelectKind.
        this.mStateFunc = new EnumerateDelegate<ESelectRoleKind, System.Action<SelectRole>>(new System.Action<SelectRole>[] {
            DoStateNone,
            DoStatePlayer,
            DoStateNpc,
        });
    }

    protected override void OnDestroyInst()
    {
        this.mLastSelect = null;
        this.mNearNpcList.Clear();
        this.mNearNpcList = null;
        // Unregisters only while NotifyManager still exists.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister(this as IWatcher<RoleAction>);
            Singleton<NotifyManager>.Inst.UnRegister(this as IWatcher<ESceneStatus>);
            Singleton<NotifyManager>.Inst.UnRegister(this as IWatcher<sUpdateMove>);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (NewHandBattle.isNewHand == true)
        {
            return;
        }

	    // StopDrag sets this when a drag was running, so the click that ends a drag is swallowed
	    // once.
	    if (isReleaseDrag)
	    {
		    isReleaseDrag = false;
		    return;
	    }

        // The raycast may change the selection or start a move; afterwards the selection, new or
        // left from before, is broadcast again and its kind's handler refreshes the panel.
        OnRaycast(eventData);

        if( mLastSelect.Selected != null)
        {
            Select(mLastSelect.Selected,mLastSelect.SelectKind);

            this.mStateFunc.Action(mLastSelect.SelectKind)(mLastSelect);
        }
    }

    /// <summary>
    /// 测试摇杆
    /// </summary>
    public void BeginDrag(PointerEventData eventData)
    {
        if (NewHandBattle.isNewHand == true)
        {
            return;
        }
        mStartDrag = true;

        this.mShowData.isJoystickVisible = true;
        this.mShowData.isJoystickBGVisible = true;
        this.mShowData.isDirty = true;

		Singleton<NotifyManager>.Inst.Notify(EMainRoleAction.StartMoveToDirection);
	}

    public void Drag(Vector2 dir)
    {
        // While the player model is unattached or still updating, the drag is cancelled and stays
        // so until the next BeginDrag, and StopDrag then does not swallow the next click.
        if (MonoSingleton<PlayerManager>.Inst.Self.isAttachToRole == false)
		{
			mStartDrag = false;
			return;
        }

        if (MonoSingleton<PlayerManager>.Inst.Self.isUpdateModelEnd() == false)
		{
			mStartDrag = false;
			return;
		}

		if (mStartDrag)
        {
            OnMoveToDirection(dir);
        }
    }

    /// <summary>
    /// 查找当前位置最近的npc
    /// </summary>
    public void FindNearNpc()
    {
        //离我最近的npc
        if (mNearNpcList.Count > 0)
        {
            // Distances are measured on the XZ plane, ignoring height.
            Vector3 sourcePos = new Vector3(MonoSingleton<PlayerManager>.Inst.Self.Position.x, 0, MonoSingleton<PlayerManager>.Inst.Self.Position.z);

            Vector3 compare = Vector3.zero;

            // 0 stands for no candidate yet.
            float distDif = 0;

            // Walks backwards so RemoveAt of inactive entries does not skip the next one.
            for (int i = this.mNearNpcList.Count - 1; i >= 0; i--)
            {
                if (this.mNearNpcList[i].activeInHierarchy == false)
                {
                    this.mNearNpcList.RemoveAt(i);
                    continue;
                }

                compare = new Vector3(this.mNearNpcList[i].transform.position.x, 0, this.mNearNpcList[i].transform.position.z);

                float tmep = Vector3.Distance(sourcePos, compare);

                // Ties and closer NPCs replace the current pick, and each replacement selects and
                // notifies at once. Example: distances 5, 3, 4 at indices 0, 1, 2 are visited as
                // 4, 3, 5, selecting index 2 and then index 1.
                if (distDif == 0 || distDif >= tmep)
                {
                    distDif = tmep;
                    Select(this.mNearNpcList[i], ESelectRoleKind.Npc);
                    this.DoStateNpc(mLastSelect);
                }
            }
        }
    }

	public void StopDrag()
    {
		// Only a real drag arms the click swallow.
		if (mStartDrag)
        {
			isReleaseDrag = true;
        }
        mStartDrag = false;

        // Restores the main UI's bottom and top bars, forced to the hidden layout when the player
        // chose to hide them.
        if (MonoSingleton<UGUIManager>.Inst.TryGetUI<UI002_Main>(2, out this.mMainUI))
        {
            if (UI002_Main.hideByPlayer)
            {
                this.mMainUI.nowDownUIStatus = UI002_Main.ENowDownUI.Hide;

            }
            mMainUI.MoveDownUI(mMainUI.nowDownUIStatus);
            mMainUI.ShowTopUI(mMainUI.nowDownUIStatus);
        }

        mShowData.isJoystickVisible = false;
        mShowData.isJoystickBGVisible = false;
        mShowData.isDirty = true;
    }

    /// <summary>
    /// 屏幕NPC切换
    /// </summary>
    public void SwitchClick()
    {
        if (mNearNpcList.Count == 0)
        {
            return;
        }

		//当前索引+1
        ++mCurrentListIndex;
        // Wraps around: with 3 NPCs the index goes 0, 1, 2, 0; it starts at -1 so the first press
        // picks index 0, and an index left past a shrunken list restarts at 0.
        if(mCurrentListIndex >= mNearNpcList.Count)
        {
			mCurrentListIndex = 0;
        }

        Select(mNearNpcList[mCurrentListIndex], ESelectRoleKind.Npc);
        DoStateNpc(mLastSelect);
    }



    /// <summary>
    /// 点击“施法”按钮触发
    /// </summary>
    public void OnActiveClick()
    {
        SetAndTrigInputTarget(mLastSelect.Selected);
    }

    void OnMoveToDirection(Vector2 dir)
    {
        // Navigation is stopped on every drag update, even when the scene currently forbids
        // moving.
        MonoSingleton<PlayerManager>.Inst.Self.StopNavigation();
        if (GFunction.CanSceneMove() && mStartDrag)
        {
            DragMove(dir);
        }
    }

    void DragMove(Vector2 dir)
    {
        // Dead zone: drag vectors shorter than 10 (squared length under 100) are ignored.
        if(dir.sqrMagnitude < 100)
        {
            return;
        }

        float right = dir.x;
        float forward = dir.y;



        if (Camera.main)
        {
            // Camera forward is flattened onto the ground and normalized; right is forward turned
            // 90 degrees about Y, so forward (0,0,1) gives right (1,0,0).
            Vector3 dirForward = Camera.main.transform.TransformDirection(Vector3.forward);
            dirForward.y = 0;
            dirForward = dirForward.normalized;

            Vector3 dirRight = new Vector3(dirForward.z, 0, -dirForward.x);

            Singleton<GPlayerData>.Inst.ClearNavigationData();
            // Stored navigation is cleared first; the vector is not normalized, so its length
            // follows the drag: dir (30,40) with forward (0,0,1) gives (30,0,40).
            MonoSingleton<PlayerManager>.Inst.Self.MoveToDirection(dirRight * right + dirForward * forward);
        }
    }

	public SelectRole LastSelect
	{
		get
		{
			return mLastSelect;
		}
	}

    public GameObject Target
    {
        get
        {
            return mTarget;
        }
    }

    /// <summary>
    /// Updates the shared SelectRole in place and broadcasts that same instance; a null object with
    /// kind None clears the selection.
    /// </summary>
    public void Select(GameObject obj, ESelectRoleKind kind)
    {
        mTarget = null;
        this.mLastSelect.Selected = obj;
        this.mLastSelect.SelectKind = kind;
        Singleton<NotifyManager>.Inst.Notify(LastSelect);
    }

    public void SetAndTrigInputTarget(GameObject target)
    {
        if (target == null)
        {
            return;
        }

        MonoSingleton<PlayerManager>.Inst.Self.StopNavigation();

        // Approach distance is 2.5 by default, or the target's model radius plus 0.7, e.g. radius
        // 1.3 gives 2.0.
        float autoPathDistance = 2.5f;
        IModelRadius roleRadius = target.GetComponent<IModelRadius>();
        if (roleRadius != null)
        {
            autoPathDistance = roleRadius.ModelRadius + 0.7f;
        }

        // Checks run in the order device, picking point, NPC tag, Player tag; the first match
        // decides and the rest are skipped.
        DeviceData deviceData = target.GetComponent<DeviceData>();
        if (deviceData != null)
        {
            // Devices and picking points use their scene-data X, Y and index rather than the
            // object's transform.
            Singleton<GPlayerData>.Inst.MoveToTarget(MonoSingleton<SceneSys>.Inst.SceneID,
                deviceData.SceneData.X, deviceData.SceneData.Y, (byte)TouchDeviceType.Device,
                deviceData.SceneData.Index, autoPathDistance, null);

            return;
        }

        PickingData pickingData = target.GetComponent<PickingData>();
        if (pickingData != null)
        {
            Singleton<GPlayerData>.Inst.MoveToTarget(MonoSingleton<SceneSys>.Inst.SceneID,
                pickingData.SceneData.X, pickingData.SceneData.Y, (byte)TouchDeviceType.Picking,
                pickingData.SceneData.Index, autoPathDistance, null);

            return;
        }

        if ( target.CompareTag("TR_NPC") )
        {
            RoleController controller = target.GetComponent<RoleController>();

            if (controller == null)
            {
                return;
            }

            // The NPC id is cut to 16 bits; an id of 0 means no move.
            ushort roleid = (ushort)controller.appearance.Id;

            if ( roleid > 0 )
            {

                Singleton<GPlayerData>.Inst.MoveToTarget(MonoSingleton<SceneSys>.Inst.SceneID,
                      target.transform.position.x, target.transform.position.z, (byte)TouchDeviceType.TargetNPC,
                      roleid, autoPathDistance, null);


                return;
            }

        }
        else if (target.CompareTag("Player"))
        {
            RoleController controller = target.GetComponent<RoleController>();
            if (controller == null)
            {
                return;
            }

            // Players that are not enemies are ignored.
            if (!GFunction.CheckIsEnemy(ESelectRoleKind.Player, controller))
            {
                return;
            }


            uint roleid = controller.appearance.Id;

            if ( roleid > 0 )
            {
                // If the player manager handles the input for this role within 2.5, no path is
                // requested; otherwise the player paths to the target, passing its id.
                if(MonoSingleton<PlayerManager>.Inst.PlayerTrigInputEvent(roleid,2.5f))
                {
                    return;
                }

                Singleton<GPlayerData>.Inst.MoveToTarget(
                    MonoSingleton<SceneSys>.Inst.SceneID,
                    target.transform.position.x, target.transform.position.z,
                    (byte)TouchDeviceType.Player, 0, autoPathDistance, null, true, roleid);
                return;
            }
        }
    }

    /// <summary>
    /// 点击地面上的物体，获取其物体信息
    /// </summary>
    /// <param name="eventData">Event data.</param>
    void OnRaycast(PointerEventData eventData)
    {
        if (!GFunction.CanSceneMove())
        {
            return;
        }

        RaycastHit[] hits = null;// 点击到了哪些物体上： 角色，NPC，矿石，树木，怪物
        // A selected UI-layer object means the tap belongs to the interface, so the scene is not
        // hit.
        if ( EventSystem.current.currentSelectedGameObject != null &&  EventSystem.current.currentSelectedGameObject.layer == LayerMask.NameToLayer("UI") )
        {
            mTarget = null;
            return;
        }

        //撞击模型处理过程
        hits = GetRayCastHit(eventData.pointerCurrentRaycast.screenPosition);

        if (hits == null)
        {
            return;
        }

        HandleRaycast(hits);
    }

    /// <summary>
    /// 分析RayCast所选取的物体逻辑流程
    /// </summary>
    /// <param name="hits">Hits.</param>
    void HandleRaycast(RaycastHit[] hits)
    {
        // Hits arrive nearest first; the first hit with a handled tag decides and the loop stops.
        for (int num = 0; num < hits.Length; num++)
        {
            // A hit on the object already selected is a second tap: NPCs are acted on, players
            // only in a PK scene, and other tags fall through to the next hit.
            if (LastSelect != null && LastSelect.Selected == hits[num].collider.gameObject)
            {
                if (hits[num].collider.CompareTag("TR_NPC"))
                {
                    SetAndTrigInputTarget(LastSelect.Selected);
                }
                else if (hits[num].collider.CompareTag("Player"))
                {

                    //判断是否PK地图
                    if (MonoSingleton<SceneSys>.Inst.isPKscene)
                    {

                        SetAndTrigInputTarget(LastSelect.Selected);
                    }

                }
                else
                {
                    continue;
                }

                break;
            }

            if (hits[num].collider.CompareTag("TR_NPC"))
            {
                Select(hits[num].collider.gameObject, ESelectRoleKind.Npc);
                break;
            }
            else if (hits[num].collider.CompareTag("Player"))
            {
                // The player's own object is never selected, but it still ends the loop, so
                // anything behind it is ignored.
                if (hits[num].collider.gameObject != MonoSingleton<PlayerManager>.Inst.Self.gameObject)
                {
                    Select(hits[num].collider.gameObject, ESelectRoleKind.Player);
                }

                break;
            }
            else if (hits[num].collider.CompareTag("TR_COLLIDER"))
            {
                // TR_COLLIDER objects point to their role through RefOfRolecontroller; a tap
                // selects that role as an NPC, and a tap when it is already selected acts on it.
                RefOfRolecontroller data = hits[num].collider.gameObject.GetComponent<RefOfRolecontroller>();

                if (data != null)
                {
                    if (LastSelect.Selected == null)
                    {
                        Select(data.Ref.gameObject, ESelectRoleKind.Npc);
                    }
                    else if (LastSelect.Selected == data.Ref.gameObject)
                    {
                        SetAndTrigInputTarget(LastSelect.Selected);
                    }
                    else
                    {
                        Select(data.Ref.gameObject, ESelectRoleKind.Npc);
                    }
                }

                break;
            }
            else if ( hits[num].collider.isTrigger == false && hits[num].collider.CompareTag("Terrain") )
            {
                // Only non-trigger terrain counts; navigation stops and the player walks to the
                // hit point.
                MonoSingleton<PlayerManager>.Inst.Self.StopNavigation();
                Singleton<NotifyManager>.Inst.Notify(EMainRoleAction.StartMove);
                MonoSingleton<PlayerManager>.Inst.Self.Move(hits[num].point.x, hits[num].point.z, canwalk: false, isSendMsg: false);
                break;
            }
        }
    }

    RaycastHit[] GetRayCastHit(Vector3 screenposition)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenposition);


        //撞击模型处理过程

        RaycastHit[] hits;
        hits = Physics.RaycastAll(ray);

        // Sorted by ascending distance so HandleRaycast sees the nearest hit first.
        System.Array.Sort(hits, Compare);

        return hits;
    }

    /// <summary>
    /// Orders hits by distance: negative when a is nearer, 0 when equal.
    /// </summary>
    int Compare(RaycastHit a, RaycastHit b)
    {
        if (a.distance == b.distance)
        {
            return 0;
        }
        else if (a.distance > b.distance)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    #region 状态机
    private EnumerateDelegate<ESelectRoleKind, System.Action<SelectRole>> mStateFunc;

    /// <summary>
    /// Hides the action, switch and invite buttons; the info panel is handled separately by
    /// ShowRoleInfo.
    /// </summary>
    private void DoStateNone(SelectRole state)
    {
        this.mShowData.isActiveBtnVisible = false;
        this.mShowData.isSwitchBtnVisible = false;
        this.mShowData.isInviteBtnVisible = false;
        this.mShowData.isDirty = true;
    }

    private void DoStatePlayer(SelectRole state)
    {
        // Selecting oneself changes nothing; another player gets the info panel and invite button,
        // and InfoSys is asked for that role.
        if (state.Selected != MonoSingleton<PlayerManager>.Inst.Self.gameObject)
        {
            ShowRoleInfo(state.Selected, true);
            this.mShowData.isInviteBtnVisible = true;
            this.mShowData.isDirty = true;

            Singleton<InfoSys>.Inst.GetRole(state);
        }
    }

    private void DoStateNpc(SelectRole state)
    {
        ShowRoleInfo(state.Selected, true);
        this.mShowData.isInviteBtnVisible = true;
        this.mShowData.isDirty = true;
    }

    #endregion

    /// <summary>
    /// The kind is read from mLastSelect, not from role, so Select must run first; role is
    /// dereferenced only when isShow is true, which lets callers pass null to hide.
    /// </summary>
    private void ShowRoleInfo(GameObject role, bool isShow)
    {
        mShowData.isInfoBGVisible = isShow;
        mShowData.isInfoContentVisible = isShow;

        if (isShow)
        {
            // NPCs, and players in a PK scene, pick sprite and color by CheckIsEnemy; any other
            // player gets the neutral pair.
            if (this.mLastSelect.SelectKind == ESelectRoleKind.Npc)
            {
                if (GFunction.CheckIsEnemy(this.mLastSelect.SelectKind, role.GetComponent<RoleController>()))
                {
                    this.mShowData.infoSpriteName = "bk088";
                    this.mShowData.infoColor = GColor.Game_Color_36;
                }
                else
                {
                    this.mShowData.infoSpriteName = "bk222";
                    this.mShowData.infoColor = GColor.Game_Color_0;
                }
            }
            else if (MonoSingleton<SceneSys>.Inst.isPKscene)
            {

                if (GFunction.CheckIsEnemy(this.mLastSelect.SelectKind, role.GetComponent<RoleController>()))
                {
                    this.mShowData.infoSpriteName = "bk088";
                    this.mShowData.infoColor = GColor.Game_Color_36;
                }
                else
                {
                    this.mShowData.infoSpriteName = "bk125";
                    this.mShowData.infoColor = GColor.Game_Color_0;
                }

            }
            else
            {

                this.mShowData.infoSpriteName = "bk125";
                this.mShowData.infoColor = GColor.Game_Color_0;
            }

            IHUD iHud = role.GetComponent<IHUD>();
            // Without an IHUD the previous name text stays.
            if (iHud != null)
            {
                this.mShowData.infoContent = iHud.GetNameOnHUD();
            }

            this.mShowData.isInfoSpriteDirty = true;
        }
        else
        {
            this.mShowData.infoContent = string.Empty;
        }

        this.mShowData.isDirty = true;
    }

    /// <summary>
    /// FromScene 消息通知适配接口
    /// </summary>
    /// <param name="state">State.</param>
    public void OnStateChange(ESceneStatus state)
    {
        // Leaving the scene drops every remembered NPC and clears the selection and panel.
        if (state == ESceneStatus.ExitScene)
        {
            mNearNpcList.Clear();

            Select(null, ESelectRoleKind.None);
            ShowRoleInfo(null, false);
            DoStateNone(mLastSelect);
        }
    }

    public void OnStateChange(RoleAction state)
    {
        // Notifications during a tween show or before the scene finishes loading are ignored.
        if (Singleton<TSM_EventManager>.Inst.InTweenShow)
        {
            return;
        }
        if (MonoSingleton<SceneSys>.Inst == null || MonoSingleton<SceneSys>.Inst.IsLoadingComplete == false)
        {
            return;
        }
        switch (state.RoleAct)
        {
            case ERoleAction.OnInvisible:
                {
                    // When the selected role vanishes, the selection is cleared and FindNearNpc
                    // picks the nearest remaining NPC, if any.
                    mNearNpcList.Remove(state.Role);
                    if (this.mLastSelect.Selected == state.Role)
                    {
                        Select(null, ESelectRoleKind.None);
                        ShowRoleInfo(state.Role, false);
                        DoStateNone(mLastSelect);
                        this.mShowData.isInviteBtnVisible = false;
                        this.mShowData.isDirty = true;
                        FindNearNpc();
                    }
                    break;
                }
            case ERoleAction.HitNpc:
                {
                    // Only active NPCs are added, and never twice.
                    if(state.Role.activeInHierarchy==false)
                    {
                        return;
                    }

                    if (mNearNpcList.Contains(state.Role) == false)
                    {
                        mNearNpcList.Add(state.Role);
                    }
                    break;
                }
            case ERoleAction.NpcLeave:
                {
                    mNearNpcList.Remove(state.Role);
                    if (this.mLastSelect.Selected == state.Role)
                    {
                        Select(null, ESelectRoleKind.None);
                        ShowRoleInfo(state.Role, false);
                        DoStateNone(mLastSelect);
                        this.mShowData.isInviteBtnVisible = false;
                        this.mShowData.isDirty = true;
                        FindNearNpc();
                    }
                    break;
                }
                
            case ERoleAction.PlayerEnter:
                {
                // A returning selected player gets its panel again.
                if (this.mLastSelect.Selected == state.Role)
                {
                        this.DoStatePlayer(mLastSelect);
                }
                break;
            }
                
            case ERoleAction.PlayerLeave:
                // Same reset as for an NPC leaving, but the NPC list is left alone.
                if (this.mLastSelect.Selected == state.Role)
                {
                    Select(null, ESelectRoleKind.None);
                    ShowRoleInfo(state.Role, false);
                    DoStateNone(mLastSelect);
                    this.mShowData.isInviteBtnVisible = false;
                    this.mShowData.isDirty = true;
                    FindNearNpc();
                }
                break;
        }
    }

    /// <summary>
    /// 人物信息切换事件
    /// </summary>
    public void InfoClick()
    {
        // Enemy players in a PK scene are acted on through OnActiveClick, unless
        // BufSys.CheckHasNoPK is true, in which case a dialog asks first and its second button
        // runs OpenPKEvent; other players are inspected through InfoSys.nowRole. NPCs are acted
        // on; no selection does nothing.
        if (mLastSelect.SelectKind == ESelectRoleKind.Player)
        {

            if (MonoSingleton<SceneSys>.Inst.isPKscene)
            {
                if (GFunction.CheckIsEnemy(ESelectRoleKind.Player, mLastSelect.Selected.GetComponent<RoleController>()))
                {
                    if (Singleton<BufSys>.Inst.CheckHasNoPK())
                    {
                        Singleton<GMessage>.Inst.ShowMessageBox(GText.Get(68592),
                            GText.Get(21678), null, 0,
                            null, 0, string.Empty,
                            OpenPKEvent, 0, string.Empty);
                    }
                    else
                    {
                        this.OnActiveClick();

                    }

                }
                else
                {
                    //Inspect the movements of Role from Active Model.

                    Singleton<InfoSys>.Inst.GetRoleInfoInModel(InfoSys.EInfo_Source.FromModel, Singleton<InfoSys>.Inst.nowRole.Selected);


                }
            }
            else
            {
                //Inspect the movements of Role from Active Model.

                Singleton<InfoSys>.Inst.GetRoleInfoInModel(InfoSys.EInfo_Source.FromModel, Singleton<InfoSys>.Inst.nowRole.Selected);
            }
        }
        else if (mLastSelect.SelectKind == ESelectRoleKind.Npc)
        {

            OnActiveClick();
        }
    }


    private void OpenPKEvent( GameObject Obj, int Num)
    {
        this.OnActiveClick();
    }

    public void OnStateChange(sUpdateMove state)
    {
        // Runs on every movement update, so while any active NPC is listed the selection snaps to
        // the nearest one, replacing a selected player.
        FindNearNpc();
    }

}
