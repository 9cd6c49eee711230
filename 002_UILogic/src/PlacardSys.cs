/*
 * Shows up to three login announcement pages in order, skipping any page whose player flag is
 * already set, then shows a separate flagship page guarded by its own flag. ShowPage starts a
 * coroutine that downloads the page image from the base server URL. LoadEnd then either opens
 * PlacardUI for that page or advances. NextPage sends message 4/55 with the current page's flag
 * when the toggle is on. It moves to the following page, and past the last page Clear closes the
 * UI and resets all state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public class PlacardSys : Singleton<PlacardSys>
{
    private const string LOAD_TEXTURENAME = "T_LoginPic_{0:000}.png";

    /// <summary>
    /// Flag per page, indexed by page number; its length sets the page count that NextPage stops
    /// at.
    /// </summary>
    private readonly ushort[] UseFlag = { 7079, 7080, 7081 };
    private readonly ushort[] FlagshipUseFlag = { 7082 };

    /// <summary>
    /// Cache of downloaded page images, one slot per page, emptied by Clear.
    /// </summary>
    private Texture[] mTextureData = new Texture[3];
    /// <summary>
    /// Current page; -1 means no page is being shown.
    /// </summary>
    private int mPage = -1;

    /// <summary>
    /// True while a download is in flight; NextPage ignores calls during that time.
    /// </summary>
    private bool mIsLoading;
    private bool mToggle;
    private bool mFlagshipToggle;
    private CoroutineMgr.CoroutineEx mCoroutine;
    private WWW mWWW;

    public bool UseToggle
    {
        get { return mToggle; }
        set { mToggle = value; }
    }

    public bool DoNotDisplayFlagshipAgainToggle
    {
        get { return mFlagshipToggle; }
        set { mFlagshipToggle = value; }
    }

    public Texture GetTexture(int page)
    {
        return mTextureData.CheckIndex(page) ? mTextureData[page] : null;
    }

    public bool CheckShow(int page)
    {
        // True only when the page index is valid and its flag is not yet set.
        return UseFlag.CheckIndex(page) ? !Singleton<GPlayerData>.Inst.CheckFlagAy(UseFlag[page]) : false;
    }

    private void ClearLoad()
    {
        if (mWWW != null)
        {
            mWWW.Dispose();
            mWWW = null;
        }

        if (mCoroutine != null)
        {
            mCoroutine.Stop();
            mCoroutine = null;
        }
    }

    /// <summary>
    /// Example: page 0's flag is set, so mPage becomes 0 and NextPage calls ShowPage(1). If page
    /// 1's download fails, LoadEnd advances to 2. After page 2, nextPage 3 reaches the length of 3
    /// and Clear runs.
    /// </summary>
    public void ShowPage(int page = 0)
    {
        if(!Singleton<TeachSys>.Inst.HaveTeachFlag)
        {
            return ;
        }

        if (mPage == page)
        {
            return;
        }

        // Out-of-range pages advance from mPage rather than from the requested page.
        if (!UseFlag.CheckIndex(page))
        {
            NextPage();
            return ;
        }

        // Stored before the flag check so that NextPage advances past this page.
        mPage = page;

        if (Singleton<GPlayerData>.Inst.CheckFlagAy(UseFlag[page]))
        {
            NextPage();
            return ;
        }

        // Any earlier download is cancelled so only one load runs at a time.
        if (mCoroutine != null)
        {
            ClearLoad();
        }

        mCoroutine = CoroutineMgr.StartCoroutineEx(LoadPlacardTexture(mPage, LoadEnd));
    }

    public void ShowFlagshipPage()
    {
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(FlagshipUseFlag[0]))
        {
            return;
        }

        MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.Flagship);
    }

    public void NextPage()
    {
        if (mIsLoading)
        {
            return ;
        }

        // The toggle's choice is sent to the server as this page's flag. It is then reset, so each
        // page starts unticked.
        if (mToggle)
        {
            TPacket.PushWord(UseFlag[mPage]);
            GSocket.SendMsg(4, 55);
        }

        mToggle = false;

        var nextPage = mPage + 1;

        if (nextPage >= UseFlag.Length)
        {
            Clear();
            return;
        }

        ShowPage(nextPage);
    }

    public void SyncFlagshipToggleAsFlag()
    {
        mFlagshipToggle = Singleton<GPlayerData>.Inst.CheckFlagAy(FlagshipUseFlag[0]);
    }

    /// <summary>
    /// A message is sent only when the toggle differs from the current flag state.
    /// </summary>
    public void SyncFlagshipFlagAsToggle()
    {
        if (Singleton<GPlayerData>.Inst.CheckFlagAy(FlagshipUseFlag[0]) != mFlagshipToggle)
        {
            TPacket.PushWord(FlagshipUseFlag[0]);
            GSocket.SendMsg(4, 55);
        }
    }

    public bool ContainFlagshipFlag(ushort number)
    {
        return FlagshipUseFlag.Contains<ushort>(number);
    }

    public void Clear()
    {
        MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.PlacardUI);

        mToggle = false;

        mPage = -1;

        for (int i = 0; i < mTextureData.Length; ++i)
        {
            mTextureData[i] = null;
        }

        ClearLoad();
    }

    /// <summary>
    /// A cached image skips the download, and the callback still runs. An index outside the cache
    /// also goes straight to the callback.
    /// </summary>
    private IEnumerator LoadPlacardTexture(int idx, Action<int> callback)
    {
        if (mTextureData.CheckIndex(idx))
        {
            if (mTextureData[idx] == null)
            {
                mIsLoading = true;

                // The name is 1-based and zero-padded: idx 0 gives "T_LoginPic_001.png".
                var texturename = string.Format(LOAD_TEXTURENAME, idx + 1);

                mWWW = new WWW(RMSGlobal.GetBaseServerUrl(texturename));

                yield return mWWW;

                mIsLoading = false;

                // A failed request leaves the slot null, and LoadEnd then skips the page.
                if (string.IsNullOrEmpty(mWWW.error))
                {
                    mTextureData[idx] = mWWW.texture;
                }
                else
                {
                    mTextureData[idx] = null;
                }

                mWWW.Dispose();
                mWWW = null;

                mIsLoading = false;
            }
        }

        if (callback != null)
        {
            callback(idx);
        }
    }

    private void LoadEnd(int page)
    {
        if (mTextureData.CheckIndex(page) && mTextureData[page] != null)
        {
            MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.PlacardUI, new int[] { page });
        }
        else
        {
            NextPage();
        }
    }

    protected override void Init()
    {

    }
}
