/*
 * Supplies a device MAC address string through the lazily loaded MAC property. The first read runs
 * Init, which calls the Android plugin lookup and then sets the flag, so later reads return the
 * stored mMAC without another call. Both lookup methods write the shared mMAC field. The Windows
 * and editor lookup is public and Init does not call it, so callers on that path must invoke it
 * before reading MAC.
 */
using UnityEngine;
using System;
using System.Net.NetworkInformation;

public static class MACAddressUtil
{
    private const string DEFAULT_MAC = "None_02:00:00:00:00:00";
    private const string WINDOWS_LOOPBACK = "LOOPBACK";
    private const string ANDROID_JAVA_CLASS_NAME = "com.lorletix.mactools.GetMacTools";
    private const string ANDROID_JAVA_FUNCTION_NAME = "GetMacAddress";

    private static string mMAC = string.Empty;
    private static bool mInit = false;

    public static string MAC { 
        get 
        { 
            // When UNITY_ANDROID is undefined, the Android call inside Init is removed. The flag
            // is still set, so MAC keeps whatever GetWindowsMacAddress stored, or an empty string.
            if (!mInit)
                Init();
            return mMAC; 
        } 
    }

    private static void Init()
    {
        GetAndroidMacAddress();
        mInit = true;
    }


    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    static void GetAndroidMacAddress()
    {
        using (var pluginClass = new AndroidJavaClass(ANDROID_JAVA_CLASS_NAME))
        {
            mMAC = pluginClass.CallStatic<string>(ANDROID_JAVA_FUNCTION_NAME);
        }
    }

    [System.Diagnostics.Conditional("UNITY_IOS")]
    static void GetIOSAdvertisingIdentifier()
    {
    }

  
    [System.Diagnostics.Conditional("UNITY_STANDALONE_WIN")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void GetWindowsMacAddress()
    {

        NetworkInterface[] niAy = NetworkInterface.GetAllNetworkInterfaces();
        NetworkInterface ni = null;
        bool findPriorityLogin = true;
        string findLoginString = string.Empty;
        string otherString = string.Empty;
        for (int i = 0; i < niAy.Length; i++)
        {
            ni = niAy[i];
            PhysicalAddress pa = ni.GetPhysicalAddress();
            // Interfaces without a hardware address give an empty string and are skipped.
            // PhysicalAddress.ToString gives hex digits with no separators.
            if (pa.ToString() != string.Empty)
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                    || ni.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)

                {
                    // Only Ethernet adapters count. The first one without "LOOPBACK" in its
                    // upper-cased description wins. Loopback ones are only a fallback, and the
                    // last such one is kept.
                    if (ni.Description.ToUpper().Contains(WINDOWS_LOOPBACK))
                    {
                        otherString = pa.ToString();
                    }
                    else if (findPriorityLogin)
                    {
                        findLoginString = pa.ToString();
                        findPriorityLogin = false;
                    }
                }
            }
        }

        // Precedence is the first non-loopback address, then the loopback fallback, then
        // DEFAULT_MAC.
        if (!findLoginString.Equals(string.Empty))
            mMAC = findLoginString;
        else if (!otherString.Equals(string.Empty))
            mMAC = otherString;
        else
            mMAC = DEFAULT_MAC;
    }
}
