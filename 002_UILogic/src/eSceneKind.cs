/// <summary>
/// Scene numbers sent to SceneSys.ChangeScene by name. LOGIN is 0, no game scene (SceneSys loads
/// no map for it), which leaves the map for the login screen.
/// </summary>
public enum eSceneKind
{
    LOGIN = 0,
}
