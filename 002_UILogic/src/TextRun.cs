/*
 * Typewriter effect for a UI Text. SetString stores the full string, then Update reveals one more
 * character each time UseDeltaTime has elapsed, until the whole string is shown. Colour tags are
 * skipped over in a single step. While a coloured span is only partly shown, a closing tag is
 * appended so the rich text stays balanced. RuningEnd shows everything at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TextRun : MonoBehaviourEx
{
    public Text UseText;

    public float UseDeltaTime = 0.1f;

    private bool mIsRunning = false;

    //颜色字符串存储在于string对象中的位置
    private List<int> mColorString = new List<int>();
    /// <summary>
    /// True while the shown text ends inside a colour span.
    /// </summary>
    private bool mColorStart = false;

    private string mBaseString = string.Empty;
    /// <summary>
    /// Count of characters still hidden; the shown length is mBaseString.Length minus this.
    /// </summary>
    private int mStrLength;
    private float mCountTime;

    /// <summary>
    /// Length of "&lt;color=#" plus eight hex digits and '&gt;', so only tags in the #RRGGBBAA form
    /// are skipped exactly.
    /// </summary>
    private const int ColorStartStrNum = 17;
    /// <summary>
    /// Length of "&lt;/color&gt;".
    /// </summary>
    private const int ColorEndStrNum = 8;

    private const string ColorStartStr = @"<color=#";
    private const string ColorEndStr = @"</color>";

    public bool IsRunning { get { return mIsRunning; } }

    public void SetString(string str)
    {
        mColorString.Clear();
        if (UseText)
        {
            UseText.text = string.Empty;
        }
        if (string.IsNullOrEmpty(str))
        {
            mIsRunning = false;
            mBaseString = string.Empty;
            return;
        }

        mIsRunning = true;
        mColorStart = false;
        mBaseString = str;
        mCountTime = UseDeltaTime;
        mStrLength = str.Length;

        GetColorStr();
    }
    //强制结束
    public void RuningEnd()
    {
        // With nothing left hidden and the colour data cleared, NextString shows the whole string,
        // tags included, and stops the effect.
        mStrLength = 0;
        mColorStart = false;
        mColorString.Clear();
        NextString();
    }

    private void GetColorStr()
    {
        int t_index = -1;
        for (int i = 0; i < mBaseString.Length; i = t_index, i++)
        {
            t_index = mBaseString.IndexOf(ColorStartStr, i);
            if (t_index == -1)
            {
                break;
            }

            // Stores the tag position plus one, which is the shown length at which GetString jumps
            // over the tag.
            mColorString.Add(t_index + 1);

            t_index = mBaseString.IndexOf(ColorEndStr, i);
            if (t_index == -1)
            {
                // An opening tag with no closing tag drops every stored position, so tags are then
                // revealed character by character.
                mColorString.Clear();
                break;
            }
            mColorString.Add(t_index + 1);
        }
    }

    private void NextString()
    {
        mCountTime = UseDeltaTime;

        if (UseText)
        {
            UseText.text = GetString();
        }

        if (mStrLength <= 0)
        {
            mIsRunning = false;
        }

        // Starting from Length, the shown text grows from empty by one character per call. For
        // "abc" the calls show "", "a", "ab" and "abc", and the last call stops the effect.
        mStrLength--;
    }

    private string GetString()
    {
        string t_str = string.Empty;
        if (mColorString.Count != 0)
        {
            int t_curLength = mBaseString.Length - mStrLength;
            //如果颜色索引列表不为空,并且索引的值和当前显示字符串的长度想符合,那么显示颜色值
            if (mColorString[0] == t_curLength)
            {
                if (!mColorStart)
                {
                    // For "ab<color=#ff0000ff>c</color>" the start tag is stored as 3. When three
                    // characters would show, the length jumps to 20, so "ab", the tag and "c"
                    // appear together with a closing tag appended.
                    t_curLength += ColorStartStrNum;
                    mStrLength -= ColorStartStrNum;
                    mColorStart = true;
                }
                else
                {
                    t_curLength += ColorEndStrNum;
                    mStrLength -= ColorEndStrNum;
                    mColorStart = false;
                }

                mColorString.RemoveAt(0);

                // At the closing tag the jump can pass the end; in that example 21 + 8 = 29 is
                // clamped to 28, the full length.
                if (t_curLength > mBaseString.Length)
                {
                    t_curLength = mBaseString.Length;
                }
                t_str = mBaseString.Substring(0, t_curLength) + (mColorStart ? ColorEndStr : string.Empty);
            }
        }

        if (t_str.Length == 0)
        {
            if (mColorStart)
            {
                // Inside a span the closing tag is appended so the partial rich text stays valid.
                t_str = mBaseString.Substring(0, mBaseString.Length - mStrLength) + ColorEndStr;
            }
            else
            {
                t_str = mBaseString.Substring(0, mBaseString.Length - mStrLength);
            }
        }

        return t_str;
    }

    private void Update()
    {
        if (!mIsRunning)
        {
            return;
        }

        if (!UseText)
        {
            return;
        }

        // NextString resets the timer and no time is subtracted on that frame, so at most one
        // character is revealed per frame.
        if (mCountTime <= 0.0f)
        {
            NextString();
        }
        else
        {
            mCountTime -= Time.deltaTime;
        }
    }
}
