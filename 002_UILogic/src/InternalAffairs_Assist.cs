/*
 * A single recycled row of the assist list: UpdateUnit has a UI141_InternalAffairs_Assist
 * component fill m_ObjData for a data index and remembers that index. Click_Help then uses the
 * stored index to send that entry's player ID.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InternalAffairs_Assist : UIBehaviour, IUnitSetup
{
    public Assist m_ObjData = new Assist();
    #region Private 變數

    private int m_DataIndex = 0;

    #endregion

    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int iCount)
    {
        var temp0 = MonoSingleton<UGUIManager>.Inst.GetUIComponent(141) as UI141_InternalAffairs_Assist;

        temp0.UpdateUnit(iCount, ref m_ObjData);

        m_DataIndex = iCount;

        D.log(iCount.ToString());
    }

    public void Click_Help()
    {
        // m_DataIndex points into m_SaveAssistList, so the click acts on whichever entry the row
        // last displayed.
        TPacket.PushDWord(Singleton<InternalAffairsSys>.Inst.m_SaveAssistList[m_DataIndex].m_PlayerID);
        GSocket.SendMsg(25, 32, true);

        D.log("Click_Help Index : {0}", m_DataIndex);
    }

    #region Structs
    [System.Serializable]
    public struct Assist
    {
        public GameObject m_ThisObj;
        public Text m_PlayerName;
        public Text m_PlayerCity;
        public Image m_PlayerHead;
    }
    #endregion
}
