/*
 * Represents one jail cell slot in a list. UpdateUnit passes the row index and the serialized
 * SJailUnit widget set to the UI012_PubAndJail component, which fills it. SJailUnit has helpers
 * that show the prisoner's portrait and star and toggle the selection frame against
 * JailSys.NowSelect.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;


public class JailUnit : UIBehaviour,IUnitSetup
{
    [System.Serializable]
    public class SJailUnit
    {
        public GameObject JailObj;      //栏位节点
        public Button Btn;              // 选择按钮
        public Image WarriorIcon;   //武将头像
        public Image WarriorStar;       //星级
        public Image SelectIcon;    //选择时的背景(外框)
        public Image AddIcon;   //添加按钮图标
        //mlock 栏位锁，显示开放金额 新增图标
        public Image LockIcon;
        public GameObject decitionIcon;
        /// <summary>
        /// Leaves the frame as it was when the room is locked, can be unlocked, or holds no
        /// prisoner (WarriorID 0 or below); otherwise the frame shows only for the slot whose index
        /// equals JailSys.NowSelect.
        /// </summary>
        public void SetSelect(int idx,sJailRoomInfo info)
        {
            if(info.lockStatus ==  JailSys.EJailRoomState.CanUnlock || info.lockStatus == JailSys.EJailRoomState.Lock || info.PrisonMan.WarriorID<=0)
            {
                return;
            }


            if (idx == JailSys.NowSelect)
                SelectIcon.gameObject.SetActive(true);
            else
                SelectIcon.gameObject.SetActive(false);
        }

        /// <summary>
        /// The star icon level is Rarity + 1, so a warrior of rarity 2 shows the level-3 star; an
        /// ID of 0 clears the portrait override and hides the star.
        /// </summary>
        public void SetIcon(ushort warriorID)
        {
            if(warriorID>0)
            {
                sWarriorType wData =  Singleton<GData>.Inst.GetWarriorData(warriorID);
                WarriorIcon.overrideSprite= GFunction.GetWarriorIcon(warriorID);
                WarriorStar.gameObject.SetActive(true);
                WarriorStar.overrideSprite = GFunction.GetRankStarIcon((byte)(wData.Rarity + 1));
            }
            else
            {
                WarriorIcon.overrideSprite = null;              
                WarriorStar.gameObject.SetActive(false);
                
            }
        }

    }

    [SerializeField]
    public SJailUnit jailItem = new SJailUnit();
 

    #region IUnitSetup implementation
    public GameObject Unit
    {
        get { return this.gameObject; }
    }
    public void UpdateUnit(int count)
    {
        UI012_PubAndJail dat =  (UI012_PubAndJail)MonoSingleton<UGUIManager>.Inst.GetUIComponent(12);
        dat.UpdateUnit(count, jailItem);

    }
    #endregion

}
