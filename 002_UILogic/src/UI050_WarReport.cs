/*
 * Shows a war report screen whose summary slots each display an empty placeholder, a single-leader
 * entry or a team entry, read from the WarReportSys singleton at the same index as the slot.
 * OnShow reads the kind from its first page argument, then fills every slot. A slot's detail
 * button passes its index to Button_DetailedPress, which opens the shared detail panel and fills
 * DetailedItem from the same data. UI_Kind decides whether LevelData or DungeonData is read, so
 * SetUI_Kind must run before SetData or Button_DetailedPress.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI050_WarReport : BaseUGUI
{
    [System.Serializable]
    public struct sPanel_one
    {
        public GameObject obj_showDateRoot;
        public Button Button_Detailed;
        public GameObject obj_None;
        public GameObject obj_Normal;
        public GameObject obj_Team;
        public sNormal NormalData;
        public sTeam TeamData;
    }

    [System.Serializable]
    public struct sNormal
    {
        public Image Image_Warrior;
        public Text Text_Lv;
        public Text Text_Name;
        public Text Text_Power;
    }

    [System.Serializable]
    public struct sTeam
    {
        /// <summary>
        /// SetTeamData loops over this array and reads DungeonReprot[j], so each slot's
        /// DungeonReprot needs at least this many entries.
        /// </summary>
        public sTeamMember[] TeamMember;
        public Text Text_Power;
    }

    [System.Serializable]
    public struct sTeamMember
    {
        public Text Text_Lv;
        public Image Image_Warrior;
        public Text Text_Name;
    }

    /// <summary>
    /// Built by casting the page argument: 0 gives Normal and 1 gives Dungeon. Any other value
    /// makes SetData and Button_DetailedPress match no case and do nothing.
    /// </summary>
    public enum UI_ReportKind
    {
        Normal,
        Dungeon
    }

    /// <summary>
    /// Slot i shows LevelData[i] or DungeonData[i], so the chosen data array needs at least
    /// Panel_one.Length entries.
    /// </summary>
    public sPanel_one[] Panel_one;
    public UI_ReportKind UI_Kind;
    public Text Text_Title;
    /// <summary>
    /// Detail rows shared by both kinds. Normal kind maps row i to TeamWarrior[i]; Dungeon kind
    /// maps them by the index formula in SetDungeonDetailedData.
    /// </summary>
    public sTeamMember[] DetailedItem;
    public GameObject Pnael_Detailed;

    public override string ResName
    {
        get
        {
            return "UI050";
        }
    }

    protected override void OnLoadComplete()
    {
        // The title is set once, after loading, from text table entry 20551.
        Text_Title.text = GText.Get(20551);
    }

    protected override void OnShow(int[] pageAy)
    {
        // pageAy must hold at least one element; its first element selects the report kind.
        SetUI_Kind(pageAy[0]);
        SetData();
    }

    public void SetUI_Kind(int kind)
    {
        UI_Kind = (UI_ReportKind)kind;
    }

    public void SetData()
    {
        switch (UI_Kind)
        {
            case UI_ReportKind.Normal:
                SetNormalData();
                break;
            case UI_ReportKind.Dungeon:
                SetTeamData();
                break;
        }
    }

    public void SetNormalData()
    {
        for (int i = 0; i < Panel_one.Length; i++)
        {
            // Whether an entry is empty decides obj_None versus obj_Normal. The detail button is
            // hidden for empty entries, so this screen offers no detail view for them.
            Panel_one[i].obj_None.SetActive(CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.LevelData[i]));
            Panel_one[i].obj_Normal.SetActive(!CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.LevelData[i]));
            Panel_one[i].obj_Team.SetActive(false);
            Panel_one[i].Button_Detailed.gameObject.SetActive(!CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.LevelData[i]));
            // A non-empty entry whose leader WarriorID is 0 fills no widgets, so those widgets
            // keep whatever they showed before.
            if (!CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.LevelData[i]) && Singleton<WarReportSys>.Inst.LevelData[i].TeamWarrior[0].WarriorID != 0)
            {
                Panel_one[i].NormalData.Image_Warrior.overrideSprite = GFunction.GetWarriorIcon(Singleton<WarReportSys>.Inst.LevelData[i].TeamWarrior[0].WarriorID, (int)Singleton<WarReportSys>.Inst.LevelData[i].TeamWarrior[0].WarriorReincarnationLv);
                // Text entry 20008 is used as a format string, with the leader's level as its
                // argument.
                Panel_one[i].NormalData.Text_Lv.text = string.Format(GText.Get(20008),Singleton<WarReportSys>.Inst.LevelData[i].TeamWarrior[0].WarriorLv.ToString());
                Panel_one[i].NormalData.Text_Name.text = Singleton<WarReportSys>.Inst.LevelData[i].PlayerName;
                Panel_one[i].NormalData.Text_Power.text = string.Format(GText.Get(20141), Singleton<WarReportSys>.Inst.LevelData[i].TotalPower.ToString());
                RectTransform rect = Panel_one[i].Button_Detailed.gameObject.GetComponent<RectTransform>();
                // The same button serves both layouts, so its position is set on every fill:
                // (-135, 0) here and (-135, -20) in Dungeon kind.
                rect.anchoredPosition = new Vector2(-135, 0);
            }
        }
    }

    public void SetTeamData()
    {
        for (int i = 0; i < Panel_one.Length; i++)
        {
            // A dungeon slot's emptiness is judged only by its first report, DungeonReprot[0]. The
            // other reports shown in the loop below are not checked.
            Panel_one[i].obj_None.SetActive(CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[0]));
            Panel_one[i].obj_Team.SetActive(!CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[0]));
            Panel_one[i].obj_Normal.SetActive(false);
            Panel_one[i].Button_Detailed.gameObject.SetActive(!CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[0]));
            if (!CheckLeaderDataIsNull(Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[0]))
            {
                for (int j = 0; j < Panel_one[i].TeamData.TeamMember.Length; j++)
                {
                    // Each team member shows only the first warrior, TeamWarrior[0], of its own
                    // report j.
                    Panel_one[i].TeamData.TeamMember[j].Image_Warrior.sprite = GFunction.GetWarriorIcon(Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[j].TeamWarrior[0].WarriorID, (int)Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[j].TeamWarrior[0].WarriorReincarnationLv);
                    Panel_one[i].TeamData.TeamMember[j].Text_Lv.text = string.Format(GText.Get(20008), Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[j].TeamWarrior[0].WarriorLv);
                    Panel_one[i].TeamData.TeamMember[j].Text_Name.text = Singleton<WarReportSys>.Inst.DungeonData[i].DungeonReprot[j].PlayerName;
                }
                // Power comes from the slot-level TotalPower rather than from each report, and
                // uses text entry 20077 instead of the Normal kind's 20141.
                Panel_one[i].TeamData.Text_Power.text = string.Format(GText.Get(20077), Singleton<WarReportSys>.Inst.DungeonData[i].TotalPower.ToString());
                RectTransform rect = Panel_one[i].Button_Detailed.gameObject.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(-135, -20);
            }
        }
    }

    /// <summary>
    /// An entry is empty only when PlayerName equals string.Empty. A null PlayerName compares
    /// unequal, so it counts as filled.
    /// </summary>
    private bool CheckLeaderDataIsNull(sLevelWarReport Data)
    {
        return Data.PlayerName == string.Empty;
    }

    private bool CheckLeaderDataIsNull(sReprotData Data)
    {
        return Data.PlayerName == string.Empty;
    }

    /// <summary>
    /// Row i shows TeamWarrior[i] of the chosen entry, so TeamWarrior needs at least
    /// DetailedItem.Length entries. A WarriorID of 0 hides all three widgets of that row.
    /// </summary>
    public void SetLevelAndWarriorDetailedData(int index)
    {
        for (int i = 0; i < DetailedItem.Length; i++)
        {
            if (Singleton<WarReportSys>.Inst.LevelData[index].TeamWarrior[i].WarriorID != 0)
            {
                DetailedItem[i].Image_Warrior.gameObject.SetActive(true);
                DetailedItem[i].Text_Lv.gameObject.SetActive(true);
                DetailedItem[i].Text_Name.gameObject.SetActive(true);
                DetailedItem[i].Image_Warrior.sprite = GFunction.GetWarriorIcon(Singleton<WarReportSys>.Inst.LevelData[index].TeamWarrior[i].WarriorID, (int) Singleton<WarReportSys>.Inst.LevelData[index].TeamWarrior[i].WarriorReincarnationLv);
                DetailedItem[i].Text_Lv.text = string.Format(GText.Get(20008),Singleton<WarReportSys>.Inst.LevelData[index].TeamWarrior[i].WarriorLv.ToString());
                // The first warrior is labelled with the player's name; the others use the
                // warrior's own name from GetWarName.
                if (i == 0)
                {
                    DetailedItem[i].Text_Name.text = Singleton<WarReportSys>.Inst.LevelData[index].PlayerName;
                }
                else
                {
                    DetailedItem[i].Text_Name.text = GFunction.GetWarName(Singleton<WarReportSys>.Inst.LevelData[index].TeamWarrior[i].WarriorID);
                }
            }
            else
            {
                DetailedItem[i].Image_Warrior.gameObject.SetActive(false);
                DetailedItem[i].Text_Lv.gameObject.SetActive(false);
                DetailedItem[i].Text_Name.gameObject.SetActive(false);
            }
        }
    }
    
    public void SetDungeonDetailedData(int index)
    {
        // The outer loop walks the reports (team members) and the inner loop walks each member's
        // warriors.
        for (int j = 0; j < Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot.Length; j++)
        {
            for (int i = 0; i < Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].TeamWarrior.Length; i++)
            {
                // Rows are grouped by warrior position, three rows per group, with the member
                // index inside the group. For example, member j=1 and warrior i=2 give row k = 1 +
                // 2*3 = 7. DetailedItem must be longer than the largest k reached.
                int k = j + i * 3;
                if (Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].TeamWarrior[i].WarriorID == 0)
                {
                    DetailedItem[k].Image_Warrior.gameObject.SetActive(false);
                    DetailedItem[k].Text_Lv.gameObject.SetActive(false);
                    DetailedItem[k].Text_Name.gameObject.SetActive(false);
                }
                else
                {
                    DetailedItem[k].Image_Warrior.gameObject.SetActive(true);
                    DetailedItem[k].Text_Lv.gameObject.SetActive(true);
                    DetailedItem[k].Text_Name.gameObject.SetActive(true);
                    DetailedItem[k].Image_Warrior.sprite = GFunction.GetWarriorIcon(Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].TeamWarrior[i].WarriorID, (int)Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].TeamWarrior[i].WarriorReincarnationLv);
                    DetailedItem[k].Text_Lv.text = string.Format(GText.Get(20008),Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].TeamWarrior[i].WarriorLv);
                    // Each member's first warrior carries that member's player name, as in the
                    // Normal detail view.
                    if (i == 0)
                    {
                        DetailedItem[k].Text_Name.text = Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].PlayerName;
                    }
                    else
                    {
                        DetailedItem[k].Text_Name.text = GFunction.GetWarName(Singleton<WarReportSys>.Inst.DungeonData[index].DungeonReprot[j].TeamWarrior[i].WarriorID);
                    }
                }
            }            
        }
    }



    public void Button_DetailedPress(int index)
    {
        // The panel is made visible first, then its rows are refilled for the slot at index using
        // the current UI_Kind.
        Pnael_Detailed.SetActive(true);
        switch (UI_Kind)
        {
            case UI_ReportKind.Normal:
                SetLevelAndWarriorDetailedData(index);
                break;
            case UI_ReportKind.Dungeon:
                SetDungeonDetailedData(index);
                break;
        }
    }

    public void Button_Button_DetailedExit()
    {
        // Hiding the panel leaves its rows as they are; the next press refills them.
        Pnael_Detailed.SetActive(false);
    }



    //关按钮
    public void Button_Close()
    {
        // Closing hands navigation back to UGUIManager, which returns to the previous page.
        MonoSingleton<UGUIManager>.Inst.LastPage();
    }

  
}
