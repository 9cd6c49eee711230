/*
 * A cell that shows one open hero-assembly entry. UpdateUnit maps the cell index through
 * OpenAssemblyData to a key into AllAssemblyData. It then loads the picture, the new badge and the
 * promotion text, remembers the entry's ActId and binds the view button. A click looks the entry
 * up again by that ActId and opens the warrior info.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HeroAssemblyUnit : UIBehaviour, IUnitSetup
{
    #region  声明变量
    //图片
    [Serializable]
    public struct HeroAssemblyItem
    {
        public RawImage Rawimage_pic; //战士图片
        public Text Text_Promotion;  //提升度
        public Text Text_New;        //new
        public GameObject Obj_New;   //new背景
        public Button Button_SeeWarrior; //查看
    }
    [SerializeField]
    public HeroAssemblyItem Item = new HeroAssemblyItem(); //英雄信息按钮,查看战士信息

    /// <summary>
    /// Set by UpdateUnit. It is later used as the key into AllAssemblyData when the view button is
    /// clicked.
    /// </summary>
    private ushort mActid; //活动id  
    #endregion

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int count)
    {
        // Indexes past the last open entry are ignored, so the cell keeps its previous content.
        // When the open list is empty, every index is ignored.
        if (count > Singleton<HeroAssemblySys>.Inst.OpenAssemblyData.Count - 1)
            return;
        HeroData data = Singleton<HeroAssemblySys>.Inst.AllAssemblyData[Singleton<HeroAssemblySys>.Inst.OpenAssemblyData[count]];
        TextureManager.Load(data.PicName, Item.Rawimage_pic, true, null);
        Item.Obj_New.SetActive(data.OpenNew);  //是否开启了New图标     
        Item.Text_New.text = GText.Get((uint)36132U);  //new
        Item.Text_Promotion.text = GText.Get(data.Promotion);  //显示几率比例
        //存查看战士信息参数
        mActid = data.ActId;

        //添加战士兵团查看点击事件
        GFunction.SetButtonListen(ref Item.Button_SeeWarrior, Button_SeeWarriorInfo);
    }

    #region 事件

    /// <summary>
    /// 查看战士信息按钮事件
    /// </summary>
    public void Button_SeeWarriorInfo()
    {
        // Uses the ActId saved by the last UpdateUnit, so the click always reflects the most
        // recently shown entry.
        HeroData data = Singleton<HeroAssemblySys>.Inst.AllAssemblyData[mActid]; //从总表的hashtable中活动
        Singleton<WarriorGroupInfoSys>.Inst.ShowWarriorInfo(data.SeekWeights, data.SeekDataGroup, data.PrizeWeights, (ushort)data.PirzeID, data.IsShowProbability);
    }

    #endregion
}
