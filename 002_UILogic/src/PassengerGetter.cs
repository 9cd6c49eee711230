/*
 * Holds a passenger creation request: the base appearance, pose and callback, plus a passenger
 * type, two indices, a train and a train callback, all stored as given and exposed read-only.
 */
using UnityEngine;

public class PassengerGetter : RoleGetter
{
    #region member
    private EPassengerType mType;
    private int mIndex;
    private int mInsertIndex;
    private ITrain mTrain;
    private System.Action<ITrain, Passenger> mTrainCallBack;
    #endregion

    #region constructor
    public PassengerGetter(Appearance appr,
                           Vector3 pos,
                           Quaternion rot,
                           bool defaultVisible,
                           AfterCreateRole callback,
                           EPassengerType type,
                           int index = -1,
                           int insertIndex = -1,
                           ITrain train = null,
                           System.Action<ITrain, Passenger> EndCallBack = null)
        : base(appr, pos, rot, defaultVisible, callback)
    {
        mType = type;
        // When these arguments are omitted, index and insertIndex default to -1 and train and
        // EndCallBack default to null. Those defaults pass through here unchanged and unchecked.
        mIndex = index;
        mInsertIndex = insertIndex;
        mTrain = train;
        mTrainCallBack = EndCallBack;
    }
    #endregion

    #region property
    public EPassengerType PassengerType { get { return mType; } }
    public int Index { get { return mIndex; } }
    public int InsertIndex { get { return mInsertIndex; } }
    public ITrain Train { get { return mTrain; } }
    public System.Action<ITrain, Passenger> CallBack { get { return mTrainCallBack; } }
    #endregion
}
