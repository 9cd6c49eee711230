using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Messages over every screen: the marquee (queued, one after another) and the central message
/// (the latest replaces the one shown; a pressing message stays until replaced).
/// </summary>
public class UI005_AllMessage : BaseUGUI
{
    /// <summary>
    /// Seconds a central message and a marquee line stay up.
    /// </summary>
    private const float MESSAGE_TIME = 3f;
    private const float MARQUEE_TIME = 8f;

    public GameObject MarqueeObj;
    public Text MarqueeText;
    public GameObject MessageObj;
    public Text MessageText;
    public Image HeroIcon;

    private Queue<string> mMarqueeQueue = new Queue<string>();
    private float mMarqueeEndTime;
    private float mMessageEndTime;
    private bool mIsPressing;

    public override string ResName
    {
        get { return "UI005_AllMessage"; }
    }

    protected override void OnLoadComplete()
    {
        MarqueeObj.SetActive(false);
        MessageObj.SetActive(false);
    }

    public void SetMessageAndShow(EMessageType type, string text, ushort heroID, bool isPressing)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        if (!Visible)
        {
            Show(true);
        }
        if (type == EMessageType.Marquee || type == EMessageType.BigAward)
        {
            mMarqueeQueue.Enqueue(text);
            if (!MarqueeObj.activeSelf)
            {
                NextMarquee();
            }
            return;
        }

        MessageObj.SetActive(true);
        MessageText.text = text;
        HeroIcon.gameObject.SetActive(heroID != 0);
        if (heroID != 0)
        {
            HeroIcon.overrideSprite = GFunction.GetWarriorIcon(heroID);
        }
        mIsPressing = isPressing;
        mMessageEndTime = Time.time + MESSAGE_TIME;
    }

    /// <summary>
    /// Drops the marquee lines still waiting; the one on show runs out.
    /// </summary>
    public void ClearTemporaryMarquee()
    {
        mMarqueeQueue.Clear();
    }

    private void NextMarquee()
    {
        if (mMarqueeQueue.Count == 0)
        {
            MarqueeObj.SetActive(false);
            return;
        }
        MarqueeObj.SetActive(true);
        MarqueeText.text = mMarqueeQueue.Dequeue();
        mMarqueeEndTime = Time.time + MARQUEE_TIME;
    }

    private void Update()
    {
        if (MessageObj.activeSelf && !mIsPressing && Time.time >= mMessageEndTime)
        {
            MessageObj.SetActive(false);
        }
        if (MarqueeObj.activeSelf && Time.time >= mMarqueeEndTime)
        {
            NextMarquee();
        }
    }
}
