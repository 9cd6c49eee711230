using System;

public struct sActSupport
{
    /// <summary>
    /// mColr and mArea are 1-based page numbers. 0 has no entry in the lists.
    /// </summary>
    public uint ManID;          //武將編號
    public byte mDiskIdx;       //選中音盤ID
    public byte mColr;          //支援音盤顏色 =>　第一個大分頁 1.橙紅色, 2.藍紫色, 3.金色
    public byte mArea;          //支援地區 =>　第二層分頁 1.台灣, 2.香港, 3.澳門 ,4.中國,5.泰國
    public DateTime EndTime;    //到期日
}
