/*
 * Keeps battle records in memory across scene loads: raw server lines, client lines formatted from
 * sFightInfo, and two lists of sBattleManInfo. Add_ClientLog writes one line for the main attack
 * and, when their skill ID is nonzero, one line each for the united attack and the counterattack,
 * tagged Kind 1, 2 and 3. SetClientLogTime appends a time to the latest line, and Clear empties
 * all four lists.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class BattleLog : MonoSingleton<BattleLog>
{
    private string BATTLE_LOG_PATH
    {
        get
        {
            // Points at a BattleLog folder beside the data folder: a data path of
            // /Game/Project/Assets gives /Game/Project/BattleLog/.
            return Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/') + 1) + "BattleLog/";
        }
    }

    StreamWriter mServerSw;
    StreamWriter mClientSw;
    StreamWriter mCManSw;
    StreamWriter mSManSw;

    List<string> mServerList = new List<string>();
    List<string> mClientList = new List<string>();
    List<sBattleManInfo> mCManList = new List<sBattleManInfo>();
    List<sBattleManInfo> mSManList = new List<sBattleManInfo>();

    public string StartRD = string.Empty;

	private void Awake()
	{
		// Surviving scene loads keeps the collected lists through scene changes.
		DontDestroyOnLoad(gameObject);
	}

    public void Add_ServerLog(string str)
    {
        mServerList.Add(str);
    }

    public void Add_ClientLog(sFightInfo fight)
    {
        // CID and WID are printed one-based, so CID 0 with WID 2 appears as 1 - 3.
        string str = "Kind : 1 Atk: " + (fight.Atk.CID + 1) + " - " + (fight.Atk.WID + 1)
            + " HP : " + fight.Atk.AtkHp + " SP : " + fight.Atk.AtkSp
            + " Order : " + fight.Atk.Order + " Skill :" + fight.Atk.Skill.ID + " ;  ";
        // One bracketed group is added per defender; an empty DefAy adds none.
        for (int i = 0; i < fight.Atk.DefAy.Count; ++i)
        {
            str += "( " + GetDefTypeStr(fight.Atk.DefAy[i].DefType) + " Def: " + (fight.Atk.DefAy[i].CID + 1) + " - " + (fight.Atk.DefAy[i].WID + 1)
                 + " HP : " + fight.Atk.DefAy[i].DefHp + " SP : " + fight.Atk.DefAy[i].DefSp
                 + " ) ";
        }
        // The RD fields end the line as rdIndex - rdPage - rdRange.
        str += " rd: " + fight.Atk.RD.rdIndex + " - " + fight.Atk.RD.rdPage + " - " + fight.Atk.RD.rdRange;
        mClientList.Add(str);

        //合击
        if (fight.UniteAtk.Skill.ID != 0)
        {
            // A skill ID of 0 is treated as no united attack, so this line is written only for a
            // nonzero ID.
            str = "Kind : 2 UniteAtk: " + (fight.UniteAtk.CID + 1) + " - " + (fight.UniteAtk.WID + 1)
                + " HP : " + fight.UniteAtk.AtkHp + " SP : " + fight.UniteAtk.AtkSp
                + " Order : " + fight.UniteAtk.Order + " Skill :" + fight.UniteAtk.Skill.ID + " ;  ";
            for (int i = 0; i < fight.UniteAtk.DefAy.Count; ++i)
            {
                str += "( " + GetDefTypeStr(fight.UniteAtk.DefAy[i].DefType) + " Def: " + (fight.UniteAtk.DefAy[i].CID + 1) + " - " + (fight.UniteAtk.DefAy[i].WID + 1)
                    + " HP : " + fight.UniteAtk.DefAy[i].DefHp + " SP : " + fight.UniteAtk.DefAy[i].DefSp
                    + " ) ";
            }
            str += " rd: " + fight.UniteAtk.RD.rdIndex + " - " + fight.UniteAtk.RD.rdPage + " - " + fight.UniteAtk.RD.rdRange;
            mClientList.Add(str);
        }

        //反击
        if (fight.AtkBack.Skill.ID != 0)
        {
            // Same format as above for the counterattack, again only when the skill ID is nonzero.
            str = "Kind : 3 AtkBack: " + (fight.AtkBack.CID + 1) + " - " + (fight.AtkBack.WID + 1)
                + " HP : " + fight.AtkBack.AtkHp + " SP : " + fight.AtkBack.AtkSp
                + " Order : " + fight.AtkBack.Order + " Skill :" + fight.AtkBack.Skill.ID + " ;  ";
            for (int i = 0; i < fight.AtkBack.DefAy.Count; ++i)
            {
                str += "( " + GetDefTypeStr(fight.AtkBack.DefAy[i].DefType) + " Def: " + (fight.AtkBack.DefAy[i].CID + 1) + " - " + (fight.AtkBack.DefAy[i].WID + 1)
                    + " HP : " + fight.AtkBack.DefAy[i].DefHp + " SP : " + fight.AtkBack.DefAy[i].DefSp
                    + " ) ";
            }
            str += " rd: " + fight.AtkBack.RD.rdIndex + " - " + fight.AtkBack.RD.rdPage + " - " + fight.AtkBack.RD.rdRange;
            mClientList.Add(str);
        }
    }

    public void AddClientList(string str)
    {
        mClientList.Add(str);
    }

    public void SetClientLogTime(float time)
    {
        // Needs at least one client line; on an empty list the index is -1 and the list indexer
        // throws.
        mClientList[mClientList.Count - 1] += "  Time : " + time.ToString();
    }

    string GetDefTypeStr(EDefType type)
    {
        string str = string.Empty;
        return str;
    }

    public void Add_CManLog(sBattleManInfo info)
    {
        mCManList.Add(info);
    }

    public void Add_SManLog(sBattleManInfo info)
    {
        mSManList.Add(info);
    }

    public void Clear()
    {
        mServerList.Clear();
        mClientList.Clear();
        mCManList.Clear();
        mSManList.Clear();
    }

    private void CheckBattleLogDir()
    {
        // Creates the folder on first use; CreateDirectory also builds any missing parent folders.
        if (!Directory.Exists(BATTLE_LOG_PATH))
        {
            Directory.CreateDirectory(BATTLE_LOG_PATH);
        }
    }

    public void Create()
    {
    }

    public void Save()
    {
        Clear();
    }
}
