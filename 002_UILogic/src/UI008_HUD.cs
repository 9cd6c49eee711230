/*
 * Hosts the HUD elements. On load it builds one empty layer Transform for each EHUDLayer name
 * under this object, then pools HUDController instances under the first layer. SetLayer moves a
 * HUD under the layer that matches its enum value. Showing the HUD turns light shadows on or off
 * from the settings, and hiding it turns them off.
 */
using UnityEngine;
using System;
using ResourceManagement;


public class UI008_HUD : BaseUGUI
{
    const int INIT_HUD_NUM = 30; // HUD数量 暂定计算公式：MaxUnitsInScene(玩家数量)+ MonsterNumber * MaxMonsterNumberInScene + NPCNumber +MaxSkillNumberInScene

    public GameObject hudObject;
    public MonoBehaviourPool<HUDController> hudObjectPool;

    public Transform[] HUDLayerAy;

    // hud层级
    //EHUDLayer need append enum too.
    public void SetLayer(HUDController hud, EHUDLayer layer = EHUDLayer.BaseHUD)
    {
        // Indexes by the enum's numeric value, so EHUDLayer values must run 0, 1, 2 and so on in
        // declaration order to match the layers OnLoadComplete builds from the names.
        hud.transform.SetParent(HUDLayerAy[(byte)layer]);
    }
    #region Base methods

    protected override void OnLoadComplete()
    {
        string[] LayerMaxAy = Enum.GetNames(typeof(EHUDLayer));
        HUDLayerAy = new Transform[LayerMaxAy.Length];
        // set base
        for (int i = 0; i < LayerMaxAy.Length; i++)
        {
            GameObject obj = new GameObject();
            obj.transform.SetParent(gameObject.transform);
            HUDLayerAy[i] = obj.transform;
            HUDLayerAy[i].name = LayerMaxAy[i];
        }

        // 正确设置UI以便与图形用户界面画布匹配
        // set uiCanvas local scale 1,1,1
        transform.localScale = Vector3.one;


        //对象池
        hudObject.SetActive(false);
        // The template is hidden before the pool of INIT_HUD_NUM entries is created under the
        // first layer.
        hudObjectPool = new MonoBehaviourPool<HUDController>(HUDLayerAy[0], INIT_HUD_NUM, hudObject);
    }

    protected override void OnShow(bool show)
    {
        if(show)
        {
            MonoSingleton<SceneSys>.Inst.SetLightShadows(Singleton<SettingSys>.Inst.shadowsEnable);
        }
        else
        {
            MonoSingleton<SceneSys>.Inst.SetLightShadows(false);
        }
    }
		
    public override string ResName
    {
        get { return "UI008"; }
    }


    #endregion
}
