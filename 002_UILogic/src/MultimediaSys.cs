using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects, voices and scene music. Clips are loaded through RMS by number and kept;
/// a number that is still playing can be muted.
/// </summary>
public class MultimediaSys : MonoSingleton<MultimediaSys>
{
    public enum PlayMode
    {
        /// <summary> plays over whatever is playing </summary>
        PlayOneShot,
        /// <summary> plays, and also restarts it if the same number is playing </summary>
        PlayBoth,
        /// <summary> mutes the same number if it is playing, then plays it </summary>
        MuteOnPlaying,
        /// <summary> the scene music, looped on its own source </summary>
        Loop,
    }

    private Dictionary<int, AudioClip> mClipAy = new Dictionary<int, AudioClip>();
    private Dictionary<int, AudioSource> mPlayingAy = new Dictionary<int, AudioSource>();
    private AudioSource mMusic;

    private static string ClipName(int index)
    {
        return string.Format("SE{0:00000}", index);
    }

    public void PlayAudio(int index, PlayMode mode = PlayMode.PlayOneShot, float volume = 1f)
    {
        if (index <= 0)
        {
            return;
        }
        AudioClip clip;
        if (mClipAy.TryGetValue(index, out clip))
        {
            Play(index, clip, mode, volume);
            return;
        }
        RMS.LoadEx<AudioClip>(ClipName(index), (obj) =>
        {
            AudioClip loaded = obj as AudioClip;
            if (loaded == null)
            {
                return;
            }
            mClipAy[index] = loaded;
            Play(index, loaded, mode, volume);
        });
    }

    private void Play(int index, AudioClip clip, PlayMode mode, float volume)
    {
        if (mode == PlayMode.Loop)
        {
            if (mMusic == null)
            {
                mMusic = gameObject.AddComponent<AudioSource>();
            }
            mMusic.clip = clip;
            mMusic.loop = true;
            mMusic.volume = volume;
            mMusic.Play();
            return;
        }
        AudioSource source;
        if (mPlayingAy.TryGetValue(index, out source) && source != null && source.isPlaying)
        {
            if (mode == PlayMode.MuteOnPlaying || mode == PlayMode.PlayBoth)
            {
                source.Stop();
            }
        }
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            mPlayingAy[index] = source;
        }
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }

    public void MuteSound(int index)
    {
        AudioSource source;
        if (mPlayingAy.TryGetValue(index, out source) && source != null)
        {
            source.Stop();
        }
    }

    public void StopMusic()
    {
        if (mMusic != null)
        {
            mMusic.Stop();
        }
    }

    /// <summary>
    /// kind 0 is the role's voice, 1 its battle cry.
    /// </summary>
    public void PlayTalking(sSimpleAppearanceData app, int kind)
    {
        PlayAudio(kind == 1 ? app.SlayVoiceId : app.VoiceId, PlayMode.MuteOnPlaying);
    }

    public void PlayWarriorTalking(ushort warriorID, int kind)
    {
        sWarriorType war = Singleton<GData>.Inst.GetWarriorData(warriorID);
        if (war.EvoModule == null || war.EvoModule.Length == 0)
        {
            return;
        }
        PlayTalking(Singleton<GData>.Inst.GetSimpleAppearanceData(war.EvoModule[0]), kind);
    }

    public void PlayRandTalking(sSimpleAppearanceData app)
    {
        PlayTalking(app, app.SlayVoiceId != 0 && Random.Range(0, 2) == 1 ? 1 : 0);
    }

    /// <summary>
    /// A random line of the sex on show in the role creation scene.
    /// </summary>
    public void PlayRandomRole(bool isShowAni)
    {
        if (!isShowAni)
        {
            return;
        }
        CreateSceneSys scene = MonoSingleton<CreateSceneSys>.Inst;
        int[] ay = scene.showSex == 1 ? scene.GirlSoundAy : scene.BoySoundAy;
        PlayAudio(ay[Random.Range(0, ay.Length)], PlayMode.MuteOnPlaying);
    }
}
