/*
 * A singleton that builds role objects. Init prepares a root object, a shared placeholder role and
 * a pool of 100 RoleController instances, then registers one creator coroutine per creation type.
 * CreateRole picks the creator for a type and runs it through CoroutineMgr. Each pooled creator
 * takes a controller from the pool, stores it on the getter, sets tag, name, kind, parent and
 * pose, waits for DoStart and then invokes the getter's callback. Return puts controllers back in
 * the pool, except the shared placeholder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ResourceManagement;

public class RoleFactory : MonoSingleton<RoleFactory>
{
	#region member
	/// <summary>
	/// The pool is created with this many controllers, each built from the empty-role template.
	/// </summary>
	private const int INIT_POOL_NUM = 100;	//缓存池大小

    private GameObject mRoleRoot;
    /// <summary>
    /// Template object that the pool clones; its controller also serves as the placeholder handed
    /// out by CreateEmpty.
    /// </summary>
    private GameObject mEmptyRole;
	/// <summary>
	/// Shared placeholder controller. It never enters the pool, so Return skips it and every empty
	/// request receives this same instance.
	/// </summary>
	private RoleController mEmptyController;
    /// <summary>
    /// Maps a creation type to its creator coroutine. It is filled in Init from an ordered array of
    /// creators, so CreateRole works only after Init, and reordering that array changes which
    /// creator a type gets.
    /// </summary>
    private EnumerateDelegate<eCreateType, RoleFac> mFac;
	private MonoBehaviourPool<RoleController> mRolePool;
	#endregion

	#region constructor
	public RoleFactory() { }
    public void DoNothing() { }
	#endregion

	#region method
	protected override void Init()
    {
        // The object takes the ResName value, "RoleFactory".
        name = ResName;

        //挂在角色
        mRoleRoot = new GameObject("RoleRoot");
        mRoleRoot.transform.localPosition = Vector3.zero;
        mRoleRoot.transform.localRotation = Quaternion.identity;
        mRoleRoot.transform.localScale = Vector3.one;
        // SetParent keeps the world pose by default, so the root stays at the world origin with
        // unit scale instead of taking on the factory's transform.
        mRoleRoot.transform.SetParent(gameObject.transform);

        //无效角色
        mEmptyRole = RoleController.MakePrefab();

        //实例化缓存角色
        mEmptyRole.transform.SetParent(mRoleRoot.transform);
        // Once the template is parented, its local pose is reset so it sits exactly at the role
        // root's origin.
        mEmptyRole.transform.localPosition = Vector3.zero;
        mEmptyRole.transform.localRotation = Quaternion.identity;
        mEmptyRole.transform.localScale = Vector3.one;
        // This template controller is the one that CreateEmpty assigns to every empty request.
        mEmptyController = mEmptyRole.GetComponent<RoleController>();

		//角色缓存
        mRolePool = new MonoBehaviourPool<RoleController>(mRoleRoot.transform,
                                                          INIT_POOL_NUM,
                                                          mEmptyRole,
                                                          Vector3.zero,
                                                          Quaternion.identity);

        // Keeps the factory, its role root and all pooled roles alive across scene loads, since
        // they are all children of this object.
        DontDestroyOnLoad(gameObject);
        //创建枚举
        mFac = new EnumerateDelegate<eCreateType, RoleFac>(new RoleFac[] 
                {
                    CreateEmpty,
                    CreatePlayer,
                    CreateNpc,
                    CreateGrowNpc,
                    CreateBattleRole,
                    CreateFollowNpc,
                    CreatePassenger,
                    CreatePicking,
                    CreateBattlePet
                });
    }

    /// <summary>创建角色</summary>
    public void CreateRole(eCreateType type, RoleGetter getter, GameObject root = null)
    {
        // A null root parents the new role under the factory's own role root.
        if (root == null)
        {
            root = mRoleRoot;
        }

        // mFac.Action(type) gives the creator for this type, and CoroutineMgr runs the coroutine
        // it returns. The getter's callback fires only when that coroutine finishes.
        CoroutineMgr.StartCoroutineEx(mFac.Action(type)(root, getter));
    }

    public RoleController CreateRole(eCreateType type, Appearance appr, Vector3 pos, Quaternion rot, GameObject root = null)
    {
        // This getter has no callback, so nothing is notified on completion and no manager tracks
        // it.
        RoleGetter getter = new RoleGetter(appr, pos, rot, true, null);
        CreateRole(type, getter, root);
        // Each creator assigns Role before its first yield. This therefore returns the controller
        // only if the coroutine has reached that point by the time CreateRole returns; otherwise
        // it returns null.
        return getter.Role;
    }

    #region 创建角色

    private IEnumerator CreateEmpty(GameObject root, RoleGetter getter)
    {
        // No pool object is taken here: every empty request shares the placeholder controller, and
        // the callback runs at once without waiting for any start-up.
        getter.Role = mEmptyController;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }

        yield break;
    }
    /// <summary>
    /// Player creator. The role is snapped to the floor, marked as the local player when its
    /// appearance Id equals GPlayerData's ManID, and hidden while a tween show is running.
    /// </summary>
    private IEnumerator CreatePlayer(GameObject root, RoleGetter getter)
    {
        //使用缓存
        var roleController = mRolePool.GetObject();
        // Role is set before any yield, so the getter owns the controller while it loads, and
        // returning the getter also returns this controller.
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "Player";
        // The name is the appearance Id followed by the tag; for example, Id 1001 gives
        // "1001(Player)".
        roleObject.name = string.Format("{0}({1})", getter.Appearance.Id, roleObject.tag);
        roleController.kind = EObject.Player;
        roleController.isPlayer = getter.Appearance.Id == GPlayerData.Inst.ManID;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        // The floor helper is called without a second argument here, unlike in the NPC creators.
        roleController.transform.position = GFunction.GetFloorPosition(getter.Position);
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = false;

        bool visible = !TSM_EventManager.Inst.InTweenShow;
        // The local player draws its HUD on the front layer; other players draw theirs on the
        // middle layer.
        EHUDLayer layer = roleController.isPlayer? EHUDLayer.FrontHUD : EHUDLayer.MiddleHUD;
        // The callback waits until DoStart completes, so it always receives a started role.
        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, visible, layer)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }
    /// <summary>
    /// NPC creator. The role is tagged TR_NPC, snapped to the floor and started with false as
    /// DoStart's second argument, unlike the follow NPC and picking creators.
    /// </summary>
    private IEnumerator CreateNpc(GameObject root, RoleGetter getter)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "TR_NPC";
        roleObject.name = string.Format("{0}({1})", getter.Appearance.Id, roleObject.tag);
        roleController.kind = EObject.Npc;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        // The second argument is the smaller of the appearance radius and half the appearance
        // height; for example, radius 0.6 and height 1.0 give min(0.6, 0.5) = 0.5.
        roleController.transform.position = GFunction.GetFloorPosition(getter.Position, 
            Mathf.Min(getter.Appearance.radius, 0.5f * getter.Appearance.height));
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = false;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, false, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }
    /// <summary>
    /// Same setup as CreateNpc, except that showApproach is true and DoStart receives true for both
    /// its first and second arguments.
    /// </summary>
    private IEnumerator CreateGrowNpc(GameObject root, RoleGetter getter)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "TR_NPC";
        roleObject.name = string.Format("{0}({1})", getter.Appearance.Id, roleObject.tag);
        roleController.kind = EObject.Npc;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        roleController.transform.position = GFunction.GetFloorPosition(getter.Position,
            Mathf.Min(getter.Appearance.radius, 0.5f * getter.Appearance.height));
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = true;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(true, true, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }
    /// <summary>
    /// Battle creator. There is no floor snapping, gravity is off and isBattleRole is set, so the
    /// role stays exactly at the getter's position.
    /// </summary>
    private IEnumerator CreateBattleRole(GameObject root, RoleGetter getter)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "Player";
        roleObject.name = string.Format("{0}({1})", getter.Appearance.Id, roleObject.tag);
        roleController.isBattleRole = true;
        roleController.gravityActive = false;
        roleController.kind = EObject.Player;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        roleController.transform.position = getter.Position;
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = false;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, true, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }

    /// <summary>
    /// Same as CreateNpc except that DoStart gets true as its second argument. Despite the null
    /// default, a getter is required, because its Role and Appearance are used immediately.
    /// </summary>
    private IEnumerator CreateFollowNpc(GameObject root, RoleGetter getter = null)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "TR_NPC";
        roleObject.name = string.Format("{0}({1})", getter.Appearance.Id, roleObject.tag);
        roleController.kind = EObject.Npc;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        roleController.transform.position = GFunction.GetFloorPosition(getter.Position,
            Mathf.Min(getter.Appearance.radius, 0.5f * getter.Appearance.height));
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = false;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, true, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }

    /// <summary>
    /// Passenger creator. The role is untagged, has kind None, is named after the appearance name
    /// and is moved to layer 9, with the same floor snapping as the NPC creators.
    /// </summary>
    private IEnumerator CreatePassenger(GameObject root, RoleGetter getter = null)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "Untagged";
        roleObject.name = getter.Appearance.name;
        roleController.kind = EObject.None;
        roleController.gameObject.layer = 9;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        roleController.transform.position = GFunction.GetFloorPosition(getter.Position,
            Mathf.Min(getter.Appearance.radius, 0.5f * getter.Appearance.height));
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = false;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, true, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }

    /// <summary>
    /// Picking creator; its setup is identical to CreateFollowNpc.
    /// </summary>
    private IEnumerator CreatePicking(GameObject root, RoleGetter getter)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "TR_NPC";
        roleObject.name = string.Format("{0}({1})", getter.Appearance.Id, roleObject.tag);
        roleController.kind = EObject.Npc;
        roleController.appearance = getter.Appearance;
        roleController.transform.SetParent(root.transform);
        roleController.transform.position = GFunction.GetFloorPosition(getter.Position,
            Mathf.Min(getter.Appearance.radius, 0.5f * getter.Appearance.height));
        roleController.transform.localRotation = getter.Rotation;
        roleController.transform.localScale = Vector3.one;
        roleController.showApproach = false;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, true, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }

    /// <summary>
    /// Battle pet creator. Position and gravity are handled as in CreateBattleRole, but the role is
    /// untagged, has kind None and takes its scale from the getter.
    /// </summary>
    private System.Collections.IEnumerator CreateBattlePet(GameObject root, RoleGetter getter)
    {
        var roleController = mRolePool.GetObject();
        getter.Role = roleController;

        var roleObject = roleController.gameObject;

        roleObject.tag = "Untagged";
        roleObject.name = getter.Appearance.name;
        roleController.kind = EObject.None;
        roleController.isBattleRole = true;
        roleController.appearance = getter.Appearance;
        roleController.gravityActive = false;
        roleController.transform.SetParent(root.transform);
        roleController.transform.position = getter.Position;
        roleController.transform.localRotation = getter.Rotation;

        // Only a BattlePetGetter carries a scale. Any other getter gets unit scale, so this
        // creator also accepts plain getters.
        var petGetter = getter as BattlePetGetter;
        if (petGetter != null)
        {
            roleController.transform.localScale = petGetter.Scale;
        }
        else
        {
            roleController.transform.localScale = Vector3.one;
        }
        roleController.showApproach = false;

        yield return CoroutineMgr.StartCoroutineEx(roleController.DoStart(false, true, EHUDLayer.BaseHUD)).coroutine;

        if (getter.AfterCreateRole != null)
        {
            getter.AfterCreateRole(getter);
        }
    }

    #endregion

    /// <summary>回收</summary>
    public void Return(RoleController role)
    {
        // The shared placeholder never enters the pool, so returning it, or a getter that holds
        // it, does nothing.
        if (role != mEmptyController)
        {
            mRolePool.PoolObject(role);
        }
        role = null;
    }
    /// <summary>
    /// A null getter, or a getter without a Role, is ignored. After the controller is pooled, Role
    /// is still set on the getter.
    /// </summary>
    public void Return(RoleGetter getter)
    {
        if (getter != null && getter.Role != null)
        {
            Return(getter.Role);
        }
    }

    #endregion

    #region property
    /// <summary>
    /// Init also uses this value as the GameObject name.
    /// </summary>
    public override string ResName
    {
        get { return "RoleFactory"; }
    }
    #endregion
}
