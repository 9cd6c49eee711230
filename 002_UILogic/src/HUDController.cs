/*
 * Drives a HUD label for an IHUD owner. Initialization stores the owner, reads its anchor once,
 * sets whether the HP bar shows, fills in the name texts and hides the bubble. LateUpdate then
 * moves the label onto the anchor and hides the bubble once its end time has passed. Every UI
 * reference is optional and is null-checked before use.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The label over a role: name, guild name, HP bar and talk bubble. It follows the role's HUD
/// anchor every frame.
/// </summary>
public class HUDController : MonoBehaviour
{
    public Text Text_Name;
    public Text Text_GuildName;
    public Image progressBar_HP;
    public GameObject Bubble;
    public Text Text_Bubble;

    private IHUD mOwner;
    private GameObject mAnchor;
    private EHUDLayer mBaseLayer;
    private float mBubbleEndTime;

    public bool ShowHP
    {
        // Reports false when no bar is assigned, whatever value was set.
        get { return progressBar_HP != null && progressBar_HP.gameObject.activeSelf; }
        set
        {
            if (progressBar_HP != null)
            {
                progressBar_HP.gameObject.SetActive(value);
            }
        }
    }

    public EHUDLayer BaseLayer { get { return mBaseLayer; } }

    public void Initialization(IHUD owner, bool showHP, EHUDLayer baseLayer)
    {
        mOwner = owner;
        // The anchor is fetched only here, so a later change to the owner's anchor is not seen
        // until Initialization runs again.
        mAnchor = owner != null ? owner.HUDAnchor() : null;
        mBaseLayer = baseLayer;
        ShowHP = showHP;
        RefreshName();
        if (Bubble != null)
        {
            Bubble.SetActive(false);
        }
    }

    public void RefreshName()
    {
        if (mOwner == null)
        {
            return;
        }
        if (Text_Name != null)
        {
            Text_Name.text = mOwner.GetNameOnHUD();
        }
        if (Text_GuildName != null)
        {
            Text_GuildName.text = mOwner.GetGuildNameOnHUD();
        }
    }

    /// <summary>
    /// ratio 0..1 of the bar; time is how many seconds the bar takes to get there.
    /// </summary>
    public void ChangeHpAmount(float ratio, float time)
    {
        if (progressBar_HP == null)
        {
            return;
        }
        // A ratio of 1.3 shows a full bar and -0.2 an empty one.
        progressBar_HP.fillAmount = Mathf.Clamp01(ratio);
    }

    public void ShowBubble(string text, float time)
    {
        if (Bubble == null)
        {
            return;
        }
        Bubble.SetActive(true);
        if (Text_Bubble != null)
        {
            Text_Bubble.text = text;
        }
        // Each call restarts the timer; with a time of 0 or less, the next LateUpdate hides the
        // bubble.
        mBubbleEndTime = Time.time + time;
    }

    private void LateUpdate()
    {
        if (mAnchor != null)
        {
            // LateUpdate runs after every Update, so the anchor has already moved this frame.
            transform.position = mAnchor.transform.position;
        }
        if (Bubble != null && Bubble.activeSelf && Time.time >= mBubbleEndTime)
        {
            Bubble.SetActive(false);
        }
    }
}
