/*
 * Creates passenger roles. CreateRole packs the passenger fields into a PassengerGetter and hands
 * it to the base manager, which registers it, asks RoleFactory for the role and later calls back
 * with the finished getter.
 */
using UnityEngine;

public class PassengerGetterManager : RoleGetterManager<PassengerGetter>
{
    public PassengerGetterManager(System.Action<PassengerGetter> mRoleCallBack)
        : base(mRoleCallBack)
    {

    }

    public void CreateRole(eCreateType type,
                                   Appearance appr,
                                   Vector3 pos,
                                   Quaternion rot,
                                   bool defaultVisible,
                                   GameObject root,
                                   EPassengerType passtype,
                                   int index = -1,
                                   int insertIndex = -1,
                                   ITrain train = null,
                                   System.Action<ITrain, Passenger> EndCallBack = null)
    {
        // Omitted optional arguments keep their defaults of -1 and null, and every argument is
        // forwarded in the same order, so the getter holds exactly what the caller passed. The
        // eCreateType comes from the caller and is not fixed to passenger.
        var getter = CreateRoleGetter(appr, pos, rot, defaultVisible, passtype, index, insertIndex, train, EndCallBack);
        CreateRole(type, getter, root);
    }

    protected PassengerGetter CreateRoleGetter(Appearance appr,
                                         Vector3 pos,
                                         Quaternion rot,
                                         bool defaultVisible,
                                         EPassengerType type,
                                         int index = -1,
                                         int insertIndex = -1,
                                         ITrain train = null,
                                         System.Action<ITrain, Passenger> EndCallBack = null)
    {
        // GetRoleBack becomes the factory's completion callback. EndCallBack is only stored on the
        // getter; this manager never invokes it.
        return new PassengerGetter(appr,
                                   pos,
                                   rot,
                                   defaultVisible,
                                   GetRoleBack,
                                   type,
                                   index,
                                   insertIndex,
                                   train,
                                   EndCallBack);
    }
}
