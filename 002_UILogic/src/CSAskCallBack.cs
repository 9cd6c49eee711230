/*
 * Holds a get list, a send list and a callback value, and Clear resets all three together.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSAskCallBack<T1, T2>
{
	public List<T1> GetList = new List<T1>();
	public List<T1> SendList = new List<T1>();

	public T2 CallBack;
	public void Clear()
	{
		this.GetList.Clear();
		this.SendList.Clear();
		this.CallBack = default(T2);
	}
}
