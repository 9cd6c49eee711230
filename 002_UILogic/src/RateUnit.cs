/*
 * Fills one row of the drop-rate table, where each row holds mRates.Length entries. UpdateUnit
 * maps row count and slot i to entry count × mRates.Length + i of DropRateSys.PrizeDropRates. It
 * writes that entry's name, amount and rate into the slot.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RateUnit : UIBehaviour, IUnitSetup
{
    #region Field


    [Serializable]
    private struct sSingleRate
    {
        public Text ItemNameAndAmount;
        public Text Rate;
    }



    [SerializeField]
    private sSingleRate[] mRates;

    private readonly Color HEADER_ONE_COLOR = GColor.LemonYellow;
    private readonly Color HEADER_TWO_COLOR = GColor.Game_Color_21;
    private readonly Color HEADER_THREE_COLOR = new Color32(203, 202, 183, 255);
    private readonly Color HEADER_NORMAL_COLOR = new Color32(191, 191, 191, 255);
    private readonly int HEADER_ONE_FONT_SIZE = 26;
    private readonly int HEADER_TWO_FONT_SIZE = 24;
    private readonly int HEADER_THREE_FONT_SIZE = 22;
    private readonly int HEADER_NORMAL_FONT_SIZE = 20;
    #endregion

    #region Function

    public GameObject Unit { get { return gameObject; } }

    public void UpdateUnit(int count)
    {
        //颜色与字体配色
        int newIndex;
        int fontSize = HEADER_NORMAL_FONT_SIZE;
        // Colour and size carry over between slots. In row 0 with four slots, indices 0–2 set the
        // 191 grey and index 3 keeps it. Rows from 1 on never hit those cases and keep the
        // starting 147 grey.
        Color color = new Color32(147, 147, 147, 255);
        for (int i = 0; i < mRates.Length; i++)
        {
            // Example: count = 2 with 3 slots gives indices 6, 7 and 8, so PrizeDropRates must
            // hold at least (count + 1) × mRates.Length entries.
            newIndex = count * mRates.Length + i;
            //确认第一三方块颜色
            switch (newIndex)
            {
                case 0:
                case 1:
                case 2:
                    color = HEADER_NORMAL_COLOR;
                    fontSize = HEADER_NORMAL_FONT_SIZE;
                    break;
                default: break;
            }

            mRates[i].ItemNameAndAmount.text = string.Format("{0}x{1}", Singleton<DropRateSys>.Inst.PrizeDropRates[newIndex].Name, Singleton<DropRateSys>.Inst.PrizeDropRates[newIndex].Amount);
            // Shows up to five decimals with no trailing zeros: 12.5 shows as 12.5% and 3 shows as
            // 3%.
            mRates[i].Rate.text = string.Format("{0}%", Singleton<DropRateSys>.Inst.PrizeDropRates[newIndex].DropRate.ToString("0.#####"));
            mRates[i].ItemNameAndAmount.fontSize = mRates[i].Rate.fontSize = fontSize;
            mRates[i].ItemNameAndAmount.color = mRates[i].Rate.color = color;
        }

    }

    #endregion
}
