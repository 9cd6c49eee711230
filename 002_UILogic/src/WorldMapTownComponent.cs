/*
 * Binds one town or field on the world map to its button, lock overlay, hint, guild banner and red
 * dot. Init runs its steps in a fixed order: AssignParametersToMembers first sets Location from
 * the data coordinates and captures the default colors, and each later step positions its element
 * from that Location. Lock and Unlock swap the name and icon colors between a fixed lock color and
 * those defaults. Clicking reports the map index to WorldMapSys, and Clear removes the listeners
 * and drops the references.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapTownComponent
{
    public WorldMapAttackCity attackCity;
    public WorldMapHint MapHint;
    public WorldMapLock MapLock;
    /// <summary>
    /// Both are captured in AssignParametersToMembers before SetHintAndLock can call Lock, and
    /// Unlock restores them.
    /// </summary>
    private Color32 mDefaultNameColor;
    private Color32 mDefaultTownColor;

    public Button Button;
    public Vector2 Location;
    public Image RedDot;

    private int mIndex;

    public void Init(sWorldMapTown data, bool lockTheField, int mapIndex, Button button, WorldMapLock mapLock, WorldMapHint mapHint, bool displayHint, float hintVerticalOffset, WorldMapAttackCity city, float cityOffset, Image redDot, Vector2 redDotOffset)
    {
        AssignParametersToMembers(city, mapHint, mapLock, data, button, redDot, mapIndex);
        SetCityInformation(data.SceneID, cityOffset);
        SetHintAndLock(data, lockTheField, displayHint, hintVerticalOffset);
        SetButtonOfField();
        SetRedDotActive(data.SceneID, redDotOffset, lockTheField);
    }

    public void OnClick()
    {
        // mIndex is the mapIndex passed to Init.
        Singleton<WorldMapSys>.Inst.OnWorldMapClick(mIndex);
    }

    public void Clear()
    {
        // This removes every listener, including the one SetButtonOfField added. Lock, Unlock and
        // the Set steps need the references nulled here, so Init must run again before reuse.
        Button.onClick.RemoveAllListeners();
        Button = null;
        MapLock = null;
        MapHint = null;
        attackCity = null;
    }

    public void Lock()
    {
        MapLock.townName.color = GColor.Game_Color_91;
        MapLock.Icon.color = GColor.Game_Color_91;
        MapLock.Lock.gameObject.SetActive(true);
    }

    public void Unlock()
    {
        MapLock.townName.color = mDefaultNameColor;
        MapLock.Icon.color = mDefaultTownColor;
        MapLock.Lock.gameObject.SetActive(false);
    }

    private void AssignParametersToMembers(WorldMapAttackCity city, WorldMapHint hintOfField, WorldMapLock lockOfField, sWorldMapTown fieldInformation, Button fieldButton, Image redDotOnField, int mapIndex)
    {
        attackCity = city;
        MapHint = hintOfField;
        MapLock = lockOfField;

        var coordinateX = fieldInformation.Locate.X;
        var coordinateY = fieldInformation.Locate.Y;

        // Stored coordinates are scaled by 1000; for example, X 250000 gives 250.
        Location = new Vector2(coordinateX / 1000f, coordinateY / 1000f);
        Button = fieldButton;
        RedDot = redDotOnField;
        mIndex = mapIndex;

        mDefaultNameColor = GFunction.GetSceneBranchColor(fieldInformation.SceneID);
        // Read from the icon before any Lock, so Unlock can restore the icon's own color.
        mDefaultTownColor = MapLock.Icon.color;
    }

    private void SetCityInformation(ushort sceneID, float offset)
    {
        sSceneType sceneData = Singleton<GData>.Inst.GetSceneData(sceneID);

        // The banner is reset and hidden first, so a non-town scene or a town without a guild
        // shows nothing left from earlier use.
        attackCity.GuildImg.sprite = null;
        attackCity.GuildName.text = string.Empty;
        attackCity.gameObject.SetActive(false);

        if (sceneData.isTown())
        {
            sAttackCityInfo cityInformation = Singleton<AttackCitySys>.Inst.GetAttackCity(sceneID);

            if (cityInformation.HaveGuild())
            {
                attackCity.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(Location.x, Location.y + offset);
                attackCity.gameObject.SetActive(true);

                attackCity.GuildName.text = GFunction.GetColorCampKindName(cityInformation.GuildKind, cityInformation.GuildName);
                attackCity.GuildImg.sprite = GFunction.GetCampMarkSprite((ECampKind)cityInformation.GuildKind);

                float nameWidthPreferredValue = attackCity.GuildName.preferredWidth;
                // Banner width is the name's preferred width plus the icon width plus 8; for
                // example, 120 and 32 give 160.
                float guildIconWidth = attackCity.GuildImg.rectTransform.rect.width + 8f;

                attackCity.GuildBack.rectTransform.sizeDelta = new Vector2(nameWidthPreferredValue + guildIconWidth, attackCity.GuildBack.rectTransform.sizeDelta.y);
            }
        }
    }

    private void SetHintAndLock(sWorldMapTown fieldData, bool lockTheField, bool displayHint, float offset)
    {
        // "{0:00}" pads to two digits, so TextureNo 3 gives "T_006_03".
        string textureName = string.Format("T_006_{0:00}", fieldData.TextureNo);

        // The hint stays hidden unless the field is unlocked, display is requested and the kind is
        // HintAndEffect.
        MapHint.gameObject.SetActive(false);

        MapLock.Icon.rectTransform.anchoredPosition = Location;
        MapLock.townName.text = GText.Get(fieldData.cityNameID);

        TextureManager.Load(textureName, MapLock.Icon, true);

        // Locked fields return here, so they never show a hint.
        if (lockTheField)
        {
            Lock();
            return;
        }

        Unlock();

        if (displayHint)
        {
            if (fieldData.hintKind == EWorldMapHintKind.HintAndEffect)
            {
                MapHint.rect.anchoredPosition = new Vector2(Location.x, Location.y + offset);
                MapHint.gameObject.SetActive(true);
                if(null == MapHint.txt)
                {
                    D.error("UI041 hint Text Error at ID: "+ fieldData.SceneID.ToString());
                }
                else
                {
                    MapHint.txt.text = GText.Get(fieldData.hintTextID);
                }
            }
        }
    }

    private void SetButtonOfField()
    {
        // The lambda calls OnClick, which reports mIndex when the button is pressed.
        Button.onClick.AddListener(() => { OnClick(); });
        Button.image.rectTransform.anchoredPosition = Location;
    }

    private void SetRedDotActive(ushort sceneID, Vector2 offset, bool locked)
    {
        bool thereAreBosses = Singleton<AreaBossListSys>.Inst.ThereAreBossesInField(sceneID);
        // A locked field never shows the dot, even when it has bosses.
        thereAreBosses = thereAreBosses && !locked;

        if (thereAreBosses)
        {
            // The dot moves only when it will be shown; a hidden dot keeps its old position.
            RedDot.rectTransform.anchoredPosition = Location + offset;
        }

        RedDot.gameObject.SetActive(thereAreBosses);
    }
}
