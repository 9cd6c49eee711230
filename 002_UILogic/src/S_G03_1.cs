/*
 * Returning-user screen built from the saved last-login data in SDK_Data. Start and Reflesh_Data
 * apply the same rule. When Login_Kind is 2, only the Facebook button shows, along with
 * Group_Name. Otherwise the plain login button shows with LoginId, plus the bind button when
 * isquick is 1. Without saved data the start screen opens. The buttons route to ID login, binding,
 * token verification, or a group login using the stored kind, id and token.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class S_G03_1 : MonoBehaviour
{
    public Button Btn_Bind;
    public Text Txt_Id;
    public Button Btn_Login;
    public Button Btn_Facebook;
    public Text Txt_Data;
    // Use this for initialization
    void Awake()
    {
        SDK_Data.mHasLogin = this;
        // The version label is written once when the object wakes.
        Txt_Data.text = "Version:T1.11";
    }

    void Start()
    {
        // Start runs once per object, and Reflesh_Data repeats this same branching for later
        // changes to SDK_Data.
        if (SDK_Data.HaveLastLoginData)
        {//如果有上次登入紀錄
            if (SDK_Data.Login_Kind == 2)
            {//FB登入隱藏綁定和純登入
                Btn_Login.gameObject.SetActive(false);
                Btn_Bind.gameObject.SetActive(false);
                Btn_Facebook.gameObject.SetActive(true);
                Txt_Id.text = SDK_Data.Group_Name;
            }
            else
            {//普通登入隱藏純登入
                Btn_Login.gameObject.SetActive(true);
                Btn_Facebook.gameObject.SetActive(false);
                Txt_Id.text = SDK_Data.LoginId;
                if (SDK_Data.isquick == 1)//顯示快速綁定
                {
                    Btn_Bind.gameObject.SetActive(true);
                }
                else
                {
                    Btn_Bind.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SDK_Data.mInit.Open_UI_Start(); ;
        }
    }
    /// <summary>
    /// Only the enabled flags change; the visibility set through SetActive is untouched.
    /// </summary>
    public void Enable_AllButton()
    {
        Btn_Bind.enabled = true;
        Btn_Facebook.enabled = true;
        Btn_Login.enabled = true;
    }

    public void Disable_AllButton()
    {
        Btn_Bind.enabled = false;
        Btn_Facebook.enabled = false;
        Btn_Login.enabled = false;
    }


    public void Reflesh_Data()
    {
        Debug.Log("REFLESH DATA");
        if(SDK_Data.HaveLastLoginData)
        {//如果有上次登入紀錄
            if(SDK_Data.Login_Kind==2)
            {//FB登入隱藏綁定和純登入
                Btn_Login.gameObject.SetActive(false);
                Btn_Bind.gameObject.SetActive(false);
                Btn_Facebook.gameObject.SetActive(true);
                Txt_Id.text = SDK_Data.Group_Name;
            }
            else
            {//普通登入隱藏純登入
                Btn_Login.gameObject.SetActive(true);
                Btn_Facebook.gameObject.SetActive(false);
                Txt_Id.text = SDK_Data.LoginId;
                if (SDK_Data.isquick == 1)//顯示快速綁定
                {
                    Btn_Bind.gameObject.SetActive(true);
                }
                else
                {
                    Btn_Bind.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            SDK_Data.mInit.Open_UI_Start(); ;
        }
    }


    public void Click_Back()
    {
        Debug.Log("Click_Back");
        SDK_Data.mInit.Open_UI_Start();
        // Back opens the start screen first, then logs out of Facebook only when the saved login
        // is of kind 2.
        if(SDK_Data.HaveLastLoginData)
        {
            if(SDK_Data.Login_Kind==2)
            {
                FB.LogOut();
            }
        }
    }

    public void Click_Very_Accestoken()
    {
        Debug.Log("Click_Very_Accestoken");
        Disable_AllButton();
        // Sends the stored SDK_Data.AccessToken; the buttons stay disabled after the call.
        SDK_Data.mInit.Veri_Token(SDK_Data.AccessToken);
    }

    public void Click_Bind()
    {
        Debug.Log("Click_Bind");
        SDK_Data.mInit.Open_UI_Bind();
    }

    public void Click_Login()
    {
        Debug.Log("Click_Login");
        // Only kinds 0 and 1 open ID login; a click while Login_Kind is 2 does nothing.
        if(SDK_Data.Login_Kind==1|| SDK_Data.Login_Kind == 0)
        {
            SDK_Data.mInit.Open_UI_IdLogin();
        }
        else
        {
            return;
        }
    }

    public void Click_Facebook()
    {
        Debug.Log("Click_Facebook");
        Disable_AllButton();
        // Login_Kind is passed through, so one call serves whichever group login kind was saved.
        SDK_Data.mInit.Group_Login(SDK_Data.Login_Kind,SDK_Data.Group_Id,SDK_Data.Group_Token);
    }
}
