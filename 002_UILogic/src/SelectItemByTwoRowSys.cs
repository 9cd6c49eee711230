/*
 * Drives a shared two-row selection list that shows either the server list or the current scene's
 * branches, chosen by SetType. Each query and click handler branches on that mode, so SetType must
 * run before the list is filled. Server rows read from the loaded server list, and branch rows are
 * 0-based indices that become 1-based branch numbers when named or selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectItemByTwoRowSys : Singleton<SelectItemByTwoRowSys>
{
	public enum ESelectType
	{
		ServerList,
		SceneBranch
	}

	private SelectItemByTwoRowSys.ESelectType mSelectType;

	public SelectItemByTwoRowSys.ESelectType SelectType
	{
		get
		{
			return this.mSelectType;
		}
	}

	/// <summary>
	/// Converts the integer passed in when the UI opens into the mode that every later switch
	/// reads.
	/// </summary>
	public void SetType(int usetype)
	{
		this.mSelectType = EnumUtil.ToEnum<SelectItemByTwoRowSys.ESelectType>(usetype);
	}

	public int GetCount()
	{
		switch (this.mSelectType)
		{
		case SelectItemByTwoRowSys.ESelectType.ServerList:
			return Singleton<GData>.Inst.ServerListAy.Count;
		case SelectItemByTwoRowSys.ESelectType.SceneBranch:
			// The branch count comes from the scene system, and row indices run from 0 to BranchNo
			// - 1.
			return (int)MonoSingleton<SceneSys>.Inst.BranchNo;
		default:
			return 0;
		}
	}

	public int GetIdx(int idx)
	{
		switch (this.mSelectType)
		{
		case SelectItemByTwoRowSys.ESelectType.ServerList:
			// In server mode a row maps to the server's ID; in branch mode the row index itself is
			// returned.
			return (int)Singleton<GData>.Inst.ServerListAy[idx].ID;
		case SelectItemByTwoRowSys.ESelectType.SceneBranch:
			return idx;
		default:
			return -1;
		}
	}

	public string GetItemName(int idx)
	{
		switch (this.mSelectType)
		{
		case SelectItemByTwoRowSys.ESelectType.ServerList:
			return Singleton<GData>.Inst.ServerListAy[idx].Name;
		case SelectItemByTwoRowSys.ESelectType.SceneBranch:
			// Rows are 0-based, so row 0 names branch 1.
			return GFunction.GetSceneNameAndBranch((ushort)MonoSingleton<SceneSys>.Inst.SceneID, (byte)(idx + 1));
		default:
			return string.Empty;
		}
	}

	public void SetMsgType(int idx, GameObject obj, Text text)
	{
		switch (this.mSelectType)
		{
		case SelectItemByTwoRowSys.ESelectType.ServerList:
		{
			// A server with a nonzero activity level shows text 20317 in the message badge; a
			// level of 0 hides the badge.
			int lv = Singleton<LoginManager>.Inst.GetServerActLv(idx);
			text.text = ((lv != 0) ? GText.Get(20317u, new string[0]) : string.Empty);
			obj.SetActive(lv != 0);
			break;
		}
		case SelectItemByTwoRowSys.ESelectType.SceneBranch:
			text.text = string.Empty;
			obj.SetActive(false);
			break;
		}
	}

	public void SetImageType(int idx, GameObject obj, Text text)
	{
		SelectItemByTwoRowSys.ESelectType selectType = this.mSelectType;
		if (selectType != SelectItemByTwoRowSys.ESelectType.ServerList)
		{
			if (selectType == SelectItemByTwoRowSys.ESelectType.SceneBranch)
			{
				if (MonoSingleton<SceneSys>.Inst.GetBranchType(idx))
				{
					text.text = GText.Get(21650u, new string[0]);
					obj.SetActive(true);
				}
				else
				{
					text.text = string.Empty;
					obj.SetActive(false);
				}
			}
		}
		else
		{
			// Server kind 0 shows label 230679 and kind 1 shows 230680; any other kind hides the
			// label.
			byte kind = Singleton<GData>.Inst.ServerListAy[idx].Kind;
			if (kind != 0)
			{
				if (kind != 1)
				{
					text.text = string.Empty;
					obj.SetActive(false);
				}
				else
				{
					text.text = GText.Get(230680u, new string[0]);
					obj.SetActive(true);
				}
			}
			else
			{
				text.text = GText.Get(230679u, new string[0]);
				obj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Closes the list first. A branch pick then requests the 1-based branch change, while a server
	/// pick stores the value as the last server ID and returns to the login screen.
	/// </summary>
	public void ClickItem(int idx)
	{
		MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.SelectItemKind, true);
		SelectItemByTwoRowSys.ESelectType selectType = this.mSelectType;
		if (selectType != SelectItemByTwoRowSys.ESelectType.ServerList)
		{
			if (selectType == SelectItemByTwoRowSys.ESelectType.SceneBranch)
			{
				MonoSingleton<SceneSys>.Inst.SendChangeBranch(idx + 1);
			}
		}
		else
		{
			Singleton<GPlayerData>.Inst.LastServerID = (ushort)idx;
			this.ClickReturn();
		}
	}

	public void ClickReturn()
	{
		SelectItemByTwoRowSys.ESelectType selectType = this.mSelectType;
		if (selectType == SelectItemByTwoRowSys.ESelectType.ServerList)
		{
			UI101_Login loginUI = MonoSingleton<UGUIManager>.Inst.GetUIComponent(EUINum.UI101) as UI101_Login;
			if (loginUI)
			{
				loginUI.OnClick_ServerListBack();
			}
		}
	}

	public void ClickExit()
	{
		switch (this.mSelectType)
		{
		case SelectItemByTwoRowSys.ESelectType.ServerList:
			break;
		case SelectItemByTwoRowSys.ESelectType.SceneBranch:
			break;
		}
	}
}
