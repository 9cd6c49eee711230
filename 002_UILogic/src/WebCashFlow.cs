/*
 * Sends every purchase to a fixed payment web page opened with Application.OpenURL. It needs no
 * setup, so IsInit is always true and Account is the class name.
 */
using UnityEngine;

public class WebCashFlow : ICashFlowBase
{
    private readonly string Url = "http://pay.example/gamepay?game=2008";

    public bool IsInit { get { return true; } }
    public string Account { get { return this.GetType().Name; } }

    // 產品購買
    public void BuyProduct(ushort Idx)
    {
        // The index is ignored; every product opens the same page.
        Application.OpenURL(Url);
    }

    public void ClearAll()
    {
    }
}
