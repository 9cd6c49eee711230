using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One column of the chapter screen (UI 042): either a rank heading or a chapter with its stars
/// and its chapter prize.
/// </summary>
public class ChapterSelectItem : MonoBehaviour
{
    [Serializable]
    public struct RankItem
    {
        public GameObject Obj;
        public Text Text_Rankname;
    }

    [Serializable]
    public struct ChapterItem
    {
        public GameObject Obj;
        /// <summary>
        /// Opens or closes the chapter's stages.
        /// </summary>
        public Button Button_ChapterItme;
        public Text Text_Star;
        public Text Text_ChapterName;
        public Button Button_Pirze;
        public Image Image_Pirze;
        public GameObject PirzeDot;
        /// <summary>
        /// Shakes the prize while it can be claimed.
        /// </summary>
        public Animator PirzeShack;
        public EffectData PirzeEffect;
    }

    [Serializable]
    public struct SelectItem
    {
        public RankItem Rank;
        public ChapterItem Chapter;
    }

    public SelectItem Item;
}
