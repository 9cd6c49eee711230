/*
 * Holds a device creation request: the client and scene device records are public fields that
 * callers can read or replace, next to the base appearance, pose and callback.
 */
using UnityEngine;

public class DeviceGetter : RoleGetter
{
    public sClientDevice DeviceData;
    public sSceneDevice SceneDevice;

    public DeviceGetter(
    Appearance appr,
    Vector3 pos,
    Quaternion rot,
    bool defaultVisible,
    AfterCreateRole callback,
    sClientDevice data,
    sSceneDevice scenedata)
    : base(appr, pos, rot, defaultVisible, callback)
    {
        DeviceData = data;
        SceneDevice = scenedata;
    }
}
