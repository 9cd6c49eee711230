/*
 * Confirmation popup driven by the shared code SDK_Data.msg_check_no, which is read here but set
 * elsewhere. OK re-enables the start screen's buttons. For codes 1, 2 and 3 it resets SDK_Data and
 * opens ID login, registration or Facebook login. It then closes itself and resets the code to 0.
 * Cancel instead closes the popup and runs quick login for those same codes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_Check : MonoBehaviour
{


    public Text Txt_Msg;

    void Awake()
    {
        SDK_Data.mMsg_Check = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void Show_Msg(string aa)
    {
        Debug.Log("Msg_Check Show_Msg:" + aa);
        Txt_Msg.text = string.Empty;
        Txt_Msg.text = aa;

    }


    public void Click_Ok()
    {
        Debug.Log("Msg_Check OK==> 按下模式" + SDK_Data.msg_check_no);
        SDK_Data.mStart.Enable_AllBtn();
        if (SDK_Data.msg_check_no == 1)
        {
            SDK_Data.Init();
            SDK_Data.mInit.Open_UI_IdLogin();
            SDK_Data.mInit.Close_Msg_CHeck_UI();
        }
        else if(SDK_Data.msg_check_no==2)
        {
            SDK_Data.Init();
            SDK_Data.mInit.Open_UI_Register();
            SDK_Data.mInit.Close_Msg_CHeck_UI();
        }
        else if(SDK_Data.msg_check_no==3)
        {
            SDK_Data.Init();
            SDK_Data.mInit.Open_FBLogin();
            SDK_Data.mInit.Close_Msg_CHeck_UI();
        }
        else
        {
            SDK_Data.mInit.Close_Msg_CHeck_UI();
        }
        // Reset on every OK path, so a stale code cannot redirect the next confirmation.
        SDK_Data.msg_check_no = 0;
    }

    public void Click_Cancel()
    {
        SDK_Data.mStart.Enable_AllBtn();
        Debug.Log("Msg_Check Click_Cancel");
        // Cancel leaves msg_check_no unchanged, and for any code outside 1 to 3 it leaves the
        // popup open.
        if (SDK_Data.msg_check_no == 1 || SDK_Data.msg_check_no == 2|| SDK_Data.msg_check_no == 3)
        {//進行登入然後在登入
            SDK_Data.mInit.Close_Msg_CHeck_UI();
            SDK_Data.mInit.Quick_Login();
        }
    }
}
