/*
 * Shows a plain message popup with the text passed to Show_Msg. The two-argument overload also
 * records a screen tag. Click_Close uses that tag to reopen the start or ID-login screen, closes
 * the popup and clears the tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg : MonoBehaviour
{

    
    public Text Txt_Msg;

    string ui_name = string.Empty;
       

    // Use this for initialization
    void Awake()
    {
        // Registers this instance in the shared SDK_Data so other screens can reach it through
        // SDK_Data.mMsg.
        SDK_Data.mMsg = this;
    }

    // Use this for initialization
    void Start()
    {
	
    }
   
    public void Show_Msg(string aa)
    {
        Debug.Log("Msg Show_Msg:"+aa);
        Txt_Msg.text = string.Empty;
        Txt_Msg.text = aa;
     
    }
    public void Show_Msg(string aa,string _ui_name)
    {
        Debug.Log("Show_Msg");
        Txt_Msg.text = string.Empty;
        Txt_Msg.text = aa;
        ui_name = _ui_name;

    }

    public void Click_Close()
    {
        Debug.Log("Click_Close");
        // Any tag other than "start" or "login", including an empty one, only closes the popup.
        if(ui_name=="start")
        {
            SDK_Data.mInit.Open_UI_Start();
        }
        if(ui_name=="login")
        {
            SDK_Data.mInit.Open_UI_IdLogin();
        }
        SDK_Data.mInit.Close_MsgUI();
        ui_name = string.Empty;
    }
}
