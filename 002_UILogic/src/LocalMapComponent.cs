/*
 * Wraps one UI Image that marks an NPC on a local map, and keeps a copy of the NPC's data, a sort
 * order and a position next to it. Init must run first: it binds the image, names it after the NPC
 * index, and applies the starting sprite and color through ChangeSprite and ChangeSpriteColor, the
 * same calls later updates use. ChangeData refreshes visibility, sprite and color from an
 * sNpcNotify. Clear hands the image back to the parent UI's town or outskirts pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalMapComponent
{
    /// <summary>
    /// Picks the pool Clear returns the image to: Town goes to the town pool, and any other value
    /// goes to the outskirts pool.
    /// </summary>
    private EScene mLocalMapKind;
    private UI041_WordMap mParentUI;
    private sMapNpc mNpcData;
    private Image mImg;
    private byte mSortOrder;
    private Vector2 mCurrentPos;

    public Sprite IconSprite { get { return mImg.sprite; } }
    public Color SpriteColor { get { return mNpcData.spriteColor; } }
    public string SpriteName { get { return mNpcData.spriteName; } }
    public byte SortOrder { get { return mSortOrder; } }

    public void Init(UI041_WordMap parent, sMapNpc npc, EScene LocalMapKind, Image img, byte sortOrder, Vector2 currentPos)
    {
        mLocalMapKind = LocalMapKind;
        mParentUI = parent;
        mNpcData.index = npc.index;
        mNpcData.pos = npc.pos;
        mNpcData.Name = npc.Name;
        mNpcData.npckind = npc.npckind;
        mNpcData.NpcMode = npc.NpcMode;

        mImg = img;
        // For example, index 12 names the GameObject "NpcImg_12".
        mImg.name = string.Format("NpcImg_{0}", npc.index.ToString());
        mCurrentPos = currentPos;
        mSortOrder = sortOrder;

        // Sprite name and color are not copied with the fields above; these calls store them and
        // apply them to the image in one step.
        ChangeSprite(npc.spriteName);
        ChangeSpriteColor(npc.spriteColor);
    }

    public ushort index { get { return mNpcData.index; } }
    public byte Npckind { get { return mNpcData.npckind; } }
    public ENpcMode ENpcMode { get { return mNpcData.NpcMode; } }
    public Vector2 Pos { get { return mCurrentPos; } }
    public string Name { get { return mNpcData.Name; } }

    public void Clear()
    {
        if (mLocalMapKind == EScene.Town)
        {
            mParentUI.ReturnLocalTownImg(mImg.gameObject);
        }
        else
        {
            mParentUI.ReturnLocalOutSkirtImg(mImg.gameObject);
        }
        // After this mImg is null, so every member that touches the image needs Init again first.
        mImg.sprite = null;
        mImg = null;
    }

    public void ChangeSpriteColor(Color32 color)
    {
        mNpcData.spriteColor = color;
        mImg.color = color;
    }

    public void ChangeSprite(string spriteName)
    {
        // The name is stored even when null or empty, but in that case the image keeps its
        // previous sprite.
        mNpcData.spriteName = spriteName;
        if (string.IsNullOrEmpty(spriteName))
            return;
        mImg.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(mNpcData.spriteName);
    }

    public void ChangeData(sNpcNotify npcChange)
    {
        if (mImg.gameObject.activeSelf != npcChange.isActive)
        {
            mImg.gameObject.SetActive(npcChange.isActive);
        }
        
        // This is only a starting value; the out argument of GetNpcShowSprite replaces it.
        Color32 colorNpc = GColor.Game_Color_0;
        string sprNpc = MonoSingleton<NpcManager>.Inst.GetNpcShowSprite(MonoSingleton<NpcManager>.Inst.GetNpc(npcChange.sceneIndex), out colorNpc);
        // The sprite is reloaded only when its name changed, but the color is applied on every
        // call.
        if (sprNpc != mNpcData.spriteName)
        {
            ChangeSprite(sprNpc);
        }
        ChangeSpriteColor(colorNpc);
    }

    public void SetIconLastSible()
    {
        // Moving it to the last sibling draws this icon above the others under the same parent.
        mImg.rectTransform.SetAsLastSibling();
    }

}
