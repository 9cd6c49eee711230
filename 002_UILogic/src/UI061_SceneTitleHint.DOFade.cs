using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class UI061_SceneTitleHint
{
    /// <summary>
    /// Shows the PK or the peaceful title with the scene's name: after WaitStartTime its images
    /// and text fade in to FadeInAlpha, then out to FadeOutAlpha, and the title is hidden again.
    /// </summary>
    void DOFade(bool isPKscene, string sceneName)
    {
        GameObject root = isPKscene ? PKsceneObj : PeaceSceneObj;
        Image[] imgAy = isPKscene ? PKSceneImgAy : PeaceSceneImgAy;
        Text txt = isPKscene ? PKScenetxt : PeaceScenetxt;
        txt.text = sceneName;
        root.SetActive(true);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(WaitStartTime);
        seq.Append(txt.DOFade(FadeInAlpha, FadeInTime).SetEase(FadeInEase));
        for (int i = 0; i < imgAy.Length; i++)
        {
            seq.Join(imgAy[i].DOFade(FadeInAlpha, FadeInTime).SetEase(FadeInEase));
        }
        seq.Append(txt.DOFade(FadeOutAlpha, FadeOutTime).SetEase(FadeOutEase));
        for (int i = 0; i < imgAy.Length; i++)
        {
            seq.Join(imgAy[i].DOFade(FadeOutAlpha, FadeOutTime).SetEase(FadeOutEase));
        }
        seq.OnComplete(() =>
        {
            root.SetActive(false);
        });
    }
}
