/*
 * Computes local notification delays in seconds from the server clock. These cover three daily
 * event reminders, each repeated over three days, and one reminder for when power is full again.
 * Each delay goes to ShowNotifications with a title and a text. Init loads a saved JSON dictionary
 * of sNotification entries, and SaveNotificationsData writes that dictionary back as indented
 * UTF-8 JSON.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public class LocalNotification : Singleton<LocalNotification>
{
    const int ADDDAY = 3;//連續通知幾天

    const byte MAX_TIMER = 3;               //[巴豆天天進食] 從幾點開始通知
    const string mFileName = "LocalNotifications.xml";

    const string mPowerTitle = "吞食天地5";
    const string mPowerMsg = "吞吞的体力已达上限，请快回游戏挑战关卡消耗体力。";

    //多語系
    static readonly int[,] HOUR_MIN = {
        { 12, 0 },
        { 17, 0 },
        { 20, 0 }
    };

    /// <summary>
    /// Row i holds the title and the text for the time in row i of HOUR_MIN.
    /// </summary>
    static readonly string[,] MSG_INFO = {
        {"吞食天地5","巴豆夭夭活动开始了，吞吞请快回游戏喂饱巴豆夭吧！"},
        {"吞食天地5","巴豆夭夭活动开始了，吞吞请快回游戏喂饱巴豆夭吧！"},
        {"吞食天地5","巴豆夭夭活动开始了，吞吞请快回游戏喂饱巴豆夭吧！"}
    };

    public struct sNotification
    {
        public int Idx;         //排程emum
        public long DelayTime;  //幾秒之後顯示通知
    }

    /// <summary>
    /// Keyed by int; replaced as a whole by the loaded file.
    /// </summary>
    Dictionary<int, sNotification> mNotificationsList = new Dictionary<int, sNotification>();

    void LoadNotificationsData()
    {
        
        // A read or parse exception is caught, and the catch clears whatever dictionary is held at
        // that point.
        try
        {
            if (RMSGlobal.ChkSaveDataHaveAB(mFileName))
            {
                byte[] byary = RMSGlobal.LoadFile(mFileName);
                string jsonsave = StringUtil.ToUTF8String(byary);


                mNotificationsList = JsonConvert.DeserializeObject<Dictionary<int, sNotification>>(jsonsave);
                D.log(mNotificationsList.Count);
            }
        }
        catch 
        {
            mNotificationsList.Clear();
        }
    }

    void SaveNotificationsData()
    {
        // Serialize, encode or save failures are swallowed, so the file may keep its older
        // contents.
        try
        {
            string jsonsave = JsonConvert.SerializeObject(mNotificationsList, Formatting.Indented);
            byte[] getByte = StringUtil.ToUTF8Bytes(jsonsave);
            RMSGlobal.SaveFile(getByte, mFileName);
        }
        catch
        {
        }
    }

    void ShowNotifications(long secondsFromNow, string title, string subtitle)
    {
    }

    /// <summary>
    /// 基本排程
    /// </summary>
    void SetBaseNotifi()
    {
        long delaysec = 0;

        DateTime nowtime = Singleton<GData>.Inst.ServerDateTime;

        DateTime gettime;
        for (int i = 0; i < 3; i++)
        {
            // Uses today's date at the slot's hour and minute but keeps the current second, so
            // each delay is whole minutes. Worked example: at 18:30:15 the 17:00 slot becomes
            // 17:00:15, which has passed, so tomorrow's gives 81000 seconds; the 20:00 slot gives
            // 5400.
            gettime = new DateTime(nowtime.Year, nowtime.Month, nowtime.Day, HOUR_MIN[i, 0], HOUR_MIN[i, 1], nowtime.Second, 0);

            if (gettime >= nowtime)
                delaysec = (long)gettime.Subtract(nowtime).TotalSeconds;            //1天內
            else
            {
                gettime = gettime.AddDays(1);                                        
                delaysec = (long)gettime.Subtract(nowtime).TotalSeconds;            //非1天內
            }

            //如果是過去現在時間
            if (delaysec < 0)
                continue;

            for (int day = 1; day <= 3; day++)
            {
                // Three copies, one day (86400 seconds) apart, starting at the first delay.
                ShowNotifications(delaysec + (day - 1) * 24 * 60 * 60, MSG_INFO[i, 0], MSG_INFO[i, 1]);
            }
        }
    }

    /// <summary>
    /// 體力恢復排程
    /// </summary>
    void SetPowerNotifi()
    {
        int MaxPower = Singleton<PowerSys>.Inst.MaxPower;
        int NowPower = Singleton<PowerSys>.Inst.NowPower;
        //差幾點體力 回覆上限
        int count = MaxPower - NowPower;
        // Nothing is scheduled when power is already at or above the maximum.
        if (count <= 0) return;

        long delaypower = 0;

        //下一回復體力到幾秒
        delaypower = (long)(Singleton<PowerSys>.Inst.NextPowerTime - Singleton<GData>.Inst.ServerDateTime).TotalSeconds;

        //如果下一體力已到
        if (delaypower <= 0)
        {
            //基本在30分秒後通知
            delaypower = 1800;
        }
        else   //如果還沒到
        {
            // Worked example: with max 100, power 97 and the next point in 600 seconds, the delay
            // is 600 + 2 × 1800 = 4200 seconds; each point after the next counts as 1800 seconds.
            if (count > 1)
                delaypower += (count - 1) * 1800;
        }

        ShowNotifications(delaypower, mPowerTitle, mPowerMsg);
    }

    public void AddNotifications()
    {
    }

    /// <summary>
    /// 清除所有通知
    /// </summary>
    public void ClearAllNotifications()
    {
    }

    /// <summary>
    /// The saved dictionary is loaded once, when the singleton initializes.
    /// </summary>
    protected override void Init()
    {
        LoadNotificationsData();
    }

}
