/*
 * Carries what one NPC entry shows: sprite, color, name, kind, index and UI position; the
 * constructor ignores its bool argument.
 */
using UnityEngine;

public struct ShowUIUnit
{
    public Sprite DirectSprite;
    public Color DirectColor;
    public string NpcName;
    public byte npckind;
    public ushort npcIndex;
    public Vector3 uiPos;

    public ShowUIUnit(bool bol)
    {
        DirectSprite = null;
        DirectColor = new Color();
        NpcName = string.Empty;
        npckind = 0;
        npcIndex = 0;
        uiPos = new Vector3();
    }
}
