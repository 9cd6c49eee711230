/*
 * Plays screen fades on request. While UI065 is shown, it listens for sFade and ESceneStatus
 * notifications and stops listening when hidden. Each sFade sets the full-screen image to its
 * start colour and tweens it to its end colour over the given duration. If autoClear is set, the
 * UI closes itself when the tween is killed. An ExitScene status also closes it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

    public struct sFade
    {
        public Color32 start;
        public Color32 end;
        public float duration;
        public bool autoClear;

        public sFade(Color32 Start, Color32 End, float Duration, bool AutoClear)
        {
            start = Start;
            end = End;
            duration = Duration;
            autoClear = AutoClear;
        }
    }

    public class UI065_FadeInOut : BaseUGUI, IWatcher<sFade>, IWatcher<ESceneStatus>
    {
        public Image FadeImg;

        public override string ResName
        {
            get { return "UI065"; }
        }

        protected override void OnShow(bool isShow)
        {
            if (isShow)
            {
                Singleton<NotifyManager>.Inst.Register(this as IWatcher<sFade>);
                Singleton<NotifyManager>.Inst.Register(this as IWatcher<ESceneStatus>);

                // The image stays disabled until the first fade request arrives.
                FadeImg.enabled = false;
            }
            else
            {
                Singleton<NotifyManager>.Inst.UnRegister(this as IWatcher<ESceneStatus>);
                Singleton<NotifyManager>.Inst.UnRegister(this as IWatcher<sFade>);
            }
        }

        void Fade(Color32 start, Color32 end, float duration, bool autoClear)
        {
            // The start colour is applied before the image is enabled so no frame shows the old
            // colour.
            FadeImg.color = start;
            FadeImg.enabled = true;

            if (autoClear)
            {
                // With DOTween's default auto-kill, OnKill also fires when the tween completes, so
                // the UI closes once the fade ends.
                FadeImg.DOColor(end, duration).OnKill(() => MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.UI065));
            }
            else
            {
                FadeImg.DOColor(end, duration);
            }
        }

        public void OnStateChange(sFade state)
        {
            Fade(state.start, state.end, state.duration, state.autoClear);
        }


        public void OnStateChange(ESceneStatus state)
        {
            // Other scene states are ignored.
            if (state == ESceneStatus.ExitScene)
            {
                MonoSingleton<UGUIManager>.Inst.CloseUI(EUINum.UI065);
            }
        }
    }
