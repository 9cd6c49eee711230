using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The model of a role: the body built from its appearance, its animator and bones, effects on
/// the model and the sounds they play.
/// </summary>
public class ModelController : MonoBehaviour
{
    private BodyController mBody;
    private AniController mAniCtrl;
    private Animator mAnimator;
    private Renderer mRenderer;

    public AniController AniCtrl { get { return mAniCtrl; } }

    public Animator animator { get { return mAnimator; } }

    public Renderer renderer { get { return mRenderer; } }

    public BodyController Body { get { return mBody; } }

    public float AnimatorSpeed
    {
        get { return mAnimator != null ? mAnimator.speed : 1f; }
        set
        {
            if (mAnimator != null)
            {
                mAnimator.speed = value;
            }
        }
    }

    /// <summary>
    /// Loads the appearance and puts its body under this model, in place of the old one.
    /// </summary>
    public IEnumerator UpdateBody(Transform parent, Appearance appear, bool isPlayer)
    {
        if (parent != null)
        {
            transform.SetParent(parent, false);
        }
        yield return CoroutineMgr.StartCoroutineEx(Singleton<CombineBodySys>.Inst.LoadCombineModel(appear)).coroutine;

        if (mBody != null)
        {
            Singleton<CombineBodySys>.Inst.ReturnBody(mBody);
        }
        mBody = Singleton<CombineBodySys>.Inst.CreateBody(appear, isPlayer);
        if (mBody == null)
        {
            yield break;
        }
        mBody.transform.SetParent(transform, false);
        mAnimator = mBody.Animator;
        mRenderer = mBody.SkinnedMeshRenderer != null ? (Renderer)mBody.SkinnedMeshRenderer : mBody.MeshRenderer;
        if (mAniCtrl == null)
        {
            mAniCtrl = gameObject.AddComponent<AniController>();
        }
        mAniCtrl.Init(mAnimator);
    }

    public void PlayAnimator(EPlayAniType type)
    {
        if (mAnimator == null)
        {
            return;
        }
        switch (type)
        {
            case EPlayAniType.Idle:
                mAnimator.SetFloat(GConst.Animator_Float_IdleStatus, GConst.Animator_Idle);
                break;
            case EPlayAniType.Ready:
                mAnimator.SetFloat(GConst.Animator_Float_IdleStatus, GConst.Animator_Ready);
                break;
            case EPlayAniType.Weak:
                mAnimator.SetFloat(GConst.Animator_Float_IdleStatus, GConst.Animator_Weak);
                break;
            case EPlayAniType.Hit:
                mAnimator.SetTrigger(GConst.Animator_Trigger_Hit);
                break;
            default:
                mAnimator.SetInteger(GConst.Animator_Int_Attack, (int)type);
                break;
        }
    }

    public void Jump()
    {
        if (mAnimator != null)
        {
            mAnimator.SetTrigger(GConst.Animator_Trigger_Jump);
        }
    }

    /// <summary>
    /// Plays the death and calls back once it has played.
    /// </summary>
    public void Dead(Action callback)
    {
        if (mAnimator != null)
        {
            mAnimator.SetTrigger(GConst.Animator_Trigger_Dead);
        }
        StartCoroutine(AfterAnimation(callback));
    }

    public void WinShow(Action callback)
    {
        if (mAnimator != null)
        {
            mAnimator.SetTrigger(GConst.Animator_Trigger_Win);
        }
        StartCoroutine(AfterAnimation(callback));
    }

    private IEnumerator AfterAnimation(Action callback)
    {
        yield return null;
        float wait = mAnimator != null ? mAnimator.GetCurrentAnimatorStateInfo(0).length : 0f;
        yield return new WaitForSeconds(wait);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// A bone of the body (EModelBone order); the model itself when the body lacks it.
    /// </summary>
    public Transform GetBone(byte bone)
    {
        if (mBody != null && mBody.BoneList != null && bone < mBody.BoneList.Count && mBody.BoneList[bone] != null)
        {
            return mBody.BoneList[bone].transform;
        }
        return transform;
    }

    /// <summary>
    /// An effect on one bone of the model.
    /// </summary>
    public void SetModelEffect(sModelEffect effect, bool loop, bool setParent)
    {
        if (effect.ID == 0)
        {
            return;
        }
        Transform bone = GetBone((byte)effect.Bone);
        if (setParent)
        {
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Model, effect.ID, loop, bone);
        }
        else
        {
            MonoSingleton<EffectSys>.Inst.Play(EShowParticle.Model, effect.ID, loop, bone.position, Vector3.zero, Vector3.one);
        }
    }

    /// <summary>
    /// A sound of an effect, after its delay (tenths of a second) scaled by the battle speed.
    /// </summary>
    public void AddSoundInfo(sEffectSound sound, float speedInverse)
    {
        if (sound.SoundID == 0)
        {
            return;
        }
        StartCoroutine(PlaySound(sound.SoundID, sound.DelayTime * 0.1f * speedInverse));
    }

    private IEnumerator PlaySound(ushort id, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(id, MultimediaSys.PlayMode.PlayOneShot);
    }
}
