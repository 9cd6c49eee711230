/*
 * Loads the game's sprite assets through RMS and puts the sprites from the slot assets into one
 * static table keyed by sprite name. LoadSprite first waits for six base assets one at a time. It
 * then starts ten slot loads together and polls until the shared counter reaches totalCount, which
 * loadProgress turns into a 0-to-1 fraction. Each slot load copies its sprites into the table
 * before it releases its asset handle, so GetSprite and GetSpriteNameAy find a sprite only after
 * its slot has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;



//|----ugui sprite
public class SpriteManager : MonoSingleton<SpriteManager>
{

 
	/// <summary>
	/// Six base loads plus the ten slot loads started in LoadSprite; the wait loop ends only when
	/// the counter equals this exactly.
	/// </summary>
	const float totalCount = 16;

	/// <summary>
	/// Static; LoadSprite resets it to zero before loading, so a second call can also finish.
	/// </summary>
	static float loadedCount = 0;
	static public float loadProgress
	{
		get
		{
			// Example: after the six base assets and three slots, 9 / 16 = 0.5625.
			return loadedCount/totalCount;
		}
	}
	
	public IEnumerator LoadSprite()
	{
        loadedCount = 0;
        RMS.AddRMSLock("heads");
        RMS.AddRMSLock("icons");
        RMS.AddRMSLock("items");
        RMS.AddRMSLock("skills");
        // Base assets load one after another, and each adds one to loadedCount when it is done.
        yield return CoroutineMgr.StartCoroutineEx(LoadBaseSprite("H_10001")).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadBaseSprite("bk002")).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadBaseSprite("Item_00101")).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadBaseSprite("Skill_001")).coroutine;

        RMS.AddRMSLock("basefont");
        RMS.AddRMSLock("battlefont");
        yield return CoroutineMgr.StartCoroutineEx(LoadBaseSprite("NotoSansCJK")).coroutine;
        yield return CoroutineMgr.StartCoroutineEx(LoadBaseSprite("BattleNumber")).coroutine;

        // Slot loads are started without waiting, so they run together and finish in any order;
        // the loop below is what waits for them.
        CoroutineMgr.StartCoroutineEx(LoadSprite("common_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("common2_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("HEADS_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("HEADS2_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("HEADS3_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("Item_1_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("Item_2_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("Item_3_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("skill_slot"));
        CoroutineMgr.StartCoroutineEx(LoadSprite("symbol_slot"));

        while (loadedCount != totalCount)
        {
            yield return null;
        }
	}

    IEnumerator LoadBaseSprite(string spriteMainName)
	{
        RMSUnityObject rmsObj = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.Object>(spriteMainName, rmsObj)).coroutine;
		// Counted once the load coroutine returns, whether or not an asset came back; the loaded
		// object is not kept here.
		loadedCount++;
	}
	
	IEnumerator LoadSprite(string spriteName)
	{
        RMSUnityObject rmsObj = new RMSUnityObject();
        yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<UnityEngine.Object>(spriteName, rmsObj)).coroutine;
        // A failed load leaves data empty, so no sprites are added, but the count still goes up.
        if (rmsObj.data)
        {
            SpriteSlot slot = rmsObj.data as SpriteSlot;
            for (int i = 0; i < slot.InfoAy.Length; i++)
            {
                // On a duplicate name the first sprite stays and the later one is only logged.
                if (!mSpriteAy.ContainsKey(slot.InfoAy[i].name))
                {
                    mSpriteAy.Add(slot.InfoAy[i].name, slot.InfoAy[i]);
                }
                else
                {
                    D.error(string.Format("Sprite have same key : {0}", slot.InfoAy[i].name));
                }
            }
        }
        // The handle is released only after the sprite references have been copied into the table.
        rmsObj.DelObj();
		loadedCount++;
	}

	public void ClearSprite()
	{
		// Replaces the table instead of clearing it, so the count logged below is always zero.
		mSpriteAy = new Dictionary<string, Sprite>();
        D.log("Sprite Num :" + mSpriteAy.Count.ToString());
	}

	/// <summary>
	/// Static, so every SpriteManager instance shares one table.
	/// </summary>
	static Dictionary<string, Sprite> mSpriteAy = new Dictionary<string, Sprite>();
	public Sprite GetSprite(string sprName)
	{
		// A null or empty name returns null without logging; an unknown name is logged as an
		// error.
		if(string.IsNullOrEmpty(sprName))
		{
			return null;
		}

		if(!mSpriteAy.ContainsKey(sprName))
		{
			D.error("GetSprite Not Found : " + sprName);
            return null;
		}


        return mSpriteAy[sprName];
	}

    public string[] GetSpriteNameAy(string startName)
    {
     
        // Keys with the prefix are sorted by the number formed from all their digits, e.g. Item_2
        // (2) comes before Item_10 (10); a matching key with no digits makes Convert.ToInt32 throw
        // FormatException.
        return  (from n in mSpriteAy.Keys where n.StartsWith(startName) select n)
           .OrderBy(X=>System.Convert.ToInt32(System.Text.RegularExpressions.Regex.Replace(X, "[^0-9]", string.Empty))).ToArray();

    }

}

[System.Serializable]
public class SpriteSlot:ScriptableObject
{
	/// <summary>
	/// LoadSprite indexes each sprite in this array under its own name.
	/// </summary>
	public Sprite[] InfoAy;
}

[System.Serializable]
public class TextureSlot:ScriptableObject
{
	public Texture rgb;
	public Texture alpha;
}
