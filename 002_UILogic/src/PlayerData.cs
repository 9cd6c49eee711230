using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One player in the scene: its id, looks and state, and the role that shows it once the role
/// factory has built it. Moves walk the role over the frames; before the role exists they only
/// move the stored position.
/// </summary>
public class PlayerData
{
    /// <summary>The speed percent a move uses when the server names none (PlayerManager.PlayerMove).</summary>
    private const int BASE_SPEED_PERCENT = 500;

    private uint mManID;
    private sWarriorAppearanceData[] mAppearanceData;
    private Appearance mAppearance;
    private RoleController mRole;
    private Vector3 mPosition;
    private Quaternion mRotation = Quaternion.identity;
    private bool mActive = true;
    private byte mStatus;
    private int mSpeedPercent = BASE_SPEED_PERCENT;
    private float mSpeed;
    private int mMoveVersion;
    private Action<bool> mNavEnd;

    public bool ShowWarrior;
    public uint TitleID;
    public bool isMoving;
    public bool isNavigation;
    public bool isCreatFollowWarrior;
    public bool ReLoadingAppr;

    public PlayerData(uint manID, sWarriorAppearanceData[] appearanceData)
    {
        mManID = manID;
        mAppearanceData = appearanceData;
    }

    public uint ManID { get { return mManID; } }

    public RoleController RoleController { get { return mRole; } }

    public bool isAttachToRole { get { return mRole != null; } }

    /// <summary>The role's model is loaded.</summary>
    public bool isAttachToModel { get { return mRole != null && mRole.modelController != null; } }

    public bool isUpdateModelEnd()
    {
        return isAttachToModel && !ReLoadingAppr;
    }

    public GameObject gameObject { get { return mRole != null ? mRole.gameObject : null; } }

    public Transform transform { get { return mRole != null ? mRole.transform : null; } }

    public Vector3 Position
    {
        get { return mRole != null ? mRole.transform.position : mPosition; }
    }

    public bool Active
    {
        get { return mActive; }
        set
        {
            mActive = value;
            if (mRole != null)
                mRole.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Asks the role factory for this player's role; AttatchToRole takes it when it is built.
    /// </summary>
    public void BuildRoleControl(sSceneMan sceneMan)
    {
        BuildRole(sceneMan, false);
    }

    public void BuildNewHandRoleControl(sSceneMan sceneMan)
    {
        BuildRole(sceneMan, true);
    }

    private void BuildRole(sSceneMan sceneMan, bool isNewHand)
    {
        SetSceneMan(sceneMan);
        mPosition = new Vector3(sceneMan.X, 0f, sceneMan.Z);
        MonoSingleton<PlayerManager>.Inst.CreateRole(mAppearance, mPosition, mRotation, mActive, isNewHand, mManID);
    }

    private void SetSceneMan(sSceneMan sceneMan)
    {
        mAppearance = new Appearance(sceneMan.ManID, (EGender)sceneMan.Sex, ECareer.Assassin);
        mAppearance.name = sceneMan.Name;
        mAppearance.guildName = sceneMan.GuildName;
        mAppearance.guildKind = sceneMan.GuildKind;
        TitleID = sceneMan.TitleID;
        // The player's own title is the one the titles page (UI036) wears or takes off (ArchSys is
        // made with UI002, which its Init draws on).
        if (sceneMan.ManID == Singleton<GPlayerData>.Inst.ManID && Singleton<ArchSys>.IsExist)
            Singleton<ArchSys>.Inst.GetTitleID(sceneMan);
        mAppearanceData = sceneMan.WarriorAppearance;
    }

    /// <summary>
    /// Takes the built role, puts it where the player stands and, for the local player, hands over
    /// to PlayerManager.AfterCreateMainRole.
    /// </summary>
    public void AttatchToRole(PlayerGetter getter)
    {
        mRole = getter.Role;
        if (mRole == null)
            return;
        mRole.isPlayer = true;
        mRole.transform.position = mPosition;
        mRole.transform.rotation = mRotation;
        mRole.gameObject.SetActive(mActive);
        ReLoadingAppr = false;
        UpdateSpeed();
        if (mManID == Singleton<GPlayerData>.Inst.ManID)
            MonoSingleton<PlayerManager>.Inst.AfterCreateMainRole(this);
    }

    /// <summary>
    /// New looks from the server; the role shows them after it reloads.
    /// </summary>
    public void ChangeAppearance(sSceneMan sceneMan)
    {
        SetSceneMan(sceneMan);
        if (mRole != null)
        {
            ReLoadingAppr = true;
            mRole.appearance = mAppearance;
            ReLoadingAppr = false;
        }
    }

    public void SetAppearanceData(sWarriorAppearanceData[] appearanceData)
    {
        mAppearanceData = appearanceData;
    }

    /// <summary>
    /// Marks the player's warriors as following it; they are built only for a player that has some.
    /// </summary>
    public void CreateAllFollowWarrior()
    {
        isCreatFollowWarrior = mAppearanceData != null && mAppearanceData.Length > 0;
    }

    public void ClearAllFollowWarrior()
    {
        isCreatFollowWarrior = false;
    }

    public void ChangeStatus(byte status)
    {
        mStatus = status;
    }

    public void ChangeTitle(ushort titleID)
    {
        TitleID = titleID;
    }

    public void ChangeSpeedPercent(int speedPercent)
    {
        mSpeedPercent = speedPercent;
        UpdateSpeed();
    }

    /// <summary>
    /// Walking speed: the looks' move speed (a role's is GConst.Role_WalkSpeed) scaled by the
    /// speed percent (500 is the base).
    /// </summary>
    public void UpdateSpeed()
    {
        float baseSpeed = mAppearance != null && mAppearance.moveSpeed > 0f ? mAppearance.moveSpeed : GConst.Role_WalkSpeed;
        mSpeed = baseSpeed * mSpeedPercent / BASE_SPEED_PERCENT;
    }

    /// <summary>
    /// Turns the player to face a direction in degrees.
    /// </summary>
    public void FaceTo(ushort degree)
    {
        mRotation = Quaternion.Euler(0f, degree, 0f);
        if (mRole != null)
            mRole.transform.rotation = mRotation;
    }

    /// <summary>
    /// Walks to (x, z), or with canwalk false puts the player there at once. isSendMsg tells a move
    /// the local player makes from one the server reports; both move the same way here.
    /// </summary>
    public void Move(float x, float z, bool canwalk = true, bool isSendMsg = true)
    {
        Vector3 target = new Vector3(x, Position.y, z);
        if (!canwalk || mRole == null || mSpeed <= 0f)
        {
            StopMove();
            SetPosition(target);
            return;
        }
        StartWalk(target, 0f, null);
    }

    /// <summary>
    /// One joystick step along a direction.
    /// </summary>
    public void MoveToDirection(Vector3 direction)
    {
        if (direction == Vector3.zero)
            return;
        Vector3 target = Position + direction.normalized * Mathf.Max(mSpeed * Time.deltaTime, 0f);
        if (mRole != null)
            mRole.transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));
        SetPosition(target);
    }

