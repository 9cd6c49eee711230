/*
 * Keeps the local player's map position, built from the world x and z, and their heading for the
 * map UI, and updates them from scene-loaded and movement notifications. Init seeds the position
 * and registers for both notifications, and OnDestroyInst unregisters them. The map scale is held
 * here and returned as a uniform vector.
 */
using UnityEngine;

public class LocalMapSys : Singleton<LocalMapSys>, IWatcher<ESceneStatus>, IWatcher<sUpdateMove>
{
    public const int WorldMapSize = 200;

    #region Property
    public string SceneName
    {
        get
        {
            return GFunction.GetSceneName(Singleton<GPlayerData>.Inst.LocalSceneID);
        }
    }

    public Vector2 MapPlayerPos
    {
        get { return mPlayerPos; }
    }

    public float MapPlayerRotation
    {
        get { return mPlayerRotation; }
    }

    public float MapScale
    {
        get { return mMapScale; }
        set { mMapScale = value; }
    }

    public EMapAssist CurrentMapAssist { get; set; }

    #endregion

    #region Field

    private Vector2 mPlayerPos;
    private float mPlayerRotation;
    private float mMapScale = 1;

    #endregion


    #region Mothed

    protected override void Init()
    {
        base.Init();

        CurrentMapAssist = EMapAssist.EM_World;

        // The casts pick which of the two watcher interfaces each Register call uses.
        Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
        Singleton<NotifyManager>.Inst.Register((IWatcher<sUpdateMove>)this);

        mPlayerPos = new Vector2(PlayerManager.Inst.Self.Position.x, PlayerManager.Inst.Self.Position.z);
    }

    protected override void OnDestroyInst()
    {
        // Unregistering happens only when NotifyManager still exists.
        if (Singleton<NotifyManager>.IsExist)
        {
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<sUpdateMove>)this);
            Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
        }

        base.OnDestroyInst();
    }

    public void OnStateChange(ESceneStatus state)
    {
        switch (state)
        {
            case ESceneStatus.FinishLoadingScene:
                // Nothing is updated until the local player is attached to a role.
                if (!PlayerManager.Inst.Self.isAttachToRole)
                    return;

                float x = PlayerManager.Inst.Self.Position.x;
                // World z becomes the map's second axis, since the map is a top-down view.
                float y = PlayerManager.Inst.Self.Position.z;

                UpdateMap(x, y);
                UpdatePlayer(x, y);
                break;
        }
    }

    public void OnStateChange(sUpdateMove state)
    {
        UpdatePlayer(state.CurrentPos.x, state.CurrentPos.z);
    }

    private void UpdateMap(float x, float y)
    {
        return;
    }

    private void UpdatePlayer(float x, float y)
    {
        mPlayerPos.x = x;
        mPlayerPos.y = y;

        // The heading is the negated world yaw: a player facing 90 degrees gives -90.
        mPlayerRotation = -PlayerManager.Inst.Self.transform.rotation.eulerAngles.y;
    }

    public Vector3 GetMapScale()
    {
        return new Vector3(mMapScale, mMapScale, mMapScale);
    }

    #endregion
}
