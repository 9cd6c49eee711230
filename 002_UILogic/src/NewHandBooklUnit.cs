/*
 * Binds one header row in the beginner handbook list. UpdateUnit stores the index, fetches the
 * title entry from NewHandBookSys and hides the row for None entries. Otherwise it picks the main
 * or sub background, sets the name and wires the button to the entry's Click callback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 新手图鉴大标题元件
/// </summary>
public class NewHandBooklUnit : UIBehaviour, IUnitSetup
{
    [System.Serializable]
	public struct sNewHandBooklUnit
    {
        public GameObject Self;
        public GameObject MainBG;
        public GameObject SecondBG;
        public Image SecondSelect;
        public Button Btn;
        public Text Name;
    }   
    
    private sLeaderTitle mTitle;

    [SerializeField]
    private sNewHandBooklUnit mItem = new sNewHandBooklUnit();

    private int mIndex = -1;
    
    #region IUnitSetup implementation
    
    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public int Index
    {
        get { return this.mIndex; }
    }


    public void UpdateUnit(int count)
    {
        mIndex = count; //新手图鉴清单资料编号
       
        // Kept in a field that the click closure reads at click time, so a click always uses the
        // entry from the most recent UpdateUnit on this row.
        mTitle = Singleton<NewHandBookSys>.Inst.GetTipsTitle(count);

        // None hides the row and returns before the name or listener are touched.
        if (mTitle.TitleKind == ELeaderTitleKind.None)
        {
            mItem.Self.SetActive(false);
            return;
        }

        switch (mTitle.TitleKind)
        {
            case ELeaderTitleKind.None:
                mItem.Self.SetActive(false);
                return;
            // Root shows MainBG and hides the sub select image; Sub does the reverse and uses the
            // highlight tint when Value2 is true.
            case ELeaderTitleKind.Root:
                mItem.MainBG.gameObject.SetActive(true);
                mItem.SecondSelect.gameObject.SetActive(false);

                break;
            case ELeaderTitleKind.Sub:
                mItem.MainBG.gameObject.SetActive(false);
                mItem.SecondSelect.gameObject.SetActive(true);

                if (mTitle.Value2)
                {
                    mItem.SecondSelect.color = GColor.Game_Color_66;
                }
                else
                {
                    mItem.SecondSelect.color = GColor.Title_Sub_Normal;
                }
                break;
        }

        mItem.Name.text = mTitle.Name;

        mItem.Btn.onClick.RemoveAllListeners();
        mItem.Btn.onClick.AddListener(() =>
        {
            mTitle.Click(Unit, mTitle.Value1, mTitle.Value2);

        }
            );

        mItem.Self.SetActive(true);
    }   
    #endregion
}
