/*
 * Runs a two-page panel with a two-button tab strip and three sworn sub-panels. OnShow resets the
 * tab to Info and recolours the buttons, then takes the page from pageAy[0] and switches the page
 * objects. Both update methods first hide all three sub-panels. ShowSwornUI and AddSwornUI open
 * them again later. NowStage and mNowPage are the state the methods share. The order in OnShow
 * matters, because page 1 hides the tab buttons that UpdateButtonColor just set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI113_Sworn : BaseUGUI
{
    //page
    public const int PAGE_BTN = 2;
    /// <summary>
    /// Set from OnShow and matched against mPageButton indices. Page 1 also loads textures and
    /// hides both tab buttons.
    /// </summary>
    private byte mNowPage; //0~1

    [SerializeField]
    public enum ESworn : byte
    {
        None = 0,
        Info,
        Support
    }

    [Serializable]
    public struct UI_SwornButton
    {
        public Image Image_BG;
        public Image Image_now;
        public Text Text;
        public GameObject BtnObj;
    }

    [Serializable]
    public struct SwornPageButton
    {
        public GameObject PageObj;
        public GameObject TopObj;
    }
    public ESworn NowStage = ESworn.Info;

    /// <summary>
    /// Element i stands for ESworn value i + 1, since None takes 0.
    /// </summary>
    public UI_SwornButton[] ButtonAy = new UI_SwornButton[2];
    public SwornPageButton[] mPageButton = new SwornPageButton[PAGE_BTN];

    public GameObject SSwornMainObj;
    public GameObject ESwornMainObj;
    public GameObject AddSwornObj;

    public GameObject Prize_Grid;
    public sItemMail Prize_GridAy;
    [Serializable]
    public struct Prize_GridButton
    {
        public Image Image_Prize;
        public Text Count_Prize;
        public GameObject BtnObj;
        public Button HintBtn;
    }
    public Prize_GridButton[] Prize_GridBtnAy = new Prize_GridButton[4];
  
    public InfiniteScrollSys SkillSCRsys;

    //middle button
    private void Button_ChangeOnClick(int SwornKind)
    {
        // The int is cast without a range check. A value outside ESworn leaves every button
        // unhighlighted.
        NowStage = (ESworn)SwornKind;
        UpdateButtonColor();
    }

    public void UpdateHelper()
    {

    }

    private void UpdateButtonColor()
    {
        // Clears the sub-panels so that only the tab strip changes here.
        AddSwornObj.SetActive(false);
        SSwornMainObj.SetActive(false);
        ESwornMainObj.SetActive(false);
        for (int i = 0; i < ButtonAy.Length; ++i)
        {
            // Offset by one because None is 0: Info (1) highlights ButtonAy[0] and Support (2)
            // highlights ButtonAy[1]. None highlights nothing.
            if (i + 1 == (byte)NowStage)
            {
                ButtonAy[i].Image_BG.color = GColor.Game_Color_1;
                ButtonAy[i].Text.color = GColor.Game_Color_1;
                ButtonAy[i].Image_now.gameObject.SetActive(true);
                ButtonAy[i].BtnObj.SetActive(true);
            }
            else
            {
                ButtonAy[i].Image_BG.color = GColor.Game_Color_91;
                ButtonAy[i].Text.color = GColor.Game_Color_91;
                ButtonAy[i].Image_now.gameObject.SetActive(false);
                ButtonAy[i].BtnObj.SetActive(false);
            }
        }
        
    }

    public void UpdateUnit(int count, ref SwornUnit.SwornItem unit)
    {

    }
    
    private void UpdatePageBtn()
    {
        AddSwornObj.SetActive(false);
        SSwornMainObj.SetActive(false);
        ESwornMainObj.SetActive(false);

        for (int i = 0; i < mPageButton.Length; ++i)
        {
            // If mNowPage is PAGE_BTN or higher, no index matches and every page stays hidden.
            if (mNowPage == i)
            {
                mPageButton[i].PageObj.SetActive(true);
                mPageButton[i].TopObj.SetActive(true);
                if (i == 1)
                {
                    // Children are found by name path. If a child named here is missing, Find
                    // returns null and the GetComponent call throws.
                    TextureManager.Load(@"T_022", mPageButton[i].PageObj.transform.Find("S02").transform.Find("T01").GetComponent<RawImage>(), true, null);
                    TextureManager.Load(@"T_021", mPageButton[i].PageObj.transform.Find("S03").transform.Find("T01").GetComponent<RawImage>(), true, null);
                }
            }
            else
            {
                mPageButton[i].PageObj.SetActive(false);
                mPageButton[i].TopObj.SetActive(false);
            }
        }

        // Runs after the loop and overrides the BtnObj state that UpdateButtonColor set, so page 1
        // never shows the tab buttons.
        if (mNowPage == 1)
        {
            ButtonAy[0].BtnObj.SetActive(false);
            ButtonAy[1].BtnObj.SetActive(false);

            mPageButton[1].PageObj.transform.Find("S02").transform.Find("B01").transform.Find("L01").GetComponent<Text>().text = GText.Get(20704);
            // This label is a fixed literal, not a GText entry, unlike its sibling.
            mPageButton[1].PageObj.transform.Find("S03").transform.Find("B01").transform.Find("L01").GetComponent<Text>().text = "斷義";
        }
    }
    
    public void AddSwornUI(bool check)
    {
        AddSwornObj.SetActive(check);
        // Formats one text entry into another; the label text is set whether check is true or
        // false.
        AddSwornObj.transform.Find("S03").transform.Find("L02").GetComponent<Text>().text = string.Format(GText.Get(20993), GText.Get(21210));
    }
    public void ShowSwornUI(int kind) //0:特殊結義,1:一般結義
    {
        // Page 0 is shown while page 1's top bar stays visible, because its L01 label serves as
        // the title below.
        mPageButton[0].PageObj.SetActive(true);
        mPageButton[1].PageObj.SetActive(false);
        mPageButton[1].TopObj.SetActive(true);
        // Any kind other than 0 takes the second branch.
        if(kind == 0)
        {
            mPageButton[1].TopObj.transform.Find("L01").GetComponent<Text>().text = GText.Get(21209);
            SSwornMainObj.SetActive(true);
            ESwornMainObj.SetActive(false);
        }
        else
        {
            mPageButton[1].TopObj.transform.Find("L01").GetComponent<Text>().text = GText.Get(21200);
            SSwornMainObj.SetActive(false);
            ESwornMainObj.SetActive(true);
        }
    }

    public void onBackPage()
    {
        // Reverses the page swap from ShowSwornUI. It leaves the sub-panels and page 1's top bar
        // as they are.
        mPageButton[0].PageObj.SetActive(false);
        mPageButton[1].PageObj.SetActive(true);
        
    }
    
    //close
    public void Button_CloseOnClick()
    {
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }



    protected override void OnShow(int[] pageAy)
    {
        NowStage = ESworn.Info;
        UpdateButtonColor();
        // pageAy must hold at least one value. The cast to byte keeps only the low 8 bits.
        mNowPage = (byte)pageAy[0];
        UpdatePageBtn();
    }

    public override string ResName
    {
        get { return "UI113"; }
    }
}
