/// <summary>
/// AttackCitySys's server answers and push (NetNumbers.md).
/// </summary>
public partial class AttackCitySys
{
    /// <summary>
    /// 44-1 (a city's camps): result, then the camps as ResultGetAttackCityList reads them.
    /// </summary>
    public void RecMsg_AttackCity(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        ResultGetAttackCityList(result, ref Msg.Value);
    }

    /// <summary>
    /// 44-2 (the city now attacked): result and the city's id.
    /// </summary>
    public void RecMsg_AttackNo(ref TNetMsg Msg)
    {
        byte result = TPacket.GetBufToByte(ref Msg.Value);
        ResultGetAttackNo(result, TPacket.GetBufToWord(ref Msg.Value));
    }

    /// <summary>
    /// 45-1 (UI118's number info): the warriors' power words.
    /// </summary>
    public void RecMsg_PowerWarrior(ref TNetMsg Msg)
    {
        SetPowerWarriorAy(ref Msg.Value);
    }

    /// <summary>
    /// Push 79-1: the guilds holding the cities: a count byte, then scene id, kind, guild id and
    /// guild name of each.
    /// </summary>
    public void RecMsg_CityGuilds(ref TNetMsg Msg)
    {
        ClearGetGuildAy();
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            ushort sceneID = TPacket.GetBufToWord(ref Msg.Value);
            byte kind = TPacket.GetBufToByte(ref Msg.Value);
            ushort id = TPacket.GetBufToWord(ref Msg.Value);
            SetGetGuildAy(sceneID, kind, id, TPacket.GetBufToStr(ref Msg.Value));
        }
    }
}
