/*
 * Holds a creation request for a pickable scene object: its picking type and scene record are
 * public fields next to the base appearance, pose and callback.
 */
using UnityEngine;

public class PickingGetter : RoleGetter
{
    #region member
    public sPickingType PickType;
    public sScenePicking ScenePick;
    #endregion

    #region constructor
    public PickingGetter(Appearance appr,
                         Vector3 pos,
                         Quaternion rot,
                         bool defaultVisible,
                         AfterCreateRole callback,
                         sPickingType type,
                         sScenePicking pick)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        PickType = type;
        ScenePick = pick;
    }
    #endregion
}
