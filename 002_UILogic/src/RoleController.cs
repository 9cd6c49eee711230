using System.Collections;
using UnityEngine;

/// <summary>
/// A role in the scene (player, NPC, battle role, pet): its appearance, model, HUD label, guild
/// and the kind of role it is. RoleFactory pools and sets these up.
/// </summary>
public class RoleController : MonoBehaviour, IHUD
{
    public EObject kind;
    public bool isPlayer;
    public bool isBattleRole;
    public bool gravityActive = true;
    public bool showApproach;
    public Appearance appearance;

    /// <summary>
    /// The NPC's index in its scene.
    /// </summary>
    public int Index;

    private ModelController mModel;
    private HUDController mHud;

    public ModelController modelController { get { return mModel; } }

    public HUDController hudController { get { return mHud; } }

    public uint roleId { get { return appearance != null ? appearance.Id : 0; } }

    public string GuildName { get { return appearance != null ? appearance.guildName : string.Empty; } }

    public byte GuildKind
    {
        get { return appearance != null ? appearance.guildKind : (byte)0; }
        set
        {
            if (appearance != null)
            {
                appearance.guildKind = value;
            }
        }
    }

    /// <summary>
    /// The empty role the pool copies: one object with a controller and a model under it.
    /// </summary>
    public static GameObject MakePrefab()
    {
        GameObject role = new GameObject("Role");
        role.AddComponent<RoleController>();
        GameObject model = new GameObject("Model");
        model.transform.SetParent(role.transform, false);
        model.AddComponent<ModelController>();
        return role;
    }

    /// <summary>
    /// Builds the body from the appearance and takes a HUD label; approach shows the grow effect.
    /// </summary>
    public IEnumerator DoStart(bool approach, bool visible, EHUDLayer layer)
    {
        if (mModel == null)
        {
            mModel = GetComponentInChildren<ModelController>();
            if (mModel == null)
            {
                GameObject model = new GameObject("Model");
                model.transform.SetParent(transform, false);
                mModel = model.AddComponent<ModelController>();
            }
        }
        if (appearance != null)
        {
            yield return CoroutineMgr.StartCoroutineEx(mModel.UpdateBody(transform, appearance, isPlayer)).coroutine;
            transform.localScale = Vector3.one * appearance.scale;
        }
        if (approach && appearance != null && appearance.modelEffect.ID != 0)
        {
            mModel.SetModelEffect(appearance.modelEffect, false, true);
        }

        // Every role takes a label, a battle role too (BatBody shows its HP bar on it). The labels
        // live on the HUD screen (UI008): a role made before it has loaded goes without one.
        IHUD ihud = GetComponent<IHUD>();
        if (ihud != null && MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)SG.EUIType.UI008_HUD) != null)
        {
            mHud = Singleton<HUDManager>.Inst.GetHUD(ihud, visible, layer);
        }
        gameObject.SetActive(visible || isBattleRole);
    }

    public GameObject HUDAnchor()
    {
        return gameObject;
    }

    public GameObject MonoObject()
    {
        return gameObject;
    }

    public RoleController GetRoleControllerOnHUD()
    {
        return this;
    }

    public string GetNameOnHUD()
    {
        return appearance != null ? appearance.name : string.Empty;
    }

    public string GetGuildNameOnHUD()
    {
        return GuildName;
    }

    public void InitHUD()
    {
    }

    public void SetGuildInfo(byte camp, string name)
    {
        if (appearance == null)
        {
            return;
        }
        appearance.guildKind = camp;
        appearance.guildName = name ?? string.Empty;
        if (mHud != null)
        {
            mHud.RefreshName();
        }
    }

    public void BubbleTalk(string text, float time, EBubbleTalkKind kind)
    {
        if (mHud != null)
        {
            mHud.ShowBubble(text, time);
        }
    }

    private void OnDisable()
    {
        if (mHud != null && Singleton<HUDManager>.IsExist)
        {
            Singleton<HUDManager>.Inst.ReturnHUD(mHud);
            mHud = null;
        }
    }
}
