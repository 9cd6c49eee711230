/// <summary>
/// MailSys's server answers and pushes (NetNumbers.md).
/// </summary>
public partial class MailSys
{
    /// <summary>
    /// 8-11: the kind of the request (2 item letters, 4 GM letters, 5 the day's clear), a count
    /// byte, then each letter's SN and result.
    /// </summary>
    public void RecMsg_MailItem(ref TNetMsg Msg)
    {
        byte kind = TPacket.GetBufToByte(ref Msg.Value);
        if (kind == 5)
        {
            return;
        }
        byte count = TPacket.GetBufToByte(ref Msg.Value);
        for (int i = 0; i < count; i++)
        {
            uint sn = TPacket.GetBufToDWord(ref Msg.Value);
            byte result = TPacket.GetBufToByte(ref Msg.Value);
            if (kind == 2)
            {
                DelItemMailHandler(sn, result);
            }
            else
            {
                DelGmMailHandler(sn, result);
            }
        }
    }

    /// <summary>
    /// 8-10: the result of a letter sent (ConditionCheck's SendCheck values: 1 sent, 0 failed).
    /// </summary>
    public void RecMsg_SendMail(ref TNetMsg Msg)
    {
        ConditionCheck(EMailType.SendCheck, TPacket.GetBufToByte(ref Msg.Value));
    }

    /// <summary>
    /// Push 73-1: a letter (sMailData).
    /// </summary>
    public void RecMsg_NewMail(ref TNetMsg Msg)
    {
        sMailData data = new sMailData(true);
        TPacket.GetBufToType(ref Msg.Value, ref data);
        SaveMailHandler(data);
    }

    /// <summary>
    /// Push 73-2: a letter with items (sItemMail).
    /// </summary>
    public void RecMsg_ItemMail(ref TNetMsg Msg)
    {
        sItemMail data = new sItemMail(true);
        TPacket.GetBufToType(ref Msg.Value, ref data);
        ItemMailHandler(data);
    }

    /// <summary>
    /// Push 73-3: a GM letter (sGMMail).
    /// </summary>
    public void RecMsg_GmMail(ref TNetMsg Msg)
    {
        sGMMail data = new sGMMail(true);
        TPacket.GetBufToType(ref Msg.Value, ref data);
        gmMailHandler(data);
    }
}