    /// <summary>
    /// Walks toward a point of the scene until within trigDist of it. endEvent hears true on
    /// arrival and false when the walk is stopped or replaced first.
    /// </summary>
    public void MoveToTarget(ushort sceneID, Vector3 target, float trigDist, Action<bool> endEvent)
    {
        StartWalk(new Vector3(target.x, Position.y, target.z), trigDist, () => EndNavigation(true));
        // A target already within trigDist is reached during StartWalk's first step, before the
        // end is kept: it hears of the arrival at once.
        if (!isMoving)
        {
            if (endEvent != null)
                endEvent(true);
            return;
        }
        isNavigation = true;
        mNavEnd = endEvent;
    }

    public void StopMove()
    {
        mMoveVersion++;
        isMoving = false;
        EndNavigation(false);
    }

    private void EndNavigation(bool isArrived)
    {
        isNavigation = false;
        Action<bool> end = mNavEnd;
        mNavEnd = null;
        if (end != null)
            end(isArrived);
    }

    public void StopNavigation()
    {
        StopMove();
    }

    /// <summary>
    /// Puts the player at (x, z) at once; a face of 0xffffffff keeps the direction.
    /// </summary>
    public void Teleport(float x, float z, uint face, EObjectTeleport kind, bool autoplay)
    {
        StopNavigation();
        SetPosition(new Vector3(x, Position.y, z));
        if (face != 0xffffffff)
            FaceTo((ushort)face);
    }

    /// <summary>
    /// The local player is close enough to this player to act on it.
    /// </summary>
    public bool TrigInput(float distance)
    {
        PlayerData self = MonoSingleton<PlayerManager>.Inst.Self;
        if (self == null || self == this)
            return false;
        Vector3 offset = self.Position - Position;
        offset.y = 0f;
        return offset.magnitude <= distance;
    }

    /// <summary>
    /// Stops moving and hands the role back to the factory.
    /// </summary>
    public void Clear()
    {
        StopNavigation();
        isCreatFollowWarrior = false;
        if (mRole != null)
        {
            mPosition = mRole.transform.position;
            RoleFactory.Inst.Return(mRole);
            mRole = null;
        }
    }

    private void SetPosition(Vector3 position)
    {
        mPosition = position;
        if (mRole != null)
            mRole.transform.position = position;
    }

    private void StartWalk(Vector3 target, float stopDist, Action arrived)
    {
        StopMove();
        isMoving = true;
        CoroutineMgr.StartCoroutineEx(Walk(mMoveVersion, target, stopDist, arrived));
    }

    private IEnumerator Walk(int version, Vector3 target, float stopDist, Action arrived)
    {
        while (version == mMoveVersion)
        {
            Vector3 offset = target - Position;
            offset.y = 0f;
            float left = offset.magnitude - stopDist;
            float step = mSpeed * Time.deltaTime;
            if (left <= step || mSpeed <= 0f)
            {
                if (left > 0f)
                    SetPosition(Position + offset.normalized * left);
                isMoving = false;
                mMoveVersion++;
                if (arrived != null)
                    arrived();
                yield break;
            }
            if (mRole != null)
                mRole.transform.rotation = Quaternion.LookRotation(offset);
            SetPosition(Position + offset.normalized * step);
            yield return null;
        }
    }
}
