/*
 * A recycled row showing level, time and item texts. UpdateUnit has the UI143 view fill m_ObjData
 * for the given data index.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

/// <summary>
/// 城挖掘數量、加速、等級資訊
/// </summary>
public class InternalAffairs_PointInfo : UIBehaviour, IUnitSetup
{
    [System.Serializable]
    public struct PointInfo
    {
        public Text m_TextLv;
        public Text m_TextTime;
        public Text m_TextItem;
    }

    #region Public 變數

    public PointInfo m_ObjData;

    #endregion

    #region Private 變數

    private int m_DataIndex;

    #endregion

    #region 實現 IUnitSetup 
    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int iCount)
    {
        // Passing m_ObjData by ref lets the view write into this field's struct.
        Singleton<InternalAffairsSys>.Inst.Get_UI143.UpdateUint_PointInfo( iCount , ref m_ObjData );

        m_DataIndex = iCount;

        D.log( iCount.ToString( ) );
    }

    #endregion
}
