/*
 * Holds the widget references for one notice text item; UpdateUnit does nothing, so list refreshes
 * leave Content unchanged.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NoticeUnit : UIBehaviour, IUnitSetup
{

    #region tab1 text 滚动相关
    [System.Serializable]
    public struct SNoticeItem
    {
        public GameObject Item;
        public Text Content;
    }
    [SerializeField]
    public SNoticeItem noticeItem = new SNoticeItem();

    #endregion


    #region IUnitSetup implementation

    public GameObject Unit
    {
        get { return this.gameObject; }
    }


    public void UpdateUnit(int count)
    {
        
        
    }
    #endregion

   




   
}
