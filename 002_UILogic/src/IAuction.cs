/*
 * Contract for an auction UI: data and UI setup, closing, top page switching, and updating one
 * main unit row by reference.
 */
using UnityEngine;

/// <summary>
/// 交易所介面
/// </summary>
public interface IAuction
{
    void InitData();

    void InitUI();

    void CloseUI();

    void TopPageSwitch(ref GameObject Obj);

    void UpdateMainUnit(int count, ref AuctionMainUnit.sAuctionMainUnit MainUnit);
}
