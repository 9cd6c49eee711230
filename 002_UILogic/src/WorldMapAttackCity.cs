/*
 * Holds inspector-set references to a guild image, guild name and background.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapAttackCity : MonoBehaviour
{
    public Image GuildImg;
    public Text GuildName;
    public Image GuildBack;
}
