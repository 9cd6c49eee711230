/*
 * Binds a list row: UpdateUnit passes the row index and the m_Explain text to the
 * UI142_InternalAffairs_Raven component to fill, then stores the index for Click_Help.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class InternalAffairs_Raven : UIBehaviour, IUnitSetup
{
	public Text m_Explain;
	int m_DataIndex;
	

	#region IUnitSetup implementation
	public GameObject Unit
	{
		get{ return gameObject;}
	}
	

	public void UpdateUnit(int iCount)
	{
        UI142_InternalAffairs_Raven dat = (MonoSingleton<UGUIManager>.Inst.GetUIComponent(142) as UI142_InternalAffairs_Raven);
		dat.UpdateUnit (iCount, ref m_Explain);
		m_DataIndex = iCount;
		D.log (iCount.ToString ());

	}

	public void Click_Help()
	{
		D.log ("Click_Help Index : {0}" , m_DataIndex);
	}
	#endregion
}
