/*
 * Registration form. Click_Register disables its button, reads four inputs and validates them in a
 * fixed order: account, password, confirmation, match, password length, email, then character
 * sets. On the first failure it shows a localized message through SDK_Data.mInit.Show_Msg,
 * re-enables the button and returns. On success it stores the normalized account in
 * SDK_Data.LoginId and passes account, password and email to SDK_Data.mInit.Register, without
 * re-enabling the button here.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_G02 : MonoBehaviour
{

    public InputField Input_Id;
    public InputField Input_Pass;
    public InputField Input_Pass2;
    public InputField Input_Email;
    public Button Btn_Register;



    void Awake()
    {
        SDK_Data.mRegister = this;
    }

    public void Enable_AllButton()
    {
        Btn_Register.enabled = true;
    }

    public void Disable_AllButton()
    {
        Btn_Register.enabled = false;
    }

    public void Click_Back()
    {
        Debug.Log("Click_Back");
        SDK_Data.mInit.Open_UI_Start();
    }

    public void Clear_Txt()
    {
        Input_Id.text = string.Empty;
        Input_Pass.text = string.Empty;
        Input_Pass2.text = string.Empty;
        Input_Email.text = string.Empty;
    }

    public void Click_Register()
    {
        Debug.Log("Click_Register");
        // Disabled before validation so repeated taps cannot start a second attempt. Every early
        // return below re-enables it.
        Disable_AllButton();
        // Cleared first, so a failed validation leaves no earlier account in SDK_Data.LoginId.
        SDK_Data.LoginId = string.Empty;
        string _id = Input_Id.text;
        string _pass = Input_Pass.text;
        string _pass2 = Input_Pass2.text;
        string _mail = Input_Email.text;


        if (_id == string.Empty)
        {
            // LANGUAGE_NO 1 selects the traditional Chinese text. Any other value falls back to
            // the simplified text.
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("帳號未輸入完成");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("账号未输入完成");

            }
            Enable_AllButton();
            return;
        }
        else
        {
            // Spaces are removed and letters lowered before measuring. For example, " AbC 123"
            // becomes "abc123" with length 6, which is checked against min_id_len and max_id_len
            // inclusive.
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
                SDK_Data.mInit.Show_Msg("密碼未輸入完成");

            }
            else
            {
                SDK_Data.mInit.Show_Msg("密码未输入完成");

            }
            Enable_AllButton();
            return;
        }
        else
        {
            // Password and confirmation get the same normalization, so "Pass 12" and "pass12"
            // compare as equal below.
            _pass=_pass.Replace(" ", string.Empty);
            _pass=_pass.ToLower();
        }
        if(_pass2==string.Empty)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("確認密碼未輸入完成");

            }
            else
            {
                SDK_Data.mInit.Show_Msg("确认密码未输入完成");

            }
            Enable_AllButton();
            return;
        }
        else
        {
            _pass2 = _pass2.Replace(" ", string.Empty);
            _pass2 = _pass2.ToLower();
        }
        if(_pass!=_pass2)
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
        // Length is checked after the match test, so a mismatch is reported before a bad length.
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
        if (_mail == string.Empty)
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("請填入信箱");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("请填入信箱");
            }

            Enable_AllButton();
            return;
        }
        else
        {
            // The email is validated as typed, spaces included, and lowered only after it passes.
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
            _mail=_mail.ToLower();
        }
        // The character-set checks run last, so input with symbols first gets the length and email
        // feedback.
        if (!SDK_Data.IsNumandEG(_id))
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("帳號請輸入英文和數字");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("账号请输入英文和数字");
            }
            Enable_AllButton();
            return;
        }
        if (!SDK_Data.IsNumandEG(_pass))
        {
            if (SDK_Data.LANGUAGE_NO == 1)
            {
                SDK_Data.mInit.Show_Msg("密碼請輸入英文和數字");
            }
            else
            {
                SDK_Data.mInit.Show_Msg("密码请输入英文和数字");
            }
            Enable_AllButton();
            return;
        }


        

        // Set just before the request, so whatever handles the result can read the registered
        // account from SDK_Data.
        SDK_Data.LoginId = _id;
        SDK_Data.mInit.Register(_id, _pass, _mail);
    }


}
