/*
 * Binds an account and password to the current session. Click_Bind disables the bind button, then
 * normalizes and validates the inputs in the same order as registration. On the first failure it
 * shows a localized message and re-enables the button. Unlike registration, the email may be
 * empty, but a non-empty one must pass Is_Email. Valid input goes to SDK_Data.mInit.Bind_Quick_Id
 * together with SDK_Data.LoginId and SDK_Data.AccessToken, with the button still disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_G03_2 : MonoBehaviour
{
    public InputField Input_Id;
    public InputField Input_Pass;
    public InputField Input_Pass2;
    public InputField Input_Email;
    public Button Btn_Bind;



    void Awake()
    {
        Debug.Log("Start Start Start");
        SDK_Data.mBind = this;
    }
    /// <summary>
    /// Empties all four inputs, the optional email included.
    /// </summary>
    public void Clear_Text()
    {
        Input_Id.text = string.Empty;
        Input_Pass.text = string.Empty;
        Input_Pass2.text = string.Empty;
        Input_Email.text = string.Empty;
    }

    public void Enable_AllButton()
    {
        Btn_Bind.enabled = true;
    }


    public void Disable_AllButton()
    {
        Btn_Bind.enabled = false;
    }

    /// <summary>
    /// Closes only the bind overlay through Close_UI_Bind.
    /// </summary>
    public void Click_CloseBind()
    {
        Debug.Log("Click_CloseBind");
        SDK_Data.mInit.Close_UI_Bind();
    }

    public void Click_Bind()
    {
        Debug.Log("Click_Bind");
        Disable_AllButton();
        string _id = Input_Id.text;
        string _pass = Input_Pass.text;
        string _pass2 = Input_Pass2.text;
        string _mail = Input_Email.text;


        if (_id == string.Empty)
        {
            // LANGUAGE_NO 1 picks the traditional Chinese text; any other value gets the
            // simplified text.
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
            // Spaces are stripped and letters lowered before the length test. For example, " MyId
            // 01" becomes "myid01", 6 characters.
            _id=_id.Replace(" ", string.Empty);
            _id=_id.ToLower();
            if (_id.Length < SDK_Data.min_id_len || _id.Length > SDK_Data.max_id_len)
            {
                if (SDK_Data.LANGUAGE_NO == 1)
                {
                    SDK_Data.mInit.Show_Msg("帳號長度限制為6-15碼");
                }
                else
                {
                    SDK_Data.mInit.Show_Msg("账号长度限制为6-15码");

                }
                Enable_AllButton();
                return;
            }
        }
        if (_pass == string.Empty)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("請輸入密碼");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("请输入密码");
            }
            Enable_AllButton();
            return;
        }
        else
        {
            // Normalized like the confirmation below, so differences only in case or spaces do not
            // count as a mismatch.
            _pass=_pass.Replace(" ", string.Empty);
            _pass=_pass.ToLower();
        }
        if (_pass2 == string.Empty)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("請輸入確認密碼");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("请输入确认密码");
            }
                Enable_AllButton();
            return;
        }
        else
        {
            _pass2 = _pass2.Replace(" ", string.Empty);
            _pass2 = _pass2.ToLower();
        }
        if (_pass != _pass2)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("密碼和確認密碼不相同");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("密码和确认密码不相同");

            }
            Enable_AllButton();
            return;
        }
        // Tested on the normalized password, which equals the confirmation at this point.
        if (_pass.Length < SDK_Data.min_pass_len || _pass.Length > SDK_Data.max_pass_len)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("帳號長度限制為6-12碼");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("账号长度限制为6-12码");
            }
            Enable_AllButton();
            return;
        }
    
        // An empty email skips validation and is sent as an empty string.
        if(_mail != string.Empty)
        {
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

        // Lowered only after Is_Email accepted the typed text.
        _mail=_mail.ToLower();

        }
        // The character checks come after the email check, so these errors are reported last.
        if (!SDK_Data.IsNumandEG(_id))
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("帳號請輸入英文或數字");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("账号请输入英文或数字");
            }
            Enable_AllButton();
            return;
        }
        
        if (!SDK_Data.IsNumandEG(_pass))
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("密碼請輸入英文或數字");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("密码请输入英文或数字");
            }
            Enable_AllButton();
            return;
        }


        // LoginId here is the session's current account, not the new _id; this screen never writes
        // LoginId.
        SDK_Data.mInit.Bind_Quick_Id(_id,_pass,_mail,SDK_Data.LoginId, SDK_Data.AccessToken);
    }
}
