using System.Collections.Generic;

/// <summary>
/// The scene's players as the server pushes them (main 70; NetNumbers.md). Positions are floats
/// (four bytes), as in sSceneMan.
/// </summary>
public partial class PlayerManager
{
    /// <summary>
    /// 70-1: the players come into the scene (count byte, sSceneMan each).
    /// </summary>
    public void RecMsg_AddPlayers(ref TNetMsg Msg)
    {
        AddPlayer(new List<sSceneMan>(TPacket.GetBufToTypeAy<sSceneMan>(ref Msg.Value)));
    }

    /// <summary>
    /// 70-2: a player left (id).
    /// </summary>
    public void RecMsg_DelPlayer(ref TNetMsg Msg)
    {
        DelPlayer(TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// 70-3: a player walks (id, x, z).
    /// </summary>
    public void RecMsg_Move(ref TNetMsg Msg)
    {
        uint id = TPacket.GetBufToDWord(ref Msg.Value);
        float x = ReadFloat(ref Msg.Value);
        PlayerMove(id, x, ReadFloat(ref Msg.Value), true, 500, true);
    }

    /// <summary>
    /// 70-4: a player is put somewhere (id, x, z, facing dword).
    /// </summary>
    public void RecMsg_Teleport(ref TNetMsg Msg)
    {
        uint id = TPacket.GetBufToDWord(ref Msg.Value);
        float x = ReadFloat(ref Msg.Value);
        float z = ReadFloat(ref Msg.Value);
        PlayerTeleport(id, x, z, TPacket.GetBufToDWord(ref Msg.Value));
    }

    /// <summary>
    /// 70-5: a player's status (id, status byte).
    /// </summary>
    public void RecMsg_Status(ref TNetMsg Msg)
    {
        uint id = TPacket.GetBufToDWord(ref Msg.Value);
        PlayerChangeStatus(id, TPacket.GetBufToByte(ref Msg.Value));
    }

    /// <summary>
    /// 70-6: a player turns (id, degree word).
    /// </summary>
    public void RecMsg_FaceTo(ref TNetMsg Msg)
    {
        uint id = TPacket.GetBufToDWord(ref Msg.Value);
        PlayerFaceTo(id, TPacket.GetBufToWord(ref Msg.Value));
    }

    /// <summary>
    /// 70-7: a player's title (id, title word).
    /// </summary>
    public void RecMsg_Title(ref TNetMsg Msg)
    {
        uint id = TPacket.GetBufToDWord(ref Msg.Value);
        PlayerChangeTitle(id, TPacket.GetBufToWord(ref Msg.Value));
    }

    /// <summary>
    /// 70-8: a player's looks (sSceneMan).
    /// </summary>
    public void RecMsg_Appearance(ref TNetMsg Msg)
    {
        sSceneMan man = new sSceneMan();
        TPacket.GetBufToType(ref Msg.Value, ref man);
        PlayerChangeAppearance(man);
    }

    private static float ReadFloat(ref ByteArray buf)
    {
        return System.BitConverter.Int32BitsToSingle((int)TPacket.GetBufToDWord(ref buf));
    }
}
