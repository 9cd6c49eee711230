/*
 * A row of the dungeon list that holds only its widget references; UpdateUnit asks the
 * UI048_Dungeon window, fetched from UGUIManager by id 48, to fill the row at index count.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class DungeonUnit : UnityEngine.EventSystems.UIBehaviour, IUnitSetup
{
    /// <summary>
    /// 单位Item
    /// </summary>
    [SerializeField]
    public DungeonItem Item = new DungeonItem();

    #region Function
    /// <summary>
    /// 取得Unit
    /// </summary>
    public GameObject Unit { get { return gameObject; } }
    /// <summary>
    /// 套用单位资料
    /// </summary>
    /// <param name="count"></param>
    public void UpdateUnit(int count)
    {
        UI048_Dungeon script = MonoSingleton<UGUIManager>.Inst.GetUIComponent(48) as UI048_Dungeon;
        // Item is passed by ref so the window writes into this unit's own struct, not into a copy.
        script.UpdateUnit(count, ref Item);
    }

    [Serializable]
    public struct DungeonItem
    {
        public Image RedDot;
        public Image Image_Select;
        public Text Text_Name;
        public Button Button_Dungeon;
    }
    #endregion
}
