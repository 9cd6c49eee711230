using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a row of sprites (the sprites whose names start with a given name) on an Image, frame by
/// frame, and plays them again after DelayTime seconds.
/// </summary>
public class ImageAnimation : MonoBehaviour
{
    public Image Image;
    public float FrameTime = 0.1f;
    public float DelayTime;

    private Sprite[] mSpriteAy = new Sprite[0];
    private Coroutine mPlay;

    public void SetSpriteList(string startName)
    {
        string[] names = MonoSingleton<UGUIManager>.Inst.GetSpriteNameAy(startName);
        mSpriteAy = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            mSpriteAy[i] = MonoSingleton<UGUIManager>.Inst.GetSprite(names[i]);
        }
    }

    public void Display()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetImageColor(Color color)
    {
        Image.color = color;
    }

    public void StartPlay()
    {
        ResetState();
        if (mSpriteAy.Length > 0 && gameObject.activeInHierarchy)
        {
            mPlay = StartCoroutine(Play());
        }
    }

    /// <summary>
    /// Stops playing and shows the first frame.
    /// </summary>
    public void ResetState()
    {
        if (mPlay != null)
        {
            StopCoroutine(mPlay);
            mPlay = null;
        }
        if (mSpriteAy.Length > 0)
        {
            Image.overrideSprite = mSpriteAy[0];
        }
    }

    private IEnumerator Play()
    {
        while (true)
        {
            for (int i = 0; i < mSpriteAy.Length; i++)
            {
                Image.overrideSprite = mSpriteAy[i];
                yield return new WaitForSeconds(FrameTime);
            }
            yield return new WaitForSeconds(DelayTime);
        }
    }
}
