/*
 * Base for UGUI panels that tracks load and visibility state and defers Show calls made during
 * loading until loading ends. On ReSetTransform it prepares a loaded panel: it resets the
 * transform, translates texts, runs the subclass hooks and hides the panel. Subclasses supply
 * ResName and override OnShow, OnLoadComplete and InitBtnFunc; both Show overloads activate the
 * GameObject before calling their matching OnShow hook.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// UGUI基礎類別;
/// </summary>
public class BaseUGUI : MonoBehaviourEx
{
    private bool mIsLoading;    //是否在讀取中;

    private bool mIsLoaded;     //是否已完成讀取;

    private bool mVisible;      //是否顯示中;

    
    public int UINum { get { return mUINum; } }
    private int mUINum;         //UI號碼;

    
    /// <summary>
    /// 層位編號;
    /// </summary>
    public EUILayer LayerNo
    {
        get { return mLayerNo; }

        set { mLayerNo = value; }
    }
    private EUILayer mLayerNo;



    /// <summary>
    /// UI號碼;
    /// </summary>
    private void InitUINum()
    {
        // Reads the three characters from index 2 of ResName as the panel number, e.g. "UI008_HUD"
        // gives "008" and so 8. The base ResName is empty, so a subclass must return a name at
        // least five characters long or Substring throws; non-digits there make int.Parse throw.
        string nameNum = this.ResName.Substring( 2 , 3 );

        mUINum = int.Parse( nameNum );
    }


    public bool IsLoaded { get { return mIsLoaded; } }

    
    public bool GetIsLoaded()
    {
        return mIsLoaded;
    }

    public bool Visible { get { return mVisible; } }



    public virtual string ResName { get { return string.Empty; } }



    //文字自動翻譯;
    private void AutoTranslate( GameObject g )
    {
        // Passing true also collects Text components on inactive children; after the bulk
        // translation, any text that ParseCheck accepts is replaced by its parsed form.
        Text[] texts = g.GetComponentsInChildren<Text>( true );
        GFunction.TranslateText( texts );
        for(int i= 0;i<texts.Length;i++)
        {
            Text text = texts[i];
            if(UITextParserUtil.ParseCheck(text.text))
            {
                text.text = UITextParserUtil.ParseString(text.text);
                continue;
            }
        }
    }



    public virtual void Show( bool isShow )
    {
        //載入中等待讀取完成;
        if(mIsLoading)
        {
            // The coroutine waits until mIsLoading clears, then calls Show again with the same
            // argument.
            CoroutineMgr.StartCoroutineEx(this.WaitUntilLoaded(isShow));
            return;
        }

        //對象不存在，則不動作;
        if(this.gameObject == null)
        {
            // Unity's == also treats a destroyed object as null, so a panel destroyed meanwhile is
            // left untouched.
            return;
        }

        this.gameObject.SetActive(isShow);
        mVisible = isShow;

        OnShow(isShow);
    }



    public virtual void Show( params int[] pageAy )
    {
        //載入中等待讀取完成;
        if( mIsLoading )
        {
            CoroutineMgr.StartCoroutineEx( WaitUntilLoaded( pageAy ) );

            return;
        }

        if(this.gameObject == null)
        {
            return;
        }

        this.gameObject.SetActive(true);
        mVisible = true;

        // A null array goes to OnShow(true); calling Show() with no arguments passes an empty
        // array, not null, so it reaches OnShow(int[]).
        if( pageAy != null )
        {
            OnShow( pageAy );
        }
        else
        {
            OnShow( true );
        }
    }



    public void ReSetTransform()
    {
        this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        this.transform.localScale = Vector3.one;

        //文字翻譯;
        AutoTranslate( this.gameObject );

        // Runs after translation, so subclasses see translated texts.
        OnLoadComplete();

        InitUINum();

        InitBtnFunc();

        // The panel ends hidden, and mIsLoading is cleared last, so deferred Show calls resume
        // only after all setup above has run.
        this.gameObject.SetActive(false);

        mIsLoaded = true;
        mIsLoading = false;
    }



    /// <summary>
    /// 等待讀取;
    /// </summary>
    private IEnumerator WaitUntilLoaded( bool isShow )
    {
        yield return CoroutineUtil.WaitBool( () => { return !mIsLoading; } );

        Show( isShow );
    }

    /// <summary>
    /// 等待讀取;
    /// </summary>
    private IEnumerator WaitUntilLoaded( params int[] pageAy )
    {
        yield return CoroutineUtil.WaitBool( () => { return !mIsLoading; } );

        Show( pageAy );
    }



    //顯示;
    protected virtual void OnShow( bool isShow )
    {
    }

    //顯示;
    protected virtual void OnShow( params int[] pageAy )
    {
    }


    //讀取完畢;
    protected virtual void OnLoadComplete()
    {
    }


    //按鈕功能初始化;
    protected virtual void InitBtnFunc()
    {

    }


    protected virtual void OnDestroy()
    {
    }
}
