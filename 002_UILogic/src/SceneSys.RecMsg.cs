using UnityEngine;

/// <summary>
/// SceneSys's answer to 61-1 (GPlayerData.TeleportToPortal), which the server also sends unasked
/// when it moves the player: the scene word, branch byte, x and z (floats). The player leaves for
/// that scene and stands at (x, z) in it.
/// </summary>
public partial class SceneSys
{
    public void RecMsg_ChangeScene(ref TNetMsg Msg)
    {
        ushort sceneID = TPacket.GetBufToWord(ref Msg.Value);
        byte branch = TPacket.GetBufToByte(ref Msg.Value);
        float x = System.BitConverter.Int32BitsToSingle((int)TPacket.GetBufToDWord(ref Msg.Value));
        float z = System.BitConverter.Int32BitsToSingle((int)TPacket.GetBufToDWord(ref Msg.Value));
        Singleton<GPlayerData>.Inst.LocalSceneID = sceneID;
        Singleton<GPlayerData>.Inst.Position = new Vector3(x, 0f, z);
        MonoSingleton<PlayerManager>.Inst.Self.Teleport(x, z, 0xffffffff, EObjectTeleport.None, true);
        CoroutineMgr.StartCoroutineEx(ChangeScene(sceneID, branch, x, z, uint.MaxValue, false));
    }
}
