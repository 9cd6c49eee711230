/*
 * Shows one entry of the faction news list as a time and a text line. Awake binds the two labels
 * when the inspector left them empty. Init and UpdateUnit do nothing, so content arrives only
 * through the owner writing Time and Information on m_Item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FactionNewsInfoUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
    #region Field
    //单位结构
    [Serializable]
    public struct SNewsInfoUnit
    {
        public Text txtInfoTime;
        public Text txtInformation;
        /// <summary>
        /// Time and Information are plain text passed straight to the labels; any formatting
        /// happens before assignment.
        /// </summary>
        public string Time
        {
            get { return txtInfoTime.text; }
            set { txtInfoTime.text = value; }
        }
        public string Information
        {
            get { return txtInformation.text; }
            set { txtInformation.text = value; }
        }
    }
    //单位ITEM
    [SerializeField]
    public SNewsInfoUnit m_Item = new SNewsInfoUnit();
    #endregion Field

    #region Method
    #endregion Method

    #region Function
    //取得Unit
    public GameObject Unit { get { return gameObject; } }
    #endregion Function

    #region 通用生命周期函数

    protected override void Awake()
    {
        OnLoadComplete();
        Init();
    }

    protected override void Start()
    {
        string name = gameObject.name;
    }

    #endregion 通用生命周期函数


    #region IUnitSetup 单位事件

    //单位载入完成，此处初始化Item对象
    public void OnLoadComplete()
    {
        // Both labels are looked up by child name only when they are still null after the
        // inspector values load.
        if (m_Item.txtInfoTime == null) m_Item.txtInfoTime = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtInfoTime");
        if (m_Item.txtInformation == null) m_Item.txtInformation = ComponentUtil.GetComponentInChild<Text>(gameObject, "txtInformation");
    }

    //初始化
    private void Init()
    {
    }

    #endregion IUnitSetup

    #region IUnitSetup 单位事件

    //更新
    public void UpdateUnit(int count)
    {
    }

    #endregion IUnitSetup
}
