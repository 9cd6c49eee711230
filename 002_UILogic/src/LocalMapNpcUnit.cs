/*
 * Shows one entry of the local map NPC list. UpdateUnit reads the entry for the index from the
 * world map, using LocalMapComponent data in towns and ShowUIUnit data in outskirts. It keeps the
 * entry's kind, index and position so OnClick can report them back to the world map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LocalMapNpcUnit : UIBehaviour, IUnitSetup
{
    public UI041_WordMap worldMap;

    public Image DirectImg;
    public Text NpcName;
    public Button NavBtn;
    public byte npckind;
    public ushort npcIndex;
    public Vector3 uiPos;

    public GameObject Unit
    {
        get { return this.gameObject; }
    }

    public void UpdateUnit(int count)
    {

        if (worldMap.mCurrentSceneKind == EScene.Town)
        {
            LocalMapComponent component = worldMap.GetLocalMapComponent(count);
            // A missing component, or an empty NpcName in the outskirt branch, returns early and
            // leaves the previous entry's display and stored values; other scene kinds change
            // nothing.
            if (component == null)
            {
                return;
            }
            DirectImg.sprite = component.IconSprite;
            DirectImg.color = component.SpriteColor;
            NpcName.text = component.Name;
            npcIndex = component.index;
            npckind = component.Npckind;
            uiPos = (Vector3)component.Pos;
           

        }
        else if (worldMap.mCurrentSceneKind == EScene.Outskirt)
        {

            ShowUIUnit showUnit =  worldMap.GetShowUIUnit(count);
            if (showUnit.NpcName == string.Empty)
            {
                return;
            }
            DirectImg.sprite = showUnit.DirectSprite;
            DirectImg.color = showUnit.DirectColor;
            NpcName.text = showUnit.NpcName;
            npcIndex = showUnit.npcIndex;
            npckind = showUnit.npckind;
            uiPos = showUnit.uiPos;

        }
    }

    public void OnClick()
    {
        // uiPos is cast to Vector2, so its z component is dropped.
        worldMap.OnClickVendorList(npckind,npcIndex,(Vector2)uiPos);
    }
}
