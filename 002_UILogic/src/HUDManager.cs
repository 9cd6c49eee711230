/*
 * Hands out HUD objects from the pool of the UI008_HUD panel fetched in Init, so Init must have
 * run before GetHUD, ReturnHUD or SetHUDLayer. GetHUD resets a pooled HUD's position, scale and
 * active state. InitHUD then lets the IHUD set itself up, binds it to the controller and applies
 * the layer; ReturnHUD puts a controller back into the pool.
 */
using UnityEngine;

using SG;


/// <summary>
/// HUD 管理器;
/// </summary>
public class HUDManager : Singleton<HUDManager>
{
    private UI008_HUD mUI_HUD = null;

    
    //初始化;
    protected override void Init()
    {
        base.Init();
        var uiCom = MonoSingleton<UGUIManager>.Inst.GetUIComponent((int)SG.EUIType.UI008_HUD);

        mUI_HUD = uiCom.gameObject.GetComponent<UI008_HUD>();
    }



    /// <summary>
    /// 初始化 HUD;
    /// </summary>
    public void InitHUD( HUDController hud ,  IHUD ihud, EHUDLayer baselayer = EHUDLayer.BaseHUD )
    {
        ihud.InitHUD();
        hud.Initialization(ihud, false, baselayer);
        SetHUDLayer( hud , baselayer );
    }



    /// <summary>
    /// 取得HUD的物件;
    /// </summary>
    public HUDController GetHUD( IHUD ihud , bool defaultVisible = false, EHUDLayer baseLayer = EHUDLayer.BaseHUD )
    {
        HUDController hud = mUI_HUD.hudObjectPool.GetObject();

        if ( hud == null )
        {
            // An empty pool result is passed on as null, so callers must check it.
            return null;
        }

        //引用物件;
        hud.transform.localPosition = Vector3.zero;
        //缩放
        hud.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
        hud.gameObject.SetActive(defaultVisible);

        InitHUD( hud, ihud, baseLayer );
        
        return hud;
    }




    /// <summary>
    /// 歸還HUD物件;
    /// </summary>
    public void ReturnHUD(HUDController hud)
    {
        // Unity's bool conversion skips null or destroyed controllers.
        if (hud)
        {
            mUI_HUD.hudObjectPool.PoolObject(hud);
        }

        hud = null;
    }



    /// <summary>
    /// 設置HUD層級;
    /// </summary>
    public void SetHUDLayer( HUDController hud , EHUDLayer layer = EHUDLayer.BaseHUD )
    {
        if(hud)
        {
            mUI_HUD.SetLayer( hud , layer );
        }
    }

    
}
