/*
 * Contract for a store main page: a byte page index, switching from the clicked object, and
 * naming.
 */
using UnityEngine;

/// <summary> 商店主要分頁介面 </summary>
public interface IStoreMainPage
{
    byte MainPageIdx { get; set; }
    void SwitchMainPage(ref GameObject Obj);
    void SetMainPageName();
}
