/*
 * A recycled level-up row: UpdateUnit has the UI143 view fill m_ObjData's two texts for the given
 * data index and remembers that index.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class InternalAffairs_LevelUpInfo : UIBehaviour, IUnitSetup
{
    #region 結構
    [System.Serializable]
    public struct LevelUpInfo
    {
        public Text m_TextLevel;
        public Text m_TextLevelNeed;
    }
    #endregion

    #region Private 變數

    private int m_DataIndex;

    #endregion

    public LevelUpInfo m_ObjData = new LevelUpInfo( );

    #region 實現 IUnitSetup

    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int iCount)
    {
        // m_ObjData is passed by ref, so the struct stored in this field is the one filled in.
        Singleton<InternalAffairsSys>.Inst.Get_UI143.UpdateUint_LevelUpInfo( iCount ,ref m_ObjData);

        m_DataIndex = iCount;

        D.log( iCount.ToString( ) );
    }
    #endregion
}
