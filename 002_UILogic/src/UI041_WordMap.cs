/*
 * Drives a map screen with two modes: a local map of the current town or outskirt, and a world map
 * of towns. Showing the UI clears the pooled markers, rebuilds them from the NPC and floor
 * managers, and loads the textures. It then picks a mode from WorldMapSys.NextMapKind; hiding the
 * UI unregisters the scene and world map watchers. In local mode, Update moves the player arrow
 * every frame, and a scroll list mirrors the markers. A world-map selection arrives as a
 * WorldMapNotifyEvent, which locks or unlocks a town, fills a warrior panel and recentres the map
 * on a bobbing player head.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections.Generic;
using ResourceManagement;
using System.Linq;
using DG.Tweening;

/// <summary>
/// Watches three notification types. NPC changes are registered once in OnLoadComplete; scene
/// status and world map events are registered only while the UI is shown.
/// </summary>
public class UI041_WordMap : BaseUGUI, IWatcher<sNpcNotify>, IWatcher<ESceneStatus>, IWatcher<WorldMapNotifyEvent>
{
    #region WorldMap and Common Field

    /// <summary>
    /// When true, UpdateLocalMap stops moving the outskirt arrow, so the arrow stays where it was
    /// last placed instead of following the player.
    /// </summary>
    public bool isEdit = false;
    public Button SwitchButton;
    public Text SwitchText;

    public GameObject WorldMapGroup;
    public Image TownMask;  
    public RectTransform PlayerHeadRect;
    public Image PlayerHeadSprite;
    public RawImage mapImage;
    public RectTransform WorldMapContainer;
    public GameObject WorldMapTextureRoot;
    public GameObject WorldMapHintRoot;
    public GameObject WorldMapBtnRoot;
    public GameObject WorldMapRedDotRoot;
    public GameObject WorldMapAttackCityRoot;
    public RectTransform WorldMapImageOriginal;
    public RectTransform WorldMapHintOriginal;
    public RectTransform WorldMapButtonOriginal;
    public RectTransform WorldMapRedDotOriginal;
    public RectTransform WorldMapAttackCityOriginal;
    public Text WarriorLocateLevel;

    /// <summary>
    /// Five pools each supply one part of a world-map town entry. StoreWorldTownComponent returns
    /// each part to the pool it came from.
    /// </summary>
    private GameObjectPool mWorldMapImgPool;
    private GameObjectPool mWorldMapBtnPool;
    private GameObjectPool mWorldMapHintPool;
    private GameObjectPool mWroldMapRedDotPool;
    private GameObjectPool mWorldMapAttackCityPool;
    private ObjectPool<WorldMapTownComponent> mWorldMapComponentPool;
    /// <summary>
    /// Gets one entry per town added in LoadWorldMap. OnStateChange(WorldMapNotifyEvent) indexes it
    /// directly with the event's index, so that index must be in range.
    /// </summary>
    private List<WorldMapTownComponent> mWorldMapTownList;
    /// <summary>
    /// Endless bob tween on the player head. ClearPlayerHead kills it, and the tween's OnKill
    /// callback resets this field to null.
    /// </summary>
    private Sequence mPlayerHeadSeq;

    public RectTransform TownWarriorRect;
    public RectTransform OutSkirtWarriorRect;

    public GameObject TownWarriorBtnContainer;
    public GameObject OutSkirtWarriorBtnContainer;

    public Text TownWarriorTitle;
    public Text TownTransText;
    public Text TownClickCloseText;
    
    public Text OutSkirtWarriorTitle;
    public Text OutSkirtTransText;
    public Text OutSkirtClickCloseText;

    public Text NoTownWarriorText;
    public Text NoOutSkirtWarriorText;

    public Image[] mTownWarriorBtnImgAy;
    public Image[] mOutSkirtWarriorBtnImgAy;
    public Image[] mTownWarriorIconAy;
    public Image[] mOutSkirtWarriorIconAy;
    public Image[] mTownWarriorStarAy;
    public Image[] mOutSkirtWarriorStarAy;
    
    /// <summary>
    /// Anchors and anchored position of the town warrior panel, captured in OnLoadComplete. They
    /// are restored whenever the player head is not on the right half of the map.
    /// </summary>
    private Vector2 mDefaultTownWarriorAnchoredPosition;
    private Vector2 mDefaultTownWarriorMinPivot;
    private Vector2 mDefaultTownWarriorMaxPivot;
    /// <summary>
    /// Same defaults for the outskirt warrior panel, used the same way by ShowOutSkirtWarrior.
    /// </summary>
    private Vector2 mDefaultOutSkirtWarriorAnchoredPosition;
    private Vector2 mDefaultOutSkirtWarriorMinPivot;
    private Vector2 mDefaultOutSkirtWarriorMaxPivot;

    #endregion

    #region Local Map Field

    public GameObject LocalMapGroup;

    /// <summary>
    /// Town or outskirt, set in InitMiniMap before any loading. Loading, arrow updates, clicks and
    /// NPC notifications all branch on it.
    /// </summary>
    public EScene mCurrentSceneKind;

    public InfiniteScrollSys ScrollSys;

    public Text VendorText;

    public GameObject mPKMapObj;
    public GameObject mPeaceMapObj;
    public Text mPkMapText;
    public Text mPeaceMapText;

    #endregion

    #region Town  Field

    public Image TownSelectEffect;

    public RectTransform TownRootRect;
    public RectTransform TownMapRect;
    /// <summary>
    /// Town pixels per map unit: the localImg width divided by 200. For example, an 800-wide image
    /// gives 4. It is set before LoadTexture because town markers are placed with it.
    /// </summary>
    public float resolution;
    public RawImage localImg;
    public Image playerArrow_Town;
    public Image playerArrow_OutSkirt;
    public GameObject TownImgOri;
    public GameObjectPool TownImgPool;

    private ObjectPool<LocalMapComponent> mLocalMapComponentTownPool;
    /// <summary>
    /// Town markers in SortOrder order; the scroll count in towns is this list's length.
    /// </summary>
    private List<LocalMapComponent> mLocalMapTownList;
    public RectTransform TownPanelRect;
    #endregion

    #region OutSkirt Field

    /// <summary>
    /// Number of block images cloned in OnLoadComplete and the most outskirt blocks that can be
    /// drawn. It is also passed to the world town component pool's constructor.
    /// </summary>
    private const int MAX_BLOCK_SIZE = 20;

    public Image OutSkirtSelectEffect;
    public RectTransform OutSkirtMapRect;
    public ScrollRect mBlockScroll;
    public RectTransform mBlockPanelRect;
    public RectTransform mBlockRootRect;
    public RectTransform mLocalmapBlockRect;

    /// <summary>
    /// The MAX_BLOCK_SIZE cloned block images, reused for every outskirt load and hidden when
    /// unused.
    /// </summary>
    private List<RawImage> mCurrentBlockImgList;

    /// <summary>
    /// Width of the block template, read in LoadOutSkirt. Because mOutSkirtResolution is this width
    /// divided by 45, one block spans 45 outskirt units.
    /// </summary>
    private float mblockSize;
    /// <summary>
    /// Scratch vector reused by CreateLocalMapComponent and UpdateLocalMap.
    /// </summary>
    private Vector2 mTempPos = new Vector2();
    private float mOutSkirtResolution;
    /// <summary>
    /// Smallest and largest block anchored positions seen by SetOutSkirtPosition. A zero component
    /// counts as not yet set.
    /// </summary>
    private Vector2 minBlockPosition_Local;
    private Vector2 maxBlockPosition_Local;

    public GameObjectPool OutSkirtImgPool;
    public GameObject OutSkirtImgOri;

    public Button ShowingAreaBossListButton;

    private ObjectPool<LocalMapComponent> mLocalMapComponentOutSkirtPool;
    /// <summary>
    /// All outskirt markers, including area and world bosses.
    /// </summary>
    private List<LocalMapComponent> mLocalMapOutSkirtList;
    /// <summary>
    /// Only the non-boss outskirt markers, rebuilt by ShowUIOutSkirtListFilter. This list, not the
    /// full one, sets the outskirt scroll count.
    /// </summary>
    private List<ShowUIUnit> mShowUIOutSkirtList;

    #endregion

    #region Common Methods

    public UI041_WordMap()
    {

    }

    /// <summary>
    /// Toggles between local and world mode. If the target map is unavailable, it shows a centred
    /// message instead. The world map needs both SceneSys.isHaveBigMap and a nonzero BigMapID.
    /// </summary>
    public void OnSwichClick()
    {
        sSceneType sceneDat = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID);

        bool IsLocalMap = Singleton<LocalMapSys>.Inst.CurrentMapAssist == EMapAssist.EM_Local;

        bool bHaveBigMap = MonoSingleton<SceneSys>.Inst.isHaveBigMap && sceneDat.BigMapID != 0;
        bool bHaveMiddleMap = MonoSingleton<SceneSys>.Inst.isHaveMiddleMap;
        if (IsLocalMap)
        {
            if (bHaveBigMap)
            {
                SwitchToWorld();
            }
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.ShowScreenCenter, GText.Get(21475));
            }
        }
        else
        {
            if (bHaveMiddleMap)
                SwitchToLocal();
            else
            {
                Singleton<GMessage>.Inst.ShowMessage(EMessageType.ShowScreenCenter, GText.Get(21726));
            }
        }
    }

    private void SwitchToLocal()
    {
        // The mode must be set before SetScroll below, because SetScroll only expands the list in
        // local mode.
        Singleton<LocalMapSys>.Inst.CurrentMapAssist = EMapAssist.EM_Local;
        // PK scenes show one banner and other scenes the other; both banners carry the scene name.
        if (MonoSingleton<SceneSys>.Inst.isPKscene)
        {
            mPKMapObj.gameObject.SetActive(true);
            mPeaceMapObj.gameObject.SetActive(false);
            mPkMapText.text = Singleton<LocalMapSys>.Inst.SceneName;
        }
        else
        {
            mPKMapObj.gameObject.SetActive(false);
            mPeaceMapObj.gameObject.SetActive(true);
            mPeaceMapText.text = Singleton<LocalMapSys>.Inst.SceneName;
        }

        SwitchText.text = GText.Get(161518);
        LocalMapGroup.SetActive(true);

        if (mCurrentSceneKind == EScene.Town)
        {
            VendorText.text = GText.Get(20670);
        }
        else
        {
            VendorText.text = GText.Get(20667);
        }

        // Only the panel matching the scene kind is shown, so a scene that is neither town nor
        // outskirt shows no local panel.
        TownRootRect.gameObject.SetActive(mCurrentSceneKind == EScene.Town);
        OutSkirtMapRect.gameObject.SetActive(mCurrentSceneKind == EScene.Outskirt);

        WorldMapGroup.SetActive(false);

        // The scroll count is the full town list in towns but the boss-filtered list in outskirts.
        int localMapCount = mLocalMapTownList.Count;
        if (mCurrentSceneKind == EScene.Outskirt)
        {
            localMapCount = mShowUIOutSkirtList.Count;
        }
        SetScroll(localMapCount);

        MonoSingleton<UGUIManager>.Inst.SetPixelPerfect(false);
    }

    private void SwitchToWorld()
    {
        Singleton<LocalMapSys>.Inst.CurrentMapAssist = EMapAssist.EM_World;
        SwitchText.text = GText.Get(20671);
        LocalMapGroup.SetActive(false);
        WorldMapGroup.SetActive(true);
        MonoSingleton<UGUIManager>.Inst.SetPixelPerfect(true);
        // Clears the pub flag that LoadWorldMap passes to each town component as its hint flag on
        // the next load.
        Singleton<PubSys>.Inst.isShowPubBtn = false;
    }

    /// <summary>
    /// The local map is always loaded; the world map is loaded only when the scene has a nonzero
    /// BigMapID.
    /// </summary>
    private void LoadTexture(ref sSceneType scenedata)
    {
        LoadLocalMap(ref scenedata);
        if (scenedata.BigMapID != 0)
        {
            LoadWorldMap(scenedata.BigMapID);
        }
    }

    public void LoadLocalMap(ref sSceneType scenedata)
    {

        // An exception while loading is logged with D.error and not rethrown, so the UI stays open
        // with whatever was built. Scene kinds other than town and outskirt load nothing.
        try
        {

            switch (mCurrentSceneKind)
            {
                case EScene.Town:
                    LoadTown(ref scenedata);
                    break;
                case EScene.Outskirt:
                    LoadOutSkirt(ref scenedata);
                    break;
                default:
                    break;
            }
        }
        catch (Exception ex)
        {
            D.error(ex);
        }
    }

    private void LoadWorldMap(UInt16 sceneID)
    {
        // Lock flags are refreshed first so TownLockAy matches the current progress. TownLockAy is
        // read with the same index as TownDataAy, so it needs at least as many entries.
        Singleton<WorldMapSys>.Inst.OnRefreshLockAy();
        TextureManager.Load(GetSceneIDToWorldMapString(sceneID), mapImage);

        var townData = Singleton< WorldMapSys>.Inst.TownDataAy;
        var lockAy = Singleton<WorldMapSys>.Inst.TownLockAy;
        var npcIndex = Singleton<WorldMapSys>.Inst.SelectTownIndex;
        // A SelectTownIndex of -1 means no town was chosen beforehand. In that case, the town
        // whose SceneID equals the given big map ID becomes selected, and if none matches the
        // index stays -1.
        var notNPC = npcIndex == -1;
        for (int i = 0; i < townData.Length; i++)
        {
            WorldMapTownComponent worldMapTown = CreateWorldMapTownComponent(
                i,
                townData[i], lockAy[i],
                Singleton<PubSys>.Inst.isShowPubBtn);

            if (worldMapTown == null)
            {
                continue;
            }
            mWorldMapTownList.Add(worldMapTown);
            if (townData[i].SceneID == sceneID && notNPC)
                npcIndex = i;
        }
        PlayerHeadRect.gameObject.SetActive(false);
        // The second argument is true only when the index came from WorldMapSys rather than the
        // scene match. The click presumably comes back as a WorldMapNotifyEvent, which shows the
        // head again when the town is unlocked.
        Singleton<WorldMapSys>.Inst.OnWorldMapClick(npcIndex, !notNPC);
    }

    private void LoadTown(ref sSceneType sceneData)
    {
        // The mesh kind is zero-padded to three digits; MeshKind 7 gives T_Map_007.
        string imageName = string.Format("T_Map_{0:000}", sceneData.MeshKind);

        TextureManager.Load(imageName, localImg);

        // Order matters here. Markers must exist before the sibling reorder puts the arrow and
        // panel above them. UpdateLocalMap must place the arrow before AdjustLocalMapPosition
        // centres the map on it.
        LoadTownNpcImg();

        SetTownSible();

        SetScroll(mLocalMapTownList.Count);
        UpdateLocalMap();
        AdjustLocalMapPosition();
    }

    private void LoadOutSkirt(ref sSceneType sceneData)
    {
        mblockSize = mLocalmapBlockRect.sizeDelta.x;
        // For example, a 90-wide block gives 2 pixels per unit. The min and max are reset so
        // SetOutSkirtPosition measures only this load's blocks.
        mOutSkirtResolution = mblockSize / 45f;
        minBlockPosition_Local = Vector2.zero;
        maxBlockPosition_Local = Vector2.zero;


        var blocks = Singleton<GData>.Inst.GetMapBlockList();
        var selectKeys = blocks.Keys;
        var keys = selectKeys.ToArray();

        sMapBlockType block = new sMapBlockType();

        int i = 0;
        // Walks the block dictionary in key order and stops after MAX_BLOCK_SIZE images. Any
        // further blocks are not drawn.
        for (int j = 0; j < keys.Length && i < MAX_BLOCK_SIZE; j++)
        {
            block = blocks[keys[j]];

            // The slot index advances before the PrefabKind test, so a block with PrefabKind 99
            // still uses up one of the images, kept hidden.
            RawImage bitmap = mCurrentBlockImgList[i++];

            if (block.PrefabKind == 99)
            {
                bitmap.gameObject.SetActive(false);
                continue;
            }

            bitmap.gameObject.SetActive(true);
            LoadOutSkirtTexture(bitmap, GetOutSkirtTextureName(block.MapNo));

            SetOutSkirtPosition(block, bitmap.rectTransform);

            // Blocks go to the front of mBlockRootRect's children, so NPC icons and the arrow
            // under the same root draw above them.
            bitmap.rectTransform.SetAsFirstSibling();

            if (i >= MAX_BLOCK_SIZE)
            {
                break;
            }
        }

        // Clear the elements that are not used rad.

        for (int j = i; j < MAX_BLOCK_SIZE; j++)
        {
            mCurrentBlockImgList[j].gameObject.SetActive(false);
        }

        // Sized after all blocks are placed, because it depends on the final max position.
        ResetBlockPanelSize();

        LoadOutSkirtNpcImg();
        // Markers are created before the filter, which copies their icon, colour, name, index,
        // kind and position.
        ShowUIOutSkirtListFilter(mLocalMapOutSkirtList);

        SetScroll(mShowUIOutSkirtList.Count);
        UpdateLocalMap();
        AdjustLocalMapPosition();
       
    }

    private string GetOutSkirtTextureName(byte mapKind)
    {
        // A kind that fails GFunction.CheckClamp with bounds 1 and 6 is replaced by 4, giving
        // T_Map_S4.
        if (!GFunction.CheckClamp(mapKind, 1, 6))
        {
            mapKind = 4;
        }
        return string.Format("T_Map_S{0}", mapKind);
    }

    private void LoadOutSkirtTexture(RawImage img, string textureName)
    {
        TextureManager.Load(textureName, img);
    }
 
    private void SetOutSkirtPosition(sMapBlockType block, RectTransform blockTrans)
    {
        // A block's Y rotation becomes a negated Z rotation on the flat UI map.
        blockTrans.localRotation = Quaternion.Euler(0f, 0f, -block.MapRotateY);

        // The hundreds of BlockNo give the column and the rest gives the row. For example, BlockNo
        // 203 with mblockSize 90 yields x = 1*90+90 = 180 and y = 2*90+90 = 270.
        float x = (block.BlockNo / 100 - 1) * mblockSize + mblockSize;
        float y = (block.BlockNo % 100 - 1) * mblockSize + mblockSize;

        blockTrans.anchoredPosition = new Vector2(x, y);

        // Because zero means unset, a component still at zero is overwritten by the next block
        // regardless of comparison.
        if (blockTrans.anchoredPosition.x > maxBlockPosition_Local.x || maxBlockPosition_Local.x == 0f)
        {
            maxBlockPosition_Local.x = x;
        }

        if (blockTrans.anchoredPosition.y > maxBlockPosition_Local.y || maxBlockPosition_Local.y == 0f)
        {
            maxBlockPosition_Local.y = y;
        }

        if (blockTrans.anchoredPosition.x < minBlockPosition_Local.x || minBlockPosition_Local.x == 0f)
        {
            minBlockPosition_Local.x = x;
        }

        if (blockTrans.anchoredPosition.y < minBlockPosition_Local.y || minBlockPosition_Local.y == 0f)
        {
            minBlockPosition_Local.y = y;
        }



    }

    private void ResetBlockPanelSize()
    {
        // The root reaches one block past the furthest anchor; a max of (180, 270) with 90-wide
        // blocks gives a size of (270, 360).
        mBlockRootRect.sizeDelta = new Vector2(maxBlockPosition_Local.x + mblockSize,
            maxBlockPosition_Local.y + mblockSize);
    }

    private void LoadOutSkirtNpcImg()
    {
        // Markers come first from NpcManager, then from FloorManager. Entries with an empty sprite
        // name get no marker.
        List<sMapNpc> npcList = MonoSingleton<NpcManager>.Inst.GetAllLocalMapNpc();

        if (npcList != null)
        {
            for (int j = 0; j < npcList.Count; j++)
            {
                if (npcList[j].spriteName == string.Empty)
                {
                    continue;
                }

                // The (mblockSize, mblockSize) offset matches the +mblockSize in block positions
                // and in UpdateLocalMap, keeping icons, blocks and arrow aligned.
                LocalMapComponent component = CreateLocalMapComponent(npcList[j], EScene.Outskirt, new Vector2(mblockSize, mblockSize));
                if (component == null)
                {
                    continue;
                }
                mLocalMapOutSkirtList.Add(component);
            }
        }
        npcList = MonoSingleton<FloorManager>.Inst.GetAllLocalMapNpc();
        if (npcList != null)
        {
            for (int j = 0; j < npcList.Count; j++)
            {
                if (npcList[j].spriteName == string.Empty)
                {
                    continue;
                }
                LocalMapComponent compoent = CreateLocalMapComponent(npcList[j], EScene.Outskirt, new Vector2(mblockSize, mblockSize));
                if (compoent == null)
                {
                    continue;
                }
                mLocalMapOutSkirtList.Add(compoent);
            }
        }

        if (mLocalMapOutSkirtList.Count > 0)
        {
            // The list is sorted ascending by SortOrder. SetIconLastSible is then called from the
            // highest SortOrder down to the lowest, so the lowest-order icon gets the last call.
            mLocalMapOutSkirtList.Sort(SortNpcImage);

            for (int j = mLocalMapOutSkirtList.Count - 1; j >= 0; j--)
            {
                mLocalMapOutSkirtList[j].SetIconLastSible();
            }
        }

        // Done last, so the arrow ends as the final child of the block root.
        playerArrow_OutSkirt.rectTransform.SetAsLastSibling();
    }

    private void ShowUIOutSkirtListFilter(List<LocalMapComponent> list)
    {
        mShowUIOutSkirtList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            // Area and world boss markers stay on the map but are left out of the scroll list.
            if (list[i].ENpcMode == ENpcMode.AreaBoss_Npc
                || list[i].ENpcMode == ENpcMode.WorldBoss_Npc)
            {
                continue;
            }
            ShowUIUnit unit = new ShowUIUnit(true);
            unit.DirectSprite = list[i].IconSprite;
            unit.DirectColor = list[i].SpriteColor;
            unit.NpcName = list[i].Name;
            unit.npcIndex = list[i].index;
            unit.npckind = list[i].Npckind;
            unit.uiPos = list[i].Pos;
            mShowUIOutSkirtList.Add(unit);
        }
    }

    /// <summary>
    /// Ascending by SortOrder. List.Sort is not stable, so markers with equal SortOrder may end up
    /// in any relative order.
    /// </summary>
    private int SortNpcImage(LocalMapComponent a, LocalMapComponent b)
    {
        if (a.SortOrder > b.SortOrder)
        {
            return 1;
        }
        else
            if (a.SortOrder < b.SortOrder)
        {
            return -1;
        }
        return 0;
    }

    private void SetTownSible()
    {
        // The panel is moved last after the arrow, so it ends up as the final sibling.
        playerArrow_Town.rectTransform.SetAsLastSibling();
        TownPanelRect.SetAsLastSibling();
    }

    private void LoadTownNpcImg()
    {
        // A null NpcManager list returns early, which also skips the FloorManager markers and the
        // sort.
        List<sMapNpc> npcList = MonoSingleton<NpcManager>.Inst.GetAllLocalMapNpc();

        if (npcList == null)
        {
            return;
        }

        for (int j = 0; j < npcList.Count; j++)
        {
            if (npcList[j].spriteName == string.Empty)
            {
                continue;
            }

            // Town markers get no offset, unlike outskirt markers, since town positions scale
            // straight from map coordinates.
            LocalMapComponent component = CreateLocalMapComponent(npcList[j], EScene.Town, Vector2.zero);

            if (component == null)
            {
                continue;
            }
            mLocalMapTownList.Add(component);
        }

        npcList = MonoSingleton<FloorManager>.Inst.GetAllLocalMapNpc();
        for (int j = 0; j < npcList.Count; j++)
        {
            if (npcList[j].spriteName == string.Empty)
            {
                continue;
            }
            LocalMapComponent component = CreateLocalMapComponent(npcList[j], EScene.Town, Vector2.zero);
            if (component == null)
            {
                continue;
            }

            mLocalMapTownList.Add(component);
        }

        mLocalMapTownList.Sort(SortNpcImage);
    }

    private string GetSceneIDToWorldMapString(UInt16 sceneID)
    {
        // The same texture name is returned for every scene ID.
        return "T_006";
    }

    private WorldMapTownComponent CreateWorldMapTownComponent(int index, sWorldMapTown townData, bool isLock, bool isHint)
    {
        // Takes one component plus a button, red dot, lock image, hint and attack-city object from
        // the pools. Each part is reparented under its root with position and, except for the
        // hint, scale reset. All of these are handed back by StoreWorldTownComponent.
        WorldMapTownComponent townComponent = mWorldMapComponentPool.New();
        Button btn = mWorldMapBtnPool.New().GetComponent<Button>();
        btn.gameObject.name = string.Format("TownBtn_{0}", townData.SceneID);
        btn.transform.SetParent(WorldMapBtnRoot.transform);
        btn.transform.localPosition = Vector3.zero;
        btn.transform.localScale = Vector3.one;

        Image redDot = mWroldMapRedDotPool.New().GetComponent<Image>();
        redDot.gameObject.name = string.Format("TownRedDot_{0}", townData.SceneID);
        redDot.transform.SetParent(WorldMapRedDotRoot.transform);
        redDot.transform.localPosition = Vector3.zero;
        redDot.transform.localScale = Vector3.one;

        WorldMapLock image = mWorldMapImgPool.New().GetComponent<WorldMapLock>();
        image.gameObject.name = string.Format("TownImage_{0}", townData.SceneID);
        image.transform.SetParent(WorldMapTextureRoot.transform);
        image.transform.localPosition = Vector3.zero;
        image.transform.localScale = Vector3.one;

        WorldMapHint hint = mWorldMapHintPool.New().GetComponent<WorldMapHint>();
        hint.gameObject.name = string.Format("Hint_{0}", townData.SceneID);
        hint.transform.SetParent(WorldMapHintRoot.transform);
        hint.transform.localPosition = Vector3.zero;

        WorldMapAttackCity city = mWorldMapAttackCityPool.New().GetComponent<WorldMapAttackCity>();
        city.gameObject.name = string.Format("AttackCity_{0}", townData.SceneID);
        city.transform.SetParent(WorldMapAttackCityRoot.transform);
        city.transform.localPosition = Vector3.zero;
        city.transform.localScale = Vector3.one;

        // Init receives the templates' vertical offsets for the hint and attack city, and the red
        // dot's full anchored position, so pooled copies sit where the templates were laid out.
        townComponent.Init(townData, isLock, index, btn, image, hint, isHint, WorldMapHintOriginal.anchoredPosition.y, city, WorldMapAttackCityOriginal.anchoredPosition.y,
            redDot, WorldMapRedDotOriginal.anchoredPosition);

        return townComponent;
    }

    /// <summary>
    /// Town and outskirt use separate component and image pools. Each pool's images are parented
    /// under that map's own root, so a marker moves with its map.
    /// </summary>
    private LocalMapComponent CreateLocalMapComponent(sMapNpc npc, EScene sceneKind, Vector2 Offset)
    {
        LocalMapComponent component = null;

        if (sceneKind == EScene.Town)
        {
            component = mLocalMapComponentTownPool.New();

            Image image = TownImgPool.New().GetComponent<Image>();
            //变成localImg的子类 这样setsiblting就ok
            image.transform.SetParent(localImg.transform);

            image.rectTransform.localPosition = Vector3.zero;

            image.rectTransform.localScale = Vector3.one;

            // Town position is map position times resolution; npc.pos (50, 25) at resolution 4
            // gives (200, 100).
            image.rectTransform.anchoredPosition = (npc.pos * resolution) + Offset;

            component.Init(this, npc, sceneKind, image, npc.sortOrder, image.rectTransform.anchoredPosition);
        }
        else
        {
            component = mLocalMapComponentOutSkirtPool.New();

            Image image = OutSkirtImgPool.New().GetComponent<Image>();
            image.transform.SetParent(mBlockRootRect.transform);

            image.rectTransform.localPosition = Vector3.zero;

            image.rectTransform.localScale = Vector3.one;

            // Outskirt positions are shifted by half a 45-unit block before scaling. With
            // resolution 2 and offset (90, 90), npc.pos (40, 60) gives (17.5, 37.5)*2+90 = (125,
            // 165).
            mTempPos.x = npc.pos.x - 22.5f;
            mTempPos.y = npc.pos.y - 22.5f;
            image.rectTransform.anchoredPosition = (mTempPos * mOutSkirtResolution) + Offset;
            component.Init(this, npc, sceneKind, image, npc.sortOrder, image.rectTransform.anchoredPosition);
        }

        return component;
    }

    public void AdjustLocalMapPosition()
    {
        if (mCurrentSceneKind == EScene.Town)
        {
            // This simplifies to the panel centre minus the arrow position, rotated by the map's Z
            // angle and scaled by MapScale, so the player lands at the panel centre. For example,
            // centre (0,0), arrow (200,100), no rotation and scale 1 give (-200,-100).
            TownMapRect.anchoredPosition  = 
                TownMapRect.anchoredPosition 
                - ((playerArrow_Town.rectTransform.anchoredPosition.Rotate(TownMapRect.localRotation.eulerAngles.z)) 
                * Singleton<LocalMapSys>.Inst.MapScale + TownMapRect.anchoredPosition - TownRootRect.rect.center);
        
        }
        else
        {
            // Same centring for the outskirt block root, using the block panel's centre.
            mBlockRootRect.anchoredPosition =
                mBlockRootRect.anchoredPosition - ((playerArrow_OutSkirt.rectTransform.anchoredPosition.Rotate(mBlockRootRect.localRotation.eulerAngles.z)) * Singleton<LocalMapSys>.Inst.MapScale + mBlockRootRect.anchoredPosition - mBlockPanelRect.rect.center);
        }
    }

    private void AdjustWorldMapPosition()
    {
        // The map may slide by half the size difference each way. For example, a 2000-wide map in
        // a 1000-wide container allows ±500.
        float widthOffSet = Mathf.Abs(mapImage.rectTransform.rect.width - WorldMapContainer.rect.width) / 2f;
        float heightOffSet = Mathf.Abs(mapImage.rectTransform.rect.height - WorldMapContainer.rect.height) / 2f;

        float x = -PlayerHeadRect.anchoredPosition.x;
        // The map is offset opposite to the head and clamped. A head at x 300 gives -300, while a
        // head at x 700 gives -700, clamped to -500.
        if (Mathf.Abs(PlayerHeadRect.anchoredPosition.x) > widthOffSet)
        {
            if (x > 0f)
                x = widthOffSet;
            else
                x = -widthOffSet;
        }

        float y = -PlayerHeadRect.anchoredPosition.y;
        if (Mathf.Abs(PlayerHeadRect.anchoredPosition.y) > heightOffSet)
        {
            if (y > 0f)
                y = heightOffSet;
            else
                y = -heightOffSet;
        }

        mapImage.rectTransform.anchoredPosition = new Vector2(x, y);
    }

    public void CloseUI(bool ToMainUI = true)
    {
        // Each town component's parts are returned to the pools before the component is cleared
        // and its slot nulled.
        for (int i = 0; i < mWorldMapTownList.Count; i++)
        {
            StoreWorldTownComponent(mWorldMapTownList[i]);
            mWorldMapTownList[i].Clear();
            mWorldMapTownList[i] = null;
        }

        mWorldMapTownList.Clear();

        ClearLocalMap();

        if (ToMainUI)
        {
            // Callers pass false to tear down without leaving the screen.
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }
    }

    public void ClearLocalMap()
    {
        // Each local marker is cleared and then returned to its component pool. Afterwards all
        // three lists are emptied, including the filtered scroll list.
        for (int i = 0; i < mLocalMapOutSkirtList.Count; i++)
        {
            mLocalMapOutSkirtList[i].Clear();
            ReturnLocalComponentOutSkirt(mLocalMapOutSkirtList[i]);
        }

        for (int i = 0; i < mLocalMapTownList.Count; i++)
        {
            mLocalMapTownList[i].Clear();
            ReturnLocalComponentTown(mLocalMapTownList[i]);
        }

        mLocalMapOutSkirtList.Clear();
        mLocalMapTownList.Clear();
        mShowUIOutSkirtList.Clear();
    }
    #endregion

    #region Base

    protected override void OnShow(bool isShow)
    {
        if (isShow)
        {
            // The selection highlights from the last visit are hidden before anything is rebuilt.
            TownSelectEffect.gameObject.SetActive(false);
            OutSkirtSelectEffect.gameObject.SetActive(false);   
        }      
        InitMiniMap(isShow);
    }

    private void InitMiniMap(bool isShow)
    {
        if (isShow)
        {
            // These two watchers last only while shown, unlike sNpcNotify, which is registered
            // once in OnLoadComplete.
            Singleton<NotifyManager>.Inst.Register((IWatcher<ESceneStatus>)this);
            Singleton<NotifyManager>.Inst.Register((IWatcher<WorldMapNotifyEvent>)this);
            PlayerHeadSprite.sprite = MonoSingleton<UGUIManager>.Inst.GetSprite(GFunction.GetPlayerHeadIcon(Singleton<GPlayerData>.Inst.Sex, (EJobKind)(Singleton<GPlayerData>.Inst.Job)));

            RefreshWarrior();
            // Resolution and scene kind are set before LoadTexture, because LoadLocalMap switches
            // on the kind and town markers use the resolution.
            resolution = localImg.rectTransform.sizeDelta.x / 200f;
            sSceneType sceneDat = Singleton<GData>.Inst.GetSceneData(Singleton<GPlayerData>.Inst.LocalSceneID);
            mCurrentSceneKind = MonoSingleton<SceneSys>.Inst.SceneKind;

            // UI002's minimap, still shown, filled the same lists: they are built afresh here.
            ClearLocalMap();
            LoadTexture(ref sceneDat);

            // The requested mode is used only if the scene has that kind of map. Otherwise the UI
            // goes back to the previous page.
            if (Singleton<WorldMapSys>.Inst.NextMapKind == EMapAssist.EM_Local && MonoSingleton<SceneSys>.Inst.isHaveMiddleMap)
            {
                SwitchToLocal();
            }
            else
                if (Singleton<WorldMapSys>.Inst.NextMapKind == EMapAssist.EM_World && MonoSingleton<SceneSys>.Inst.isHaveBigMap)
            {
                SwitchToWorld();
            }
            else
            {
                MonoSingleton<UGUIManager>.Inst.LastPage();
            }
        }
        else
        {
            // The IsExist check lets hiding run without touching NotifyManager when no instance
            // exists.
            if (Singleton<NotifyManager>.IsExist)
            {
                Singleton<NotifyManager>.Inst.UnRegister((IWatcher<WorldMapNotifyEvent>)this);
                Singleton<NotifyManager>.Inst.UnRegister((IWatcher<ESceneStatus>)this);
            }

            // Restores pixel-perfect rendering, which SwitchToLocal turns off.
            MonoSingleton<UGUIManager>.Inst.SetPixelPerfect(true);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Only local mode tracks the player each frame; world mode moves only on notifications.
        if (Singleton<LocalMapSys>.Inst.CurrentMapAssist == EMapAssist.EM_Local)
        {
            UpdateLocalMap();
        }
    }

    private void ClearPlayerHead()
    {
        // Kill fires the OnKill callback set in UpdatePlayerHead, and the field is also nulled
        // here.
        if (mPlayerHeadSeq != null)
        {
            mPlayerHeadSeq.Kill();
            mPlayerHeadSeq = null;
        }
    }

    private void UpdatePlayerHead()
    {
        // down works out to the current head position, so the head bobs 30 units up and back in
        // 0.5 s each way. Because the tween starts from the current position, the caller must set
        // the position first.
        Vector2 up = new Vector2(PlayerHeadRect.anchoredPosition.x, PlayerHeadRect.anchoredPosition.y + 30f);
        Vector2 down = new Vector2(up.x, up.y - 30f);

        // Not recyclable and not auto-killed, with endless loops. The tween keeps running until
        // ClearPlayerHead kills it.
        mPlayerHeadSeq = DOTween.Sequence().SetRecyclable(false).SetAutoKill(false).SetLoops(-1).Pause().OnKill(() =>
        {
            mPlayerHeadSeq = null;
        }
        );
        mPlayerHeadSeq.Append(PlayerHeadRect.DOAnchorPos(up, 0.5f));
        mPlayerHeadSeq.Append(PlayerHeadRect.DOAnchorPos(down, 0.5f));
        mPlayerHeadSeq.Play();
    }

    public void UpdateLocalMap()
    {
        if (mCurrentSceneKind == EScene.Town)
        {
            // Resolution 4 and MapPlayerPos (50, 25) place the arrow at (200, 100). The heading
            // adds the town map's Z rotation.
            playerArrow_Town.rectTransform.anchoredPosition = Singleton<LocalMapSys>.Inst.MapPlayerPos * resolution;
            playerArrow_Town.rectTransform.rotation = Quaternion.Euler(0, 0, Singleton<LocalMapSys>.Inst.MapPlayerRotation + TownMapRect.rotation.eulerAngles.z);
        }
        else if (mCurrentSceneKind == EScene.Outskirt)
        {
            // The player's world X and Z map to the same scale as blocks. With resolution 2 and
            // block 90, a player at (67.5, _, 112.5) maps to (180, 270).
            mTempPos.x = (MonoSingleton<PlayerManager>.Inst.Self.Position.x - 22.5f) * mOutSkirtResolution + mblockSize;
            mTempPos.y = (MonoSingleton<PlayerManager>.Inst.Self.Position.z - 22.5f) * mOutSkirtResolution + mblockSize;
            // An unchanged position returns before the rotation is set, so turning on the spot
            // does not rotate the arrow.
            if (playerArrow_OutSkirt.rectTransform.anchoredPosition == mTempPos)
            {
                return;
            }

            if (isEdit)
            {
                return;                   
            }

            playerArrow_OutSkirt.rectTransform.anchoredPosition = mTempPos;
            // The heading adds TownMapRect's Z rotation here as well.
            playerArrow_OutSkirt.rectTransform.rotation = Quaternion.Euler(0, 0, Singleton<LocalMapSys>.Inst.MapPlayerRotation + TownMapRect.rotation.eulerAngles.z);
        }
    }

    public void OnLocalMapTownClick()
    {
    }


    public void OnLocalMapOutSkirtClick()
    {
    }

    private void ShowTownWarrior(bool isShow, Vector2 playerpos, byte PubNo)
    {
        TownWarriorRect.gameObject.SetActive(isShow);
        OutSkirtWarriorRect.gameObject.SetActive(false);

        // When the head is on the right half, the panel is anchored to the left edge with its
        // default X mirrored. Otherwise, the defaults saved in OnLoadComplete are restored.
        if (playerpos.x > 0)
        {
            TownWarriorRect.anchorMin = new Vector2(0, TownWarriorRect.anchorMin.y);
            TownWarriorRect.anchorMax = new Vector2(0, TownWarriorRect.anchorMax.y);
            TownWarriorRect.anchoredPosition = new Vector2(-mDefaultTownWarriorAnchoredPosition.x, mDefaultTownWarriorAnchoredPosition.y);
        }
        else
        {
            TownWarriorRect.anchorMin = mDefaultTownWarriorMinPivot;
            TownWarriorRect.anchorMax = mDefaultTownWarriorMaxPivot;
            TownWarriorRect.anchoredPosition = mDefaultTownWarriorAnchoredPosition;
        }

        // The count rises for every ID, including those with warrior ID 0 whose slot is hidden.
        // The ID list must not be longer than the slot arrays.
        int controloutindex = 0;
        if (PubNo > 0)
        {
            List<ushort> ids = Singleton<WorldMapSys>.Inst.GetPubNoWarriorList(PubNo);

            if (ids != null)
            {
                for (int j = 0; j < ids.Count; j++)
                {
                    controloutindex++;
                    sWarriorType warrior = Singleton<GData> .Inst . GetWarriorData(ids[j]);
                    if (warrior.ID == 0)
                    {
                        mTownWarriorBtnImgAy[j].gameObject.SetActive(false);
                    }
                    else
                    {
                        mTownWarriorBtnImgAy[j].sprite = GFunction.GetColorLvIcon((byte)(warrior.Rarity + 1));
                        mTownWarriorIconAy[j].sprite = GFunction.GetWarriorIcon(warrior.ID);
                        mTownWarriorStarAy[j].sprite = GFunction.GetRankStarIcon((byte)(warrior.Rarity + 1));
                        mTownWarriorBtnImgAy[j].gameObject.SetActive(true);
                    }
                }
            }
        }

        // PubNo 0, a null list or an empty list shows the no-warrior text. Otherwise, slots after
        // the count are hidden; with 6 slots and 2 IDs, slots 2 through 5 turn off.
        if (controloutindex == 0)
        {
            TownWarriorBtnContainer.gameObject.SetActive(false);
            NoTownWarriorText.gameObject.SetActive(true);
        }
        else
        {
            TownWarriorBtnContainer.gameObject.SetActive(true);
            NoTownWarriorText.gameObject.SetActive(false);
            for (int k = controloutindex + 1; k <= mTownWarriorBtnImgAy.Length; k++)
            {
                mTownWarriorBtnImgAy[k - 1].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Mirrors ShowTownWarrior, but fills from the scene's InfoAy instead of a pub list.
    /// </summary>
    private void ShowOutSkirtWarrior(bool isShow, sSceneType scenedata, Vector2 playerpos)
    {
        OutSkirtWarriorRect.gameObject.SetActive(isShow);
        TownWarriorRect.gameObject.SetActive(false);
        if (playerpos.x > 0f)
        {
            OutSkirtWarriorRect.anchorMin = new Vector2(0f, OutSkirtWarriorRect.anchorMin.y);
            OutSkirtWarriorRect.anchorMax = new Vector2(0f, OutSkirtWarriorRect.anchorMax.y);
            OutSkirtWarriorRect.anchoredPosition = new Vector2(-mDefaultOutSkirtWarriorAnchoredPosition.x, mDefaultOutSkirtWarriorAnchoredPosition.y);
        }
        else
        {
            OutSkirtWarriorRect.anchorMin = mDefaultOutSkirtWarriorMinPivot;
            OutSkirtWarriorRect.anchorMax = mDefaultOutSkirtWarriorMaxPivot;
            OutSkirtWarriorRect.anchoredPosition = mDefaultOutSkirtWarriorAnchoredPosition;
        }

        int controloutindex = 0;
        for (int i = 0; i < scenedata.InfoAy.Length; i++)
        {
            controloutindex++;
            sWarriorType warrior = Singleton<GData>.Inst.GetWarriorData((UInt16)scenedata.InfoAy[i]);
            if (warrior.ID == 0)
            {
                mOutSkirtWarriorBtnImgAy[i].gameObject.SetActive(false);
            }
            else
            {
                mOutSkirtWarriorBtnImgAy[i].sprite = GFunction.GetColorLvIcon((byte)(warrior.Rarity + 1));
                mOutSkirtWarriorIconAy[i].sprite = GFunction.GetWarriorIcon(warrior.ID);
                mOutSkirtWarriorStarAy[i].sprite = GFunction.GetRankStarIcon((byte)(warrior.Rarity + 1));
                mOutSkirtWarriorBtnImgAy[i].gameObject.SetActive(true);
            }
        }
        if (controloutindex == 0)
        {
            OutSkirtWarriorBtnContainer.gameObject.SetActive(false);
            NoOutSkirtWarriorText.gameObject.SetActive(true);
        }
        else
        {
            OutSkirtWarriorBtnContainer.gameObject.SetActive(true);
            NoOutSkirtWarriorText.gameObject.SetActive(false);
            // When every slot was filled, there is nothing left to hide.
            if (controloutindex == mOutSkirtWarriorBtnImgAy.Length)
            {
                return;
            }
            for (int k = controloutindex + 1; k <= mOutSkirtWarriorBtnImgAy.Length; k++)
            {
                mOutSkirtWarriorBtnImgAy[k - 1].gameObject.SetActive(false);
            }
        }
    }

    protected override void OnLoadComplete()
    {
        mCurrentBlockImgList = new List<RawImage>();
        for (int i = 0; i < MAX_BLOCK_SIZE; i++)
        {
            // Clones the block template MAX_BLOCK_SIZE times under the block root. LoadOutSkirt
            // reuses these clones for every outskirt load.
            RawImage image = UnityEngine.Object.Instantiate(mLocalmapBlockRect.gameObject).GetComponent<RawImage>();
            image.gameObject.transform.SetParent(mBlockRootRect);
            image.gameObject.transform.localPosition = Vector3.zero;
            image.gameObject.transform.localScale = Vector3.one;
            mCurrentBlockImgList.Add(image);

        }

        mWorldMapComponentPool = new ObjectPool<WorldMapTownComponent>(MAX_BLOCK_SIZE);
        mWorldMapTownList = new List<WorldMapTownComponent>();
        // The pools and lists are built here, once, before any show. The load, clear and store
        // methods all assume they exist.
        mWorldMapImgPool = new GameObjectPool(WorldMapImageOriginal.gameObject, Vector3.zero, new Quaternion(), WorldMapTextureRoot.transform);
        mWorldMapHintPool = new GameObjectPool(WorldMapHintOriginal.gameObject, Vector3.zero, new Quaternion(), WorldMapHintRoot.transform);
        mWorldMapBtnPool = new GameObjectPool(WorldMapButtonOriginal.gameObject, Vector3.zero, new Quaternion(), WorldMapBtnRoot.transform);
        mWroldMapRedDotPool = new GameObjectPool(WorldMapRedDotOriginal.gameObject, Vector3.zero, new Quaternion(), WorldMapRedDotOriginal.transform);
        mWorldMapAttackCityPool = new GameObjectPool(WorldMapAttackCityOriginal.gameObject, Vector3.zero, new Quaternion(), WorldMapAttackCityRoot.transform);
        mLocalMapComponentOutSkirtPool = new ObjectPool<LocalMapComponent>(10);
        mLocalMapOutSkirtList = new List<LocalMapComponent>();
        OutSkirtImgPool = new GameObjectPool(OutSkirtImgOri, Vector3.zero, new Quaternion(), OutSkirtMapRect);
        mShowUIOutSkirtList = new List<ShowUIUnit>();

        mLocalMapComponentTownPool = new ObjectPool<LocalMapComponent>(10);
        mLocalMapTownList = new List<LocalMapComponent>();
        TownImgPool = new GameObjectPool(TownImgOri, Vector3.zero, new Quaternion(), TownMapRect);


        // The default panel anchors are captured before any ShowTownWarrior or ShowOutSkirtWarrior
        // call can change them.
        mDefaultTownWarriorAnchoredPosition = TownWarriorRect.anchoredPosition;
        mDefaultTownWarriorMinPivot = TownWarriorRect.anchorMin;
        mDefaultTownWarriorMaxPivot = TownWarriorRect.anchorMax;

        mDefaultOutSkirtWarriorAnchoredPosition = OutSkirtWarriorRect.anchoredPosition;
        mDefaultOutSkirtWarriorMinPivot = OutSkirtWarriorRect.anchorMin;
        mDefaultOutSkirtWarriorMaxPivot = OutSkirtWarriorRect.anchorMax;

        ScrollSys.Init();

        TownWarriorTitle.text = GText.Get(20672);
        TownTransText.text = GText.Get(210153);
        TownClickCloseText.text = GText.Get(160696);
        OutSkirtWarriorTitle.text = GText.Get(20673);
        OutSkirtTransText.text = GText.Get(210154);
        OutSkirtClickCloseText.text = GText.Get(160696);

        NoTownWarriorText.text = (GText.ColorText(GText.Get(21476), GColor.Game_Color_21));
        NoOutSkirtWarriorText.text = (GText.ColorText(GText.Get(160697) ,GColor.Game_Color_21));
        // The NPC watcher is registered once here and is not removed on hide.
        // OnStateChange(sNpcNotify) therefore also runs while the UI is hidden.
        Singleton<NotifyManager>.Inst.Register((IWatcher<sNpcNotify>)this);
    }

    private void AddImageToPool(GameObject image)
    {
        mWorldMapImgPool.Store(image);
    }

    private void AddHintToPool(GameObject hint)
    {
        mWorldMapHintPool.Store(hint);
    }

    private void AddButtonToPool(GameObject button)
    {
        mWorldMapBtnPool.Store(button);
    }

    private void AddRedDotToPool(GameObject redDot)
    {
        mWroldMapRedDotPool.Store(redDot);
    }

    private void AddCityToPool(GameObject city)
    {
        mWorldMapAttackCityPool.Store(city);
    }

    public void StoreWorldTownComponent(WorldMapTownComponent wmt)
    {
        if (wmt == null)
        {
            return;
        }

        // The component is unlocked before its parts are pooled; each non-null part then goes back
        // to its own pool, and finally the component itself.
        wmt.Unlock();

        if (wmt.MapLock != null)
        {
            AddImageToPool(wmt.MapLock.gameObject);
        }

        if (wmt.Button != null)
        {
            AddButtonToPool(wmt.Button.gameObject);
        }

        if (wmt.RedDot != null)
        {
            AddRedDotToPool(wmt.RedDot.gameObject);
        }

        if (wmt.MapHint != null)
        {
            AddHintToPool(wmt.MapHint.gameObject);
        }

        if (wmt.attackCity != null)
        {
            AddCityToPool(wmt.attackCity.gameObject);
        }

        mWorldMapComponentPool.Store(wmt);
    }

    public void ReturnLocalTownImg(GameObject img)
    {
        TownImgPool.Store(img);
    }

    public void ReturnLocalOutSkirtImg(GameObject img)
    {
        OutSkirtImgPool.Store(img);
    }

    public void ReturnLocalComponentOutSkirt(LocalMapComponent lmt)
    {
        mLocalMapComponentOutSkirtPool.Store(lmt);
    }

    public void ReturnLocalComponentTown(LocalMapComponent lmt)
    {
        mLocalMapComponentTownPool.Store(lmt);
    }

    public void OnSelectTownWarrior(int index)
    {
        Singleton<WorldMapSys>.Inst.OnSelectTownWarrior(index);
    }

    public void OnSelectOutSkirtWarrior(int index)
    {
        Singleton<WorldMapSys>.Inst.OnSelectOutSkirtWarrior(index);
    }

    #endregion

    #region Local Map Methods

    /// <summary>
    /// UI 资源名称
    /// </summary>
    public override string ResName
    {
        get { return "UI041"; }
    }

    public void OnStateChange(sNpcNotify state)
    {
        bool isNone = false;

        // Notifications with sceneIndex 0 are ignored.
        if (state.sceneIndex == 0)
        {
            return;
        }

        var list = mCurrentSceneKind == EScene.Town ? mLocalMapTownList : mLocalMapOutSkirtList;
        if (list == null)
        {
            return;
        }

        if (list.Count > 0)
        {
            // Searches from the end for the first marker with the same kind and index and applies
            // the new data. If that leaves an empty sprite name, the marker is cleared and
            // removed.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].Npckind == state.npckind && list[i].index == state.sceneIndex)
                {
                    list[i].ChangeData(state);
                    isNone = true;

                    if (list[i].SpriteName == string.Empty)
                    {
                        list[i].Clear();
                        list.RemoveAt(i);
                    }
                    break;
                }
            }
        }

        // An active NPC that is not yet in the list gets a new marker. The blockSize offset is
        // applied only outside a town, matching LoadTownNpcImg which uses Vector2.zero.
        if (!isNone && state.isActive)
        {
            sMapNpc mapnpc = MonoSingleton<NpcManager>.Inst.GetLocalMapNpc(state.sceneIndex);
            if (mapnpc.spriteName != string.Empty)
            {
                LocalMapComponent component = CreateLocalMapComponent(mapnpc, mCurrentSceneKind, mCurrentSceneKind == EScene.Town ? Vector2.zero : new Vector2(mblockSize, mblockSize));
                list.Add(component);
            }
        }
        // The scroll is refreshed after every notification. Outskirts rebuild the filtered list
        // first, so added or removed bosses do not affect the scroll count.
        if (mCurrentSceneKind == EScene.Town)
        {
            SetScroll(list.Count);
        }
        else
        {
            ShowUIOutSkirtListFilter(list);

            SetScroll(mShowUIOutSkirtList.Count);
        }
        list = null;
    }

    public void OnStateChange(ESceneStatus state)
    {
        // Entering battle, entering an event and leaving the scene each close to the main UI.
        // Other statuses are ignored.
        if (state == ESceneStatus.EnterBattle)
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }
        else
            if (state == ESceneStatus.EnterEvent)
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }
        else
                if (state == ESceneStatus.ExitScene)
        {
            MonoSingleton<UGUIManager>.Inst.ReturnToMainUI();
        }
    }

    #endregion

    #region Scroll Methods

    public void ScrollReFreshData()
    {
        // Resets the scroll to the first unit before refreshing.
        ScrollSys.MoveToSomeOneForOneUnit(0);
        ScrollSys.RefreshData();
    }

    public void ScrollMoveToSomeOne(int someOne)
    {
        ScrollSys.MoveToSomeOneForOneUnit(someOne);
        ScrollSys.RefreshData();
    }

    private void SetScroll(int Count)
    {
        // Skipped while the UI is hidden and outside local mode. SwitchToLocal calls this again
        // once the mode is set.
        if (!isActiveAndEnabled)
        {
            return;
        }

        if (Singleton<LocalMapSys>.Inst.CurrentMapAssist == EMapAssist.EM_Local)
        {
            ScrollSys.CommonExpand(Count);
            ScrollSys.MoveToSomeOneForOneUnit(0);
            ScrollSys.RefreshData();
        }
    }

    #endregion

    #region List Methods

    public LocalMapComponent GetLocalMapComponent(int index)
    {
        // Returns null for an out-of-range index or a scene kind that is neither town nor
        // outskirt. The outskirt case indexes the unfiltered marker list.
        switch (mCurrentSceneKind)
        {
            case EScene.Town:
                if (mLocalMapTownList.Count > index)
                {
                    return mLocalMapTownList[index];
                }
                break;

            case EScene.Outskirt:
                if (mLocalMapOutSkirtList.Count > index)
                {
                    return mLocalMapOutSkirtList[index];
                }
                break;

        }
        return null;
    }

    public ShowUIUnit GetShowUIUnit(int index)
    {
        if (mShowUIOutSkirtList.Count > index)
        {
            return mShowUIOutSkirtList[index];
        }

        // Out of range returns a new ShowUIUnit built with no arguments.
        return new ShowUIUnit();
    }

    public void OnClickVendorList(byte kind, ushort sceneIndex, Vector2 uiPos)
    {
        if (mCurrentSceneKind == EScene.Town)
        {
            // The highlight moves to the clicked marker's position before the player is sent to
            // that NPC by kind and scene index in the current scene.
            TownSelectEffect.rectTransform.anchoredPosition = uiPos;
            TownSelectEffect.gameObject.SetActive(true);
        }
        else
        {
            OutSkirtSelectEffect.rectTransform.anchoredPosition = uiPos;
            OutSkirtSelectEffect.gameObject.SetActive(true);
        }

        Singleton<GPlayerData>.Inst.MoveToTarget(MonoSingleton<SceneSys>.Inst.SceneID, 0f, 0f, kind, sceneIndex, 2.5f, null, true);
    }

    #endregion

    #region World Map Methods

    public void OnClickUnderButton()
    {
        TownWarriorRect.gameObject.SetActive(false);
        OutSkirtWarriorRect.gameObject.SetActive(false);
    }

    public void OnStateChange(WorldMapNotifyEvent state)
    {
        // Any previous bob tween is killed before the head is moved, since the new tween starts
        // from the head's position.
        ClearPlayerHead();

        PlayerHeadRect.anchoredPosition = state.PlayerPos;

        // The town mask is moved to the last sibling so it draws above the other children of its
        // parent.
        TownMask.rectTransform.SetAsLastSibling();

        WorldMapTownComponent townTemp = mWorldMapTownList[state.index];

        // A locked town hides the head and both warrior panels. An unlocked town shows the head
        // and either the pub warrior panel or, for non-town scenes, the level range, warrior panel
        // and boss list button.
        if (state.isLock)
        {
            PlayerHeadRect.gameObject.SetActive(false);
            TownWarriorRect.gameObject.SetActive(false);
            OutSkirtWarriorRect.gameObject.SetActive(false);
            townTemp.Lock();
        }
        else
        {
            PlayerHeadRect.gameObject.SetActive(true);
            townTemp.Unlock();

            sSceneType scenedata = state.SceneData;

            if (scenedata.isTown())
            {
                WarriorLocateLevel.gameObject.SetActive(false);
                ShowTownWarrior(state.ShowWarrior, state.PlayerPos,state.TownData.PubNo);
            }
            else
            {
                WarriorLocateLevel.text = string.Format(GText.Get(21031) ,state.TownData.minLevel,state.TownData.maxLevel);
                WarriorLocateLevel.gameObject.SetActive(true);
                ShowOutSkirtWarrior(state.ShowWarrior, scenedata, state.PlayerPos);

                SetShowingAreaBossListButtonState(ShowingAreaBossListButton, scenedata.ID);
            }
        }
        // Centring uses the head position set above, and the bob starts after centring from that
        // same position.
        AdjustWorldMapPosition();
        UpdatePlayerHead();
    }

    public void RefreshWarrior()
    {
        Singleton<WorldMapSys>.Inst.RefreshPubWarrior();
    }

    public void TeleportScene()
    {
        Singleton<WorldMapSys>.Inst.OnTeleportScene();
    }

    public void SetShowingAreaBossListButtonState(Button target, ushort sceneID)
    {
        // A scene whose CheckNo equals 99 hides the button; any other value shows it.
        ushort areaBossListCheckID = 99;
        ushort mapCheckID = Singleton<GData>.Inst.GetSceneData(sceneID).CheckNo;
        bool check = mapCheckID != areaBossListCheckID;

        target.gameObject.SetActive(check);

        if (check)
        {
            // Old listeners are removed first so repeated selections do not stack handlers. The
            // click closes this UI and opens the area boss list with the captured scene ID.
            target.onClick.RemoveAllListeners();
            target.onClick.AddListener(() =>
            {
                CloseUI(true);
                Singleton<AreaBossListSys>.Inst.OpenFromMap = true;
                MonoSingleton<UGUIManager>.Inst.OpenUI(EUINum.AreaBossList, (int)sceneID);
            });
        }
    }

#endregion
}
