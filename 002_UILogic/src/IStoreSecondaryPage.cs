/*
 * Contract for a store sub-page: a byte page index, switching from the clicked object, and naming.
 */
using UnityEngine;

/// <summary> 商店子分頁介面 </summary>
public interface IStoreSecondaryPage
{
    byte SecondaryPageIdx { get; set; }
    void SwitchSecondaryPage(ref GameObject Obj);
    void SetSecondaryPageName();
}
