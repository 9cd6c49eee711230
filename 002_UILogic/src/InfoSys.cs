/*
 * Holds the state for the role info panel: the role and summary shown, where the request came
 * from, and which bottom buttons to use. The icon path takes the chat room's other player ID and
 * the given summary. The model path reads the role ID from the clicked model's HUD and calls
 * GetInfo, which sends a request for that player's info.
 */
using UnityEngine;

public partial class InfoSys : Singleton<InfoSys>
{
    public SelectRole nowRole = new SelectRole();
    public sSimpleInfo simpGet = new sSimpleInfo();

    public uint nowInfoManID = 0; //現在資訊面板顯示的人
    public int lastUI = 0;

    public bool startOpenChat = false;

    public bool infoIsOpen = false;

    // 顯示武將資訊的來源
    public static EInfo_Source curInfoStatus = EInfo_Source.NotOpen;

    // 資訊頁面底下按鈕設定
    public static EInfo_BtnSet curBtnSet = EInfo_BtnSet.Default;

    public enum EInfo_Source : byte
    {
        NotOpen = 0,
        FromIcon = 1,
        FromModel = 2
    }

    public enum EInfo_BtnSet : byte
    {
        Default = 0,
        FactionUI = 1,
        SetFaction = 2
    }

    public void SetRoleInfoFromIcon(EInfo_Source status, sSimpleInfo info)
    {
        // Only the icon source is accepted here.
        if (status != EInfo_Source.FromIcon)
            return;

        curInfoStatus = status;

        nowInfoManID = Singleton<ChatRoomSys>.Inst.otherManID;
        SetSimpInfo(info);
    }

    public void GetRoleInfoInModel(EInfo_Source status, GameObject role)
    {
        // Unity's bool check also treats destroyed objects as missing.
        if (!role)
            return;

        if (status != EInfo_Source.FromModel)
            return;

        curInfoStatus = status;

        // A model without an IHUD is ignored, although the status has already been set.
        IHUD v = role.GetComponent<IHUD>();
        if (v != null)
        {
            RoleController ctrl = v.GetRoleControllerOnHUD();
            Singleton<InfoSys>.Inst.GetInfo(ctrl.roleId);
        }
    }

    public void SetSimpInfo(sSimpleInfo data)
    {
        simpGet = data;
    }



    public void GetRole(SelectRole role)
    {
        nowRole = role;
    }

    public static string GetCampKindString(byte CampKind)
    {
        // Text ID is 20947 plus CampKind, so CampKind 2 gives 20949. CampKind 0 falls back to text
        // 21461.
        uint index = 20947u + (uint)CampKind;
        string ret = GText.Get(index);
        if (CampKind <= 0)
        {
            return GText.Get(21461);
        }
        return ret;
    }

    public static string GetGuildNameString(string GuildName)
    {
        // A null or empty resolved name falls back to text 21461.
        var str = GText.GetRealString(GuildName);

        if (string.IsNullOrEmpty(str))
        {
            return GText.Get(21461);
        }

        return str;
    }

    public void GetInfo(uint otherManID)
    {
        // ID 0 and the player's own ID are ignored.
        if (otherManID == 0 || otherManID == Singleton<GPlayerData>.Inst.ManID)
            return;

        // Two bytes and then the 4-byte ID must be pushed in this order before SendMsg sends the
        // buffer.
        TPacket.PushByte((sbyte)108);
        TPacket.PushByte((sbyte)1);
        TPacket.PushDWord(otherManID);
        GSocket.SendMsg(1, 5, true);
    }
}
