/*
 * Loads the login scene prefab once, then runs an intro sequence that scales the login page in
 * and, when a notice list exists, unlocks the login UI and opens UI 58 if it is not already
 * visible. A later call to LoadLoginScene only replays the sequence, and Clear kills it, destroys
 * the scene and restores the scale to 1 so the scene can load again.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;

public class LoginSceneSys : MonoSingleton<LoginSceneSys>
{
    #region Field
    private readonly float RESET_SCALE = 1f;

    private bool mIsLoad;
    private GameObject mMainGO;
    private UI101_Login mLoginPage;    
    private Sequence mySequence;
    #endregion

    #region Interface
    public void LoadLoginScene()
    {
        CoroutineMgr.StartCoroutineEx(Load());
    }

    public void Clear()
    {
        if (mySequence != null)
        {
            // Kill(false) stops the sequence without jumping it to its end.
            mySequence.Kill(false);
        }
        

        if (mMainGO)
        {
            UnityEngine.Object.Destroy(mMainGO);

            
        }

        mIsLoad = false;
        mMainGO = null;

        ResetLocalScale();
    }
    #endregion

    void ResetLocalScale()
    {
        // Only x and y are reset; z keeps its current value.
        TransformUtil.SetLocalScaleX(transform, RESET_SCALE);
        TransformUtil.SetLocalScaleY(transform, RESET_SCALE);
    }

    void PlayLogin()
    {        
        mySequence = DOTween.Sequence();        
        // Timeline: wait 3 s, scale the page to full size over 0.2 s with a bounce, wait 0.8 s,
        // then run the callback at 4.0 s.
        mySequence.AppendInterval(3f);
        mySequence.Append(mLoginPage.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBounce));
        mySequence.AppendInterval(0.8f);
        mySequence.AppendCallback(() => 
        {
            // The unlock and page opening happen only when a notice list has been received by
            // then.
            if (Singleton<GData>.Inst.NoticeList != null)
            {
                var Login = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUIID.Login) as UI101_Login;
                if(Login)
                    Login.UnLock();

                if (!MonoSingleton<UGUIManager>.Inst.IsUIVisible(58))
                {
                    MonoSingleton<UGUIManager>.Inst.NextPage(58);
                }
            }
        });
    } 
    #region Coroutine
    private IEnumerator Load()
    {
        if (!mLoginPage)
        {
            mLoginPage = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)EUIID.Login) as UI101_Login;
        }

        // Once loaded, only the intro replays; mIsLoad stays true even if the asset failed, until
        // Clear.
        if (mIsLoad)
        {
            PlayLogin();
            yield break;
        }

        mIsLoad = true;
        RMSUnityObject rmsobj = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>("LoginScene", rmsobj)).coroutine;
        
        if ((bool)rmsobj.data)
        {
            mMainGO = UnityEngine.Object.Instantiate(rmsobj.data) as GameObject;
            mMainGO.transform.SetParent(transform);
        }
        rmsobj.DelObj();

        PlayLogin();
    }



    #endregion
}
