/*
 * Shows one row of the bingo prize rate table in three text cells: prize kind, reward name with
 * count, and rate as a percentage. The cells are filled only when GUtil.CheckIndex returns true
 * for the row index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BingoRatesUnit : UIBehaviour, IUnitSetup
{
    [SerializeField] BingoRatesItem mUnit = new BingoRatesItem();
    [System.Serializable]
    public struct BingoRatesItem
    {
        public GameObject Seft;
        [myatt(3)]
        public Text[] item;
    }

    #region IUnitSetup 成員

    public GameObject Unit
    {
        get
        {
            return gameObject;
        }
    }

    public void UpdateUnit(int count)
    {
        var item = new BingoSys.sBingoPrizeRate();

        if (GUtil.CheckIndex(Singleton<BingoSys>.Inst.BingoPrizeRates,count,ref item))
        {
            mUnit.item[0].text = GetBingoSPText(item.Kind);
            mUnit.item[1].text = GetRewardInfo(item.ItemID, item.ItemNum);
            // The "0.#####" format keeps up to five decimals and drops trailing zeros, so 12.5
            // shows as 12.5% and 3 shows as 3%.
            mUnit.item[2].text = string.Format("{0}%", item.Rate.ToString("0.#####"));
        }
    }

    #endregion

    public string GetRewardInfo(ushort ItemID, uint ItemNum)
    {
        string txt = string.Empty;

        sItemType it = new sItemType();
        if (Singleton<GData>.Inst.TryGetItemType(ItemID, out it))
        {
            // For warrior-kind items, ItemNum holds a warrior ID. The text then shows that
            // warrior's name with " X 1", or fixed text when no warrior is found.
            if (it.Kind == ItemSys.eItemKind.Warrior_15.ToByte())
            {
                sWarriorType wt = Singleton<GData>.Inst.GetWarriorData((ushort)ItemNum);
                if (wt.ID > 0)
                {
                    txt = GText.Get(wt.Name) + " X 1";
                }
                else
                {
                    txt = GText.Get(21355);
                }
            }
            else
            {
                txt = GText.Get(it.Name) + " X " + ItemNum;
            }
        }
        // The text stays empty when TryGetItemType finds no item.
        return txt;
    }

    public string GetBingoSPText(byte num)
    {
        switch (num)
        {
            case 1:
                return GText.Get(39518);
            case 2:
                return GText.Get(39519);
            case 3:
                return GText.Get(39520);
            case 4:
                return GText.Get(39540);
            case 5:
                return GText.Get(39541);
        }
        // Kinds other than 1 to 5 give an empty cell.
        return string.Empty;
    }
}
