using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attack animations of a role in battle: the queue of attack clips the next strike plays, and
/// the number of hits they make.
/// </summary>
public class AniController : MonoBehaviour
{
    private Queue<int> mAtkQueue = new Queue<int>();
    private sAtkInfo mAtkInfo;
    private int mHitEventNum;
    private Animator mAnimator;

    public int HitEventNum { get { return mHitEventNum; } }

    public void Init(Animator animator)
    {
        mAnimator = animator;
    }

    public void AddAtkQueue(int ani)
    {
        mAtkQueue.Enqueue(ani);
    }

    /// <summary>
    /// The strike to play: one hit event for each attack clip.
    /// </summary>
    public void SetAtkAniInfo(sAtkInfo info, List<byte> aniList)
    {
        mAtkInfo = info;
        mHitEventNum = aniList != null ? aniList.Count : 0;
        PlayNext();
    }

    /// <summary>
    /// Plays the next queued attack clip; returns false when the queue is empty.
    /// </summary>
    public bool PlayNext()
    {
        if (mAtkQueue.Count == 0 || mAnimator == null)
        {
            return false;
        }
        mAnimator.SetInteger(GConst.Animator_Int_Attack, mAtkQueue.Dequeue());
        return true;
    }

    public void ClearBattleInfo()
    {
        mAtkQueue.Clear();
        mAtkInfo = new sAtkInfo(true);
        mHitEventNum = 0;
        if (mAnimator != null)
        {
            mAnimator.SetInteger(GConst.Animator_Int_Attack, 0);
        }
    }
}
