/*
 * Password-reset form. Click_ChangePass disables the reset button and requires an account and a
 * well-formed email. On failure it shows a localized message and re-enables the button. Valid
 * input goes to SDK_Data.mInit.Change_Pass. Clear_Text empties both fields, and when the typed
 * account equals SDK_Data.LoginId, it first deletes lastlogin.txt through SDK_Data.DeleteFile.
 */
using UnityEngine;
using UnityEngine.UI;
public class S_G04 : MonoBehaviour
{
    public InputField Input_Id;
    public InputField Input_Mail;
    public Button Btn_ResetPass;

    // Use this for initialization
    void Awake()
    {
        SDK_Data.mChange = this;
    }

    public void Click_Back()
    {
        Debug.Log("Click_Back");
        SDK_Data.mInit.Open_UI_IdLogin();
    }

    public void Enable_AllButton()
    {
        Btn_ResetPass.enabled = true;
    }

    public void Disable_AllButton()
    {
        Btn_ResetPass.enabled = false;
    }

    public void Clear_Text()
    {
        string _id = Input_Id.text;
        // Compared on the raw text, with no space stripping or lowercasing, so " abc" does not
        // match "abc".
        if (_id==SDK_Data.LoginId)
        {
            SDK_Data.DeleteFile("lastlogin.txt");
        }
        Input_Id.text = string.Empty;
        Input_Mail.text=string.Empty;
    
    }

    public void Click_ChangePass()
    {
        Debug.Log("Click_ChangePass");
        // Disabled before validation; each failing branch below re-enables it before returning.
        Disable_AllButton();
        string _id = Input_Id.text;
        string _mail = Input_Mail.text;
        if (_id == string.Empty)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("請輸入帳號");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("请输入账号");
            }
            Enable_AllButton();
            return;
        }
        else
        {
            // The account only loses its spaces here and is not lowered, unlike on the login and
            // registration screens.
            _id=_id.Replace(" ", string.Empty);
        }
        if (_mail == string.Empty)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("請輸入信箱");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("请输入信箱");
            }
            Enable_AllButton();
            return;
        }
        else
        {
            _mail=_mail.Replace(" ", string.Empty);
            _mail=_mail.ToLower();
            if (!SDK_Data.Is_Email(_mail))
            {
                if (SDK_Data.LANGUAGE_NO == 1)
                {
                    SDK_Data.mInit.Show_Msg("請輸入正確信箱");
                }
                else
                {
                    SDK_Data.mInit.Show_Msg("请输入正确信箱");
                }
                Enable_AllButton();
                return;
            }
        }
      
        // On success the button stays disabled; this method does not re-enable it.
        SDK_Data.mInit.Change_Pass(_id,_mail);
    }

}
