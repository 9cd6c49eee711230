/*
 * Binds one mail row: UpdateUnit fetches the UI104_Mail component from UGUIManager and passes it
 * the row index and the serialized MailItem widgets, by ref, so that screen fills the title, date,
 * markers and toggle.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class MailUnit : UIBehaviour, IUnitSetup
{

    /// <summary>
    /// 这个是对外的,内部请引用 UI104_Mail.MailItem
    /// </summary>
    [System.Serializable]
    public struct MailItem
    {
        public GameObject ChapterObj;

        /// <summary>
        /// 标题
        /// </summary>
        public Text Text_Chapter;

        /// <summary>
        /// 日期
        /// </summary>
        public Text Text_Time;

        public Button Button_Chapter;
        public GameObject SelectObj;
        public GameObject NewObj;
        public Image MuitlImage;
        public Image StarLv;

        public Toggle toggle;
    }

    /// <summary>
    /// Public and serialized so the widget references set in the Inspector reach UI104_Mail through
    /// UpdateUnit.
    /// </summary>
    [SerializeField]
    public MailItem mailItem = new MailItem();

    #region IUnitSetup implementation
    public GameObject Unit
    {
        get { return this.gameObject; }
    }



    public void UpdateUnit(int count)
    {

        UI104_Mail dat =  (UI104_Mail)MonoSingleton<UGUIManager>.Inst.GetUIComponent(104);
        dat.UpdateUnit(count, ref mailItem);
    }
    #endregion
}
