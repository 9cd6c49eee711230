/*
 * Loads TextAsset data asynchronously through RMS.LoadEx into an RMSUnityObject holder, then
 * passes the asset's bytes to a converter, to the A* graph deserializer, or to a web-root JSON
 * loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

/********************** GData **********************/
public partial class GData : Singleton<GData>
{
	/// <summary>
	/// On a missing asset, callback[0] receives an empty array; otherwise readAyback turns the
	/// bytes into the array handed to callback[0].
	/// </summary>
	IEnumerator LoadDataFromAsset<T>(string fileName, bool isCompress, EndByteLoadCallback<T> readAyback, params EndLoadCallback<T>[] callback)
	{
		var tempObject = new RMSUnityObject();
		// Yields until RMS has filled tempObject.data.
		yield return RMS.LoadEx<TextAsset>(fileName, tempObject);

		if (tempObject.data == null)
		{
			D.log("can't not find File [" + fileName + "]!!");
			T[] emptyData = new T[0];
			callback[0](emptyData);
			yield break;
		}

		if (null != readAyback)
		{
			try
			{
				// bytes를 읽는다.
				var bytes = ((TextAsset)tempObject.data).bytes;
				if (isCompress)
					bytes = TPacket.DeCompress(bytes, 0, bytes.Length);

				// mDataSize counts decompressed bytes; loadedCount rises only if conversion and
				// callback finish without an exception.
				mDataSize += bytes.Length;
				callback[0](readAyback.Invoke(bytes));
				loadedCount++;
			}
			catch (System.Exception e)
			{
				Debug.LogError("Load File [" + fileName + "] Exception !!");
				Debug.LogException(e);
			}
		}
	}

	IEnumerator LoadAStarPath(ushort sceneID)
	{
		var tempObject = new RMSUnityObject();
		// For sceneID 12 this requests "AStarGraph_12".
		yield return RMS.LoadEx<TextAsset>("AStarGraph_" + sceneID, tempObject);

		if (tempObject.data == null)
		{
			D.log("Data Null!");
			yield break;
		}

		TextAsset tempData = (TextAsset)tempObject.data;
		if (tempData == null)
		{
			D.log("Data Null!");
			yield break;
		}

		// Replaces the graphs held by the active AstarPath with the serialized ones.
		AstarPath.active.astarData.DeserializeGraphs(tempData.bytes);
	}

	public IEnumerator LoadAnalysisURLData()
	{
		yield return CoroutineMgr.StartCoroutineEx(this.LoadJsonFromWebRoot<sAnalysisURL>("AnalysisURL", LoadAnalysisURL), 2f);

		if (AnalysisUrlLoaded == null)
		{
			D.error("Cannot do \"AnalysisUrlLoaded\", because there is no function pointer in it.");
			yield break;
		}
		// Runs after the JSON load coroutine has finished.
		AnalysisUrlLoaded(conditionBeforeSendData.getAnalysisURL);
	}
}
