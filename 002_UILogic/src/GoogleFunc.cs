/*
 * Asks Google Play services, through Unity's Android Java bridge, whether they are usable for the
 * current Unity activity, and caches the answer when the singleton is initialised. The call goes
 * through the GoogleApiAvailability singleton's isGooglePlayServicesAvailable. Any exception is
 * logged and leaves the flag false, so GoogleApiAvailability reads false whenever the check could
 * not be completed.
 */
using System;
using UnityEngine;

public class GoogleFunc : Singleton<GoogleFunc>
{
    protected override void Init()
    {
        Debug.Log("call api start");
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.google.android.gms.common.GoogleApiAvailability"))
            {
                Debug.Log("call getInstance");
                try
                {
                    using (AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance", new object[0]))
                    {
                        AndroidJavaClass androidJavaClass2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                        AndroidJavaObject @static = androidJavaClass2.GetStatic<AndroidJavaObject>("currentActivity");
                        int num = androidJavaObject.Call<int>("isGooglePlayServicesAvailable", new object[]
                        {
                            @static
                        });
                        // isGooglePlayServicesAvailable returns 0 (ConnectionResult.SUCCESS) only
                        // when the services are usable; any other code counts as unavailable.
                        this.mGoogleApiAvailability = (num == 0);
                        Debug.Log("call GoogleApiAvailability result: " + this.mGoogleApiAvailability);
                    }
                }
                catch (Exception ex)
                {
                    // A failure after the class has loaded, such as in getInstance or the
                    // availability call, is logged here and leaves the flag false.
                    Debug.LogError(ex.Message);
                }
            }
        }
        catch (Exception ex2)
        {
            Debug.LogError("new GoogleApiAvailability fail: " + ex2.Message);
        }
    }

    public bool GoogleApiAvailability
    {
        get
        {
            return this.mGoogleApiAvailability;
        }
    }

    private const string GoogleApiAvailability_Classname = "com.google.android.gms.common.GoogleApiAvailability";

    private bool mGoogleApiAvailability;
}
