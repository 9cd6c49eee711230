/*
 * Account login form. Click_Login disables the three buttons, strips spaces from the account and
 * password and lowers their case, then checks each for emptiness and for length bounds from
 * SDK_Data. On failure it shows a message and re-enables the buttons. A valid pair is stored in
 * SDK_Data.LoginId and passed to SDK_Data.mInit.Login, with the buttons still disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_G03 : MonoBehaviour
{
    public Button Btn_Login;
    public Button Btn_Back;
    public Button Btn_ResetPass;
    public InputField Input_Id;
    public InputField Input_Pass;
    void Awake()
    {
        Debug.Log("S_G03  START  START  START");
        SDK_Data.mLogin= this;
    }

    public void Clear_Txt()
    {
        Input_Id.text = string.Empty;
        Input_Pass.text = string.Empty;
    }

    public void Enable_Button()
    {
        Btn_Login.enabled = true;
        Btn_Back.enabled = true;
        Btn_ResetPass.enabled = true;
    }

    public void Disable_Button()
    {
        Btn_Login.enabled = false;
        Btn_Back.enabled = false;
        Btn_ResetPass.enabled = false;
    }


    public void Click_Back()
    {
        Debug.Log("Click_Back");
        SDK_Data.mInit.Open_UI_Start();
    }

    public void Click_Login()
    {
        Debug.Log("Click_Login");
        Disable_Button();
        string _id = Input_Id.text;
        string _pass = Input_Pass.text;

        


        // Emptiness is tested on the raw text. An input of only spaces passes here and reaches the
        // length check with length 0 after stripping.
        if (_id == string.Empty)
        {
            SDK_Data.mInit.Show_Msg("請輸入帳號");
            Enable_Button();
            return;
        }
        else
        {
            _id=_id.Replace(" ", string.Empty);
            _id=_id.ToLower();
            if (_id.Length < SDK_Data.min_id_len||_id.Length>SDK_Data.max_id_len)
            {
                // Messages on this screen are fixed and not chosen by LANGUAGE_NO.
                SDK_Data.mInit.Show_Msg("帳號長度限制為6-15碼");
                Enable_Button();
                return;
            }
        }
        if (_pass == string.Empty)
        {
            SDK_Data.mInit.Show_Msg("請輸入密碼");
            Enable_Button();
            return;
        }
        else
        {
            _pass=_pass.Replace(" ", string.Empty);
            _pass=_pass.ToLower();
            // Measured after normalization. For example, "Ab 1234" becomes "ab1234", length 6,
            // compared inclusively against min_pass_len and max_pass_len.
            if (_pass.Length < SDK_Data.min_pass_len||_pass.Length>SDK_Data.max_pass_len)
            {
                SDK_Data.mInit.Show_Msg("帳號長度限制為6-12碼");
                Enable_Button();
                return;
            }
        }
        SDK_Data.LoginId = _id;
        SDK_Data.mInit.Login(_id,_pass);

    }

    public void Click_ResetPass()
    {
        Debug.Log("Click_ResetPass");
        // Buttons are disabled before switching to the reset-password screen, and this method does
        // not re-enable them.
        Disable_Button();
        SDK_Data.mInit.Open_UI_ResetPass();
    }
}
