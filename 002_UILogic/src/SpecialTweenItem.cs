/*
 * Holds a tween entry together with a UI number and an optional parameter array, and OpenUI asks
 * UGUIManager to go to that page with those parameters.
 */
using System;

public class SpecialTweenItem
{
    private sTweenedItem mTweendata;//tweendata
    private int mUInum;//ui編號
    private int[] mUIParamAy;

    public SpecialTweenItem(sTweenedItem item, int uinum, int[] uiparam)
    {
        mTweendata = new sTweenedItem(item);
        mUInum = uinum;

        // A null uiparam leaves mUIParamAy null, so OpenUI does nothing. Otherwise Array.Copy
        // fills a new array, and later edits to the caller's array do not reach this item.
        if (uiparam != null)
        {
            mUIParamAy = new int[uiparam.Length];
            Array.Copy(uiparam, mUIParamAy, mUIParamAy.Length);
        }
    }

    public sTweenedItem TweenData { get { return mTweendata; } }
    public int UInum { get { return mUInum; } }
    public int[] UIParamAy { get { return mUIParamAy; } }
    
    /// <summary>開啟內容(切換至正確的UI顯示、參數)</summary>
    public void OpenUI()
    {
        // Skipped when the UI number is 0 or no parameters were given.
        if(mUInum != 0 && mUIParamAy != null)
        {
            MonoSingleton<UGUIManager>.Inst.NextPage(mUInum, mUIParamAy);
        }
    }



}
