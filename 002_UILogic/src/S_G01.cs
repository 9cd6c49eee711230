using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start panel of the account SDK: quick login, id login, register and Facebook login. Its
/// buttons are turned off while a request is out and back on by the message boxes.
/// </summary>
public class S_G01 : MonoBehaviour
{
    public Button Btn_Quick;
    public Button Btn_IdLogin;
    public Button Btn_Register;
    public Button Btn_Facebook;

    void Awake()
    {
        SDK_Data.mStart = this;
    }

    public void Enable_AllBtn()
    {
        SetAllBtn(true);
    }

    public void Disable_AllBtn()
    {
        SetAllBtn(false);
    }

    private void SetAllBtn(bool enable)
    {
        Btn_Quick.enabled = enable;
        Btn_IdLogin.enabled = enable;
        Btn_Register.enabled = enable;
        Btn_Facebook.enabled = enable;
    }

    public void Click_Quick()
    {
        Disable_AllBtn();
        SDK_Data.mInit.Quick_Login();
    }

    public void Click_IdLogin()
    {
        SDK_Data.mInit.Open_UI_IdLogin();
    }

    public void Click_Register()
    {
        SDK_Data.mInit.Open_UI_Register();
    }

    public void Click_Facebook()
    {
        Disable_AllBtn();
        SDK_Data.mInit.Open_FBLogin();
    }
}
