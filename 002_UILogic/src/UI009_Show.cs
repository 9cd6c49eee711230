/*
 * Plays floating pop-up texts and an animated power-change readout, fed by queues in ShowSys.
 * OnLoadComplete builds two fixed pools of ShowMax slots each, from the UnitObj and PowerObj
 * templates. Every frame Update runs two countdown timers, and when a timer expires with entries
 * waiting, ShowUnit or ShowPower takes the next entry, claims a free slot and runs a DOTween
 * sequence. That sequence's kill handler frees the slot, tells ShowSys to drop the entry and lets
 * it check whether the UI can close. Power slots also roll random digits each frame until their
 * sequence stops them, and hiding the UI resets the timers and clears every slot.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class UI009_Show : BaseUGUI
{
    public const int UIID = 9;
    public GameObject UnitObj;
    public GameObject PowerObj;

    /// <summary>
    /// Size of each pool, so at most this many of each kind play at the same time.
    /// </summary>
    public int ShowMax = 5;

    public float ShowUnitDelay = 0.6f;
    public float ShowPowerDelay = 1.2f;

    /// <summary>
    /// Countdowns to the next show; each is reset to its Show*Delay value after every show and
    /// while its queue is empty.
    /// </summary>
    float mUnitDelayTime;
    float mPowerDelayTime;

    sShowUnit[] mUnitObjAy;
    sShowUnit[] mPowerObjAy;
    public class sShowInfo
    {
        public uint OldValue;
        public uint NewValue;
        public string Str;
        public Vector3 Start;
        public float LifeTime;
        public Color UseColor;
    }

    //單位數值
    public class sShowUnit
    {
        /// <summary>
        /// IsUse marks the slot as claimed; IsStop halts digit rolling in RunNumber.
        /// </summary>
        public bool IsUse;
        public bool IsStop;

        // 正在播放單位用
        public int ValueW; // 跑字串長度

        // 顯示速度用
        public uint OldValue;
        public uint NewValue;

        // UI 物件
        public GameObject Obj;
        public RectTransform BGObj;
        public RectTransform TextObj;
        public Text Text;
        public Image Dir;

        public Color Color;

        public Sequence UseSequence;


        // 秀數值設定
        public void SetNumber(int valuew, uint oldvalue, uint newvalue)
        {
            ValueW = valuew;
            OldValue = oldvalue;
            NewValue = newvalue;
        }

        // 執行數值
        public void RunNumber()
        {
            if (IsStop)
                return;
            // Builds 10^ValueW by repeated multiplication, then draws a random number with exactly
            // ValueW digits: for ValueW 3, v becomes 1000 and Random.Range(100, 1000) yields 100
            // to 999.
            int v = 1;

            for (int key = 0; key < ValueW; key++)
            {

                //移除ARM64 系統不支援的= Mathf.Pow(10, ValueW);
                v *= 10;
            }
			v = UnityEngine.Random.Range(v / 10, v);
			Text.text = v.ToString();
        }

        public void StopRunNumber()
        {
            IsStop = true;
			// Shows the final value zero-padded to ValueW digits, so NewValue 950 with ValueW 4
			// gives "0950".
			Text.text = NewValue.ToString(string.Format("D{0}",ValueW));
		}

        // 完全停止
        public void Clear()
        {
            // Frees and hides the slot and finishes any sequence still running on it.
            IsUse = false;
            IsStop = true;
            Obj.SetActive(false);
            if (UseSequence != null)
                UseSequence.Complete();
        }
    }

    /// <summary>
    /// Pops up the next queued text, which grows in, rises 50 units over LifeTime and then shrinks
    /// out.
    /// </summary>
    void ShowUnit()
    {
        sShowInfo temp= Singleton<ShowSys>.Inst.GetUnitShow();
        if (temp == null)
            return;
        sShowUnit obj = GetUnitObj();
        // When every slot is in use, nothing is shown on this tick.
        if (obj != null && !obj.IsUse)
        {
            obj.IsUse = true;
            obj.Obj.SetActive(true);
            obj.Obj.transform.SetSiblingIndex(10);
            obj.Obj.transform.localScale= Vector3.zero;
            obj.Obj.transform.localPosition = temp.Start;
            obj.Text.text = temp.Str;
			obj.Text.color = temp.UseColor;

            // st is a sixth of LifeTime and st2 is half of it; with LifeTime 1.2 the grow-in lasts
            // 0.2 s and the shrink starts at 0.6 s.
            float st = temp.LifeTime / 6;
            float st2 = st * 3;
            // The kill handler frees the slot and removes the entry from ShowSys, then lets
            // ShowSys decide whether the UI can close.
            obj.UseSequence = DOTween.Sequence().OnKill(delegate()
            {
                obj.Clear();
                obj.UseSequence = null;
                Singleton<ShowSys>.Inst.DelShow(temp);
                Singleton<ShowSys>.Inst.CheckCanCloseUI();

            });

			obj.UseSequence.Append(obj.Obj.transform.DOLocalMoveY(temp.Start.y + 50, temp.LifeTime));
			obj.UseSequence.Insert(0, obj.Obj.transform.DOScale(Vector3.one, st).SetEase(Ease.OutBack));
            obj.UseSequence.Insert(st2, obj.Obj.transform.DOScale(Vector3.zero, 1 - st2).SetEase(Ease.InBack));
		}
    }
    // 秀戰力
    void ShowPower()
    {
        // The power readout starts on the old value, with rolling still stopped because Clear left
        // IsStop true.
        sShowInfo temp = Singleton<ShowSys>.Inst.GetPowerShow();
        if (temp == null)
            return;
        sShowUnit obj = GetPowerObj();
        if (obj != null && !obj.IsUse)
        {
            obj.IsUse = true;
            obj.Obj.SetActive(true);
            obj.Obj.transform.SetSiblingIndex(10);
            obj.Obj.transform.localScale = Vector3.one;
            obj.Obj.transform.localPosition = temp.Start;
            obj.Text.text = temp.OldValue.ToString();
			obj.Text.color = temp.UseColor;

			// The arrow points up when the value rises and is turned 180 degrees otherwise,
			// including when the value is unchanged.
			obj.Dir.rectTransform.localEulerAngles = temp.NewValue > temp.OldValue ? new Vector3(0f,0f,0f) : new Vector3(0f,0f,180f);
            obj.Dir.color = temp.UseColor;

            // Layout scales with the longer digit count: old 950 and new 1200 give mxw 4, so the
            // arrow sits at x 254, the background is 360 wide and the text shifts to x -72.
            int mxw = Mathf.Max(temp.OldValue.ToString().Length, temp.NewValue.ToString().Length);
			obj.Dir.rectTransform.anchoredPosition = new Vector2(94 + 40 * mxw,-6);
			obj.BGObj.sizeDelta = new Vector2(240 + 30 * mxw, 56);
            obj.TextObj.anchoredPosition = new Vector2(-18 * mxw, 6);
            obj.Dir.gameObject.SetActive(false);

            obj.SetNumber(mxw, temp.OldValue, temp.NewValue);

            obj.UseSequence = DOTween.Sequence().OnKill(delegate()
            {
                obj.Clear();
                obj.UseSequence = null;
                Singleton<ShowSys>.Inst.DelShow(temp);
                Singleton<ShowSys>.Inst.CheckCanCloseUI();

            });


            // Timeline: rise 30 units in 0.3 s, pause 0.2 s, roll random digits with the arrow
            // shown for 0.5 s, show the final value, then hold 0.4 s before the sequence ends,
            // about 1.4 s in all.
            obj.UseSequence.Append(obj.Obj.transform.DOLocalMoveY(temp.Start.y + 30, 0.3f));
            obj.UseSequence.AppendInterval(0.2f);
            obj.UseSequence.AppendCallback(delegate() {
                obj.IsStop = false;
                obj.Dir.gameObject.SetActive(true);
            });
            obj.UseSequence.AppendInterval(0.5f);
            obj.UseSequence.AppendCallback(delegate() { obj.StopRunNumber(); });
            obj.UseSequence.AppendInterval(0.4f);



        }
    }
    void InitShow()
    {

    }

    /// <summary>
    /// Returns the first free pop-up slot, or null when all of them are busy.
    /// </summary>
    sShowUnit GetUnitObj()
    {
        for (int key = 0; key < mUnitObjAy.Length; key++)
        {
            if (!mUnitObjAy[key].IsUse)
            {
                return mUnitObjAy[key];
            }
        }
        return null;
    }
    /// <summary>
    /// Same search over the power slots.
    /// </summary>
    sShowUnit GetPowerObj()
    {
		for (int key = 0; key < mPowerObjAy.Length; key++)
        {
            if (!mPowerObjAy[key].IsUse)
            {
                return mPowerObjAy[key];
            }
        }
        return null;
    }

    void CountUnitShow()
    {
        // While nothing is queued the timer stays at the full delay, so a new entry waits
        // ShowUnitDelay before it appears, and later entries follow one per delay.
        if (Singleton<ShowSys>.Inst.ShowUnitCount == 0)
        {
			mUnitDelayTime = ShowUnitDelay;
			return;
        }
        mUnitDelayTime -= Time.deltaTime;
        if (mUnitDelayTime <= 0)
        {
            ShowUnit();
            mUnitDelayTime = ShowUnitDelay;
        }
    }
    void CountPowerShow()
    {
        if (Singleton<ShowSys>.Inst.ShowPowerList!=0)
        {
            mPowerDelayTime -= Time.deltaTime;
            if (mPowerDelayTime <= 0)
            {
                ShowPower();
                mPowerDelayTime = ShowPowerDelay;
            }
        }
        else
        {
            mPowerDelayTime = ShowPowerDelay;
        }

        //更新鳳值
        for (int key = 0; key < mPowerObjAy.Length; key++)
        {
            // Each claimed power slot rolls its digits every frame; RunNumber does nothing while
            // IsStop is set.
            if (mPowerObjAy[key].IsUse)
            {
                mPowerObjAy[key].RunNumber();

            }
        }
    }

    void ClearInfo()
    {
        // With the timers at zero, an entry already queued on the next frame is shown at once.
        mUnitDelayTime = 0f;
        mPowerDelayTime = 0f;
    }
    public void ClearUnitShow()
    {
        for (int key = 0; key < mUnitObjAy.Length; key++)
        {
            mUnitObjAy[key].Clear();
        }
    }
    public void ClearPowerShow()
    {
        for (int key = 0; key < mPowerObjAy.Length; key++)
        {
            mPowerObjAy[key].Clear();
        }
    }



    #region Base members
    void Update()
    {
        CountUnitShow();
        CountPowerShow();
    }
    protected override void OnShow(bool show)
    {
        if (show)
        {

            InitShow();
        }
        else
        {
            ClearInfo();
            ClearUnitShow();
            ClearPowerShow();
        }
    }

    protected override void OnLoadComplete()
    {
        mUnitObjAy = new sShowUnit[ShowMax];
        GameObject useobj = null;
        // Slot 0 reuses the template itself and the other slots are clones; all are parented here
        // and hidden by Clear.
        for (int key = 0; key < mUnitObjAy.Length; key++)
        {
            if (key == 0)
                useobj = UnitObj;
            else
                useobj = Instantiate(UnitObj);
            useobj.transform.SetParent(this.transform);

            mUnitObjAy[key] = new sShowUnit();
            mUnitObjAy[key].Obj = useobj;
            // Pop-up slots need only the text child L01.
            mUnitObjAy[key].Text = useobj.transform.Find("L01").GetComponent<Text>();
            mUnitObjAy[key].Obj.transform.localScale = Vector3.one;
            mUnitObjAy[key].Obj.transform.localPosition = Vector3.zero;
            mUnitObjAy[key].Clear();

        }
        mPowerObjAy = new sShowUnit[ShowMax];
        for (int key = 0; key < mPowerObjAy.Length; key++)
        {
            if (key == 0)
                useobj = PowerObj;
            else
                useobj = Instantiate(PowerObj);
            useobj.transform.SetParent(this.transform);

            mPowerObjAy[key] = new sShowUnit();
            mPowerObjAy[key].Obj = useobj;
            // Power slots look up the background I01, the text group S01, its label S01/L01 and
            // the arrow image S01/S01.
            mPowerObjAy[key].BGObj= useobj.transform.Find("I01").GetComponent<RectTransform>();
            mPowerObjAy[key].TextObj = useobj.transform.Find("S01").GetComponent<RectTransform>();
            mPowerObjAy[key].Text = useobj.transform.Find("S01/L01").GetComponent<Text>();
            mPowerObjAy[key].Dir = useobj.transform.Find("S01/S01").GetComponent<Image>();
            mPowerObjAy[key].Obj.transform.localScale = Vector3.one;
            mPowerObjAy[key].Obj.transform.localPosition = Vector3.zero;
            mPowerObjAy[key].Clear();

        }
    }

    public override string ResName
    {
        get { return "UI009"; }
    }
    #endregion
}
