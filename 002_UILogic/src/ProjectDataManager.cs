/*
 * Picks the per-region settings object and holds the build context those settings are answered
 * from: bundle IDs, download and store links, server hosts, version numbers, team, channel and
 * keystore values. Init fills the area, version define, plugin bits and build target from
 * conditional compilation symbols, then SetSwitchSystem points mProjetDataBase at the object for
 * that area. SetCustomData replaces the same context by hand and reselects the region. Many
 * properties of the nested region classes read the outer static fields mVersionDefine,
 * mBuildTarget and mPlugin at each call, so changing those fields changes their answers
 * immediately. GetData runs Init on its first use only; GetCustomData never runs it.
 */
using System.Collections;
using UnityEngine;

public static class ProjectDataManager
{
    /// <summary>
    /// Per-region data fields. SetSwitchSystem passes the field for the chosen area by ref to
    /// GFunction.GetUnit and takes the result as the selected data. MA has no field of its own.
    /// </summary>
    private static ProjectData_TW mProjectData_TW = null;
    private static ProjectData_HK mProjectData_HK = null;
    private static ProjectData_CN mProjectData_CN = null;
    private static ProjectData_TH mProjectData_TH = null;
    private static ProjectData_Global mProjectData_Global = null;

    /// <summary>
    /// The data object for the current area. It stays null until SetSwitchSystem assigns a region,
    /// and the MA and default branches of that switch never write it.
    /// </summary>
    private static ProjectDataBase mProjetDataBase = null; 

    /// <summary>
    /// Starts at None. If no area symbol is defined, Init leaves it there and SetSwitchSystem then
    /// reaches its default branch.
    /// </summary>
    private static eArea mArea = eArea.None;
    /// <summary>
    /// Starts at None. With no version symbol defined, the region properties fall to their default
    /// branches: FacebookLoginUrl returns an empty string and the host properties return the
    /// TSM_Debug host.
    /// </summary>
    private static eVersionDefine mVersionDefine = eVersionDefine.None;
    /// <summary>
    /// Plugin flag bits indexed by ePlugin values. SetCustomData can swap this reference for a
    /// caller's array, after which both clearing and setting act on that caller-owned array.
    /// </summary>
    private static BitArray mPlugin = BitArrayUtil.Create();
    /// <summary>
    /// Starts as Android, so a build that defines none of the platform symbols keeps the Android
    /// answers.
    /// </summary>
    private static eBuildTarget mBuildTarget = eBuildTarget.Android;

    /// <summary>
    /// Only Init sets this; SetCustomData leaves it alone. A first GetData after SetCustomData
    /// therefore still runs Init, which clears the custom plugin bits and overwrites each field
    /// whose symbol is defined.
    /// </summary>
    private static bool mIsInit = false;

    /// <summary>
    /// Order matters here: SetAllData must settle mArea before SetSwitchSystem reads it. Calling
    /// Init again repeats the whole load, including clearing the bits in whatever array mPlugin
    /// refers to at that moment.
    /// </summary>
    public static void Init()
    {
        SetAllData();
        SetSwitchSystem(mArea);
        mIsInit = true;
    }

    public static ProjectDataBase GetData()
    {
        // The load happens on the first call only; later calls return the current selection
        // without re-reading symbols.
        if (!mIsInit) { Init(); }

        return mProjetDataBase;
    }

    /// <summary>
    /// Returns the selection without triggering Init. It is null until Init, SetCustomData or
    /// SetSwitchSystem has selected a region other than MA.
    /// </summary>
    public static ProjectDataBase GetCustomData { get { return mProjetDataBase; } }
    public static eBuildTarget BuildTarget { get { return mBuildTarget; } }
    public static eArea NowArea { get { return mArea; } }
    public static eVersionDefine NowVersionDefine { get { return mVersionDefine; } }

    /// <summary>
    /// Only the CN data answers this. For any other area, or while nothing is selected (the is test
    /// fails on null), the result is an empty string. kind is forwarded unchanged: 6 picks one
    /// host, and any other value, including the default 255, picks the other.
    /// </summary>
    public static string Get_Device_Info_Url(byte kind = 255)
    {
        string _Url = string.Empty;

        if (mProjetDataBase is ProjectData_CN)
        {
            _Url = (mProjetDataBase as ProjectData_CN).Send_Device_Info_Server(kind);
        }

        return _Url;
    }

    /// <summary>
    /// 手動更換專案的資料(Area & Project & Plugin)
    /// </summary>
    public static void SetCustomData(eArea area, eVersionDefine versionDefine, BitArray pluginAy, eBuildTarget buildTarget)
    {
        // Clears the array currently held, which may be one a caller passed in earlier, unless it
        // is the array passed in now.
        if (!ReferenceEquals(mPlugin, pluginAy)) { ClaerCashFlow(); }

        // Only the four context fields change here. A null pluginAy is stored as is, so a later
        // ClaerCashFlow or plugin check would throw NullReferenceException.
        mArea = area;
        mVersionDefine = versionDefine;
        mBuildTarget = buildTarget;
        // From here on mPlugin refers to the caller's array itself. Bits the caller changes later
        // show up in every plugin check, and a later Init clears that same array.
        mPlugin = pluginAy;

        // Reselects the region object so GetCustomData and GetData reflect the new area. For MA
        // the previously selected object stays in place.
        SetSwitchSystem(mArea);
    }

    /// <summary>
    /// 透過Area更換專案資料
    /// </summary>
    public static void SetSwitchSystem(eArea area)
    {
        // Each region case stores GFunction.GetUnit's result for that region's field into
        // mProjetDataBase. MA matches a case but assigns nothing, and None or any other value
        // reaches the default branch, which also assigns nothing.
        switch (area)
        {
            case eArea.TW:
                mProjetDataBase = GFunction.GetUnit(ref mProjectData_TW);
                break;
            case eArea.HK:
                mProjetDataBase = GFunction.GetUnit(ref mProjectData_HK);
                break;
            case eArea.MA:
                break;
            case eArea.CN:
                mProjetDataBase = GFunction.GetUnit(ref mProjectData_CN);
                break;
            case eArea.TH:
                mProjetDataBase = GFunction.GetUnit(ref mProjectData_TH);
                break;
            case eArea.Global:
                mProjetDataBase = GFunction.GetUnit(ref mProjectData_Global);
                break;
            default:
                D.error("[ProjectData] Area Error : " + area.ToString());
                break;
        }
    }

    /// <summary>
    /// 設定所有條件編譯資料
    /// </summary>
    private static void SetAllData()
    {
        // Clearing first means the plugin bits after Init are exactly those set by the
        // symbol-driven calls below.
        ClaerCashFlow();

        // A call to each of these methods exists only when its symbol is defined. Within the area
        // group the later call wins: with both TW and Global defined, mArea ends as Global. With
        // none defined, mArea keeps its current value.
        SetTWData();
        SetHKData();
        SetCNData();
        SetTHData();
        SetGlobalData();
        // The version group resolves the same way. With TSM_Debug and QA both defined, QA wins
        // because it runs last; with none defined, mVersionDefine keeps its current value.
        TSM_Debug();
        Release();
        QA();
        // Platform sets one bit rather than overwriting a field, so it adds to the bits just
        // cleared instead of replacing them.
        Platform();
        // Target group: with no platform symbol, mBuildTarget keeps its prior value, which is
        // Android on the first Init. StandaloneWindows runs last, so it wins over the others when
        // several are defined.
        Android();
        iOS();
        StandaloneWindows();
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method unless TW is defined where the call
    /// is written. Each method below that carries the attribute behaves the same way with its own
    /// symbol.
    /// </summary>
    [System.Diagnostics.Conditional("TW")]
    private static void SetTWData()
    {
        mArea = eArea.TW;
    }

    [System.Diagnostics.Conditional("HK")]
    private static void SetHKData()
    {
        mArea = eArea.HK;
    }

    [System.Diagnostics.Conditional("CN")]
    private static void SetCNData()
    {
        mArea = eArea.CN;
    }

    [System.Diagnostics.Conditional("TH")]
    private static void SetTHData()
    {
        mArea = eArea.TH;
    }

    [System.Diagnostics.Conditional("Global")]
    private static void SetGlobalData()
    {
        mArea = eArea.Global;
    }

    [System.Diagnostics.Conditional("TSM_Debug")]
    private static void TSM_Debug()
    {
        mVersionDefine = eVersionDefine.TSM_Debug;
    }

    [System.Diagnostics.Conditional("Release")]
    private static void Release()
    {
        mVersionDefine = eVersionDefine.Release;
    }

    [System.Diagnostics.Conditional("QA")]
    private static void QA()
    {
        mVersionDefine = eVersionDefine.QA;
    }

    /// <summary>
    /// Sets the Platform bit. The GAME_LOADPATH properties read this bit to choose a store page
    /// over a direct download site.
    /// </summary>
    [System.Diagnostics.Conditional("Platform")]
    private static void Platform()
    {
        BitArrayUtil.SetBitArray(mPlugin, ePlugin.Platform.ToInt(), true);
    }

    /// <summary>
    /// Sets the MyCard bit, which TW's Android Bundle_ID checks.
    /// </summary>
    [System.Diagnostics.Conditional("MyCard")]
    private static void MyCard()
    {
        BitArrayUtil.SetBitArray(mPlugin, ePlugin.MyCard.ToInt(), true);
    }

    /// <summary>
    /// Sets the Alipay bit, which HK's iOS Bundle_ID and Development_Team check.
    /// </summary>
    [System.Diagnostics.Conditional("Alipay")]
    private static void Alipay()
    {
        BitArrayUtil.SetBitArray(mPlugin, ePlugin.Alipay.ToInt(), true);
    }

    /// <summary>
    /// Clears every bit in the array mPlugin currently refers to, including one a caller supplied
    /// through SetCustomData. It throws if mPlugin is null.
    /// </summary>
    private static void ClaerCashFlow()
    {
        mPlugin.SetAll(false);
    }

    /// <summary>
    /// These three methods use Unity's platform symbols, which Unity defines for the active build
    /// target.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_ANDROID")]
    private static void Android()
    {
        mBuildTarget = eBuildTarget.Android;
    }

    [System.Diagnostics.Conditional("UNITY_IOS")]
    private static void iOS()
    {
        mBuildTarget = eBuildTarget.iOS;
    }

    [System.Diagnostics.Conditional("UNITY_STANDALONE")]
    private static void StandaloneWindows()
    {
        mBuildTarget = eBuildTarget.StandaloneWindows;
    }

    #region DataSystem
    /// <summary>
    /// TW settings. As a nested class it reads the outer private static fields directly, so its
    /// answers follow the current mBuildTarget, mVersionDefine and mPlugin at each read.
    /// </summary>
    private class ProjectData_TW : ProjectDataBase
    {
        public override string Bundle_ID
        {
            get
            {
                // Android chooses between two package identifiers by the MyCard bit. An unlisted
                // target logs an error and falls back to the MyCard identifier.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (BitArrayUtil.Have(mPlugin, ePlugin.MyCard)) { return "mycard.tideplay.tsmtw"; }

                            return "net.tideplay.tsmtw";
                        }
                    case eBuildTarget.iOS:
                        {
                            return "com.tideplay.tsmtw";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "mycard.tideplay.tsmtw";
                        }
                    default:
                        {
                            Debug.LogError("TW_Data Bundle_ID Error");
                            return "mycard.tideplay.tsmtw";
                        }
                }
            }
        }

        public override string FacebookId { get { return "FACEBOOK_APP_ID_TW"; } }
        public override string FacebookName { get { return "吞食天地S"; } }
        public override string FacebookLoginUrl
        {
            get
            {
                // All three defined versions share one login URL; None yields an empty string.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "http://worldstorebilling.maplegames.example/fb_login/tw_ts5/";
                    case eVersionDefine.QA:
                        return "http://worldstorebilling.maplegames.example/fb_login/tw_ts5/";
                    case eVersionDefine.TSM_Debug:
                        return "http://worldstorebilling.maplegames.example/fb_login/tw_ts5/";
                    default:
                        return string.Empty;
                }
            }
        }

        public override string GAME_LOADPATH
        {
            get
            {
                // In the editor no load path is given, whatever the target.
                if (Application.isEditor) { return string.Empty; }

                // On Android the Platform bit selects the store page; without that bit a direct
                // site is returned. Windows gets the same direct site, and an unlisted target gets
                // an empty string.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (BitArrayUtil.Have(mPlugin, ePlugin.Platform)) { return "https://play.google.com/store/apps/details?id=net.tideplay.tsmtw"; }

                            return "http://ts5.tideplay.example/";
                        }
                    case eBuildTarget.iOS:
                        {
                            return "https://itunes.apple.com/tw/app/apple-store/idAPPSTORE_APP_ID_TW";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "http://ts5.tideplay.example/";
                        }
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }

        public override string Project_Email { get { return "service@tideplay.example"; } }
        public override string Project_HTTP_Address
        {
            get
            {
                // Release points at the public host name, and QA and TSM_Debug point at separate
                // local network hosts. Any other value, such as None, falls back to the TSM_Debug
                // host.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "ts5twftp.maplegames.example";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }
        /// <summary>
        /// Follows the same selection as Project_HTTP_Address, except that Release gets a numeric
        /// address instead of a host name.
        /// </summary>
        public override string Project_FTP_Address
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "203.0.113.34";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }

        public override string Project_Name { get { return "TSM_TW"; } }
        public override string Product_Name { get { return "吞食天地S"; } }
        public override string Bundle_Version_Name
        {
            get
            {
                // Every branch returns "11", so the name is the same for all targets and versions.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "11";
                            }

                            return "11";
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "11";
                            }

                            return "11";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "11";
                            }

                            return "11";
                        }
                    default:
                        {
                            return "11";
                        }
                }
            }
        }
        /// <summary>
        /// The code (12) is set separately from the name (11) and does not vary by target or
        /// version.
        /// </summary>
        public override int Bundle_Version_Code { get { return 12; } }
        public override string Area { get { return "TW"; } }
        public override string Development_Team
        {
            get
            {
                // Only iOS builds get a team identifier; every other target gets an empty string.
                if (mBuildTarget == eBuildTarget.iOS) { return "APPLE_TEAM_ID_TW"; }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// HK settings. Here the iOS build branches on a plugin bit (Alipay), while Android has a
    /// single identifier.
    /// </summary>
    private class ProjectData_HK : ProjectDataBase
    {
        /// <summary>
        /// Android and Windows share one identifier, and iOS picks between two by the Alipay bit.
        /// An unlisted target logs an error and falls back to the Android identifier.
        /// </summary>
        public override string Bundle_ID
        {
            get
            {
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            return "com.harborapp.newsango";
                        }
                    case eBuildTarget.iOS:
                        {
                            if (BitArrayUtil.Have(mPlugin, ePlugin.Alipay)) { return "com.harborappipa.newsango"; }

                            return "com.harborappx.newsango";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "com.harborapp.newsango";
                        }
                    default:
                        {
                            Debug.LogError("HK_Data Bundle_ID Error");
                            return "com.harborapp.newsango";
                        }
                }
            }
        }


        public override string FacebookId { get { return "FACEBOOK_APP_ID_HK"; } }
        public override string FacebookName { get { return "newsango"; } }
        public override string FacebookLoginUrl
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "http://worldstorebilling.maplegames.example/fb_login/hk_ts5/";
                    case eVersionDefine.QA:
                        return "http://worldstorebilling.maplegames.example/fb_login/hk_ts5/";
                    case eVersionDefine.TSM_Debug:
                        return "http://worldstorebilling.maplegames.example/fb_login/hk_ts5/";
                    default:
                        return string.Empty;
                }
            }
        }

        public override string GAME_LOADPATH
        {
            get
            {
                if (Application.isEditor) { return string.Empty; }

                // Both mobile targets return a store page when the Platform bit is set. Otherwise
                // each target gets its own page on the region site, and Windows always gets its
                // page.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (BitArrayUtil.Have(mPlugin, ePlugin.Platform)) { return "https://play.google.com/store/apps/details?id=com.harborapp.newsango"; }

                            return "https://ts5.harborapp.example/apk.php";
                        }
                    case eBuildTarget.iOS:
                        {
                            if (BitArrayUtil.Have(mPlugin, ePlugin.Platform)) { return "https://itunes.apple.com/app/idAPPSTORE_APP_ID_HK"; }

                            return "https://ts5.harborapp.example/ipa.php";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "https://ts5.harborapp.example/pc.php";
                        }
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }

        public override string Project_Email { get { return "ts5cs@harborapp.example"; } }
        public override string Project_HTTP_Address
        {
            get
            {
                // Release uses the region's own host name. QA and TSM_Debug use the same local
                // hosts as the other regions, and the TSM_Debug host is also the fallback.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "ts5hkftp443.maplegames.example";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }
        public override string Project_FTP_Address
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "203.0.113.34";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }

        public override string Project_Name { get { return "NewSango"; } }
        public override string Product_Name { get { return "新三國"; } }
        public override string Bundle_Version_Name
        {
            get
            {
                // Every branch returns "13", matching the Bundle_Version_Code of 13 below, for all
                // targets and versions.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "13";
                            }

                            return "13";
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "13";
                            }

                            return "13";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "13";
                            }

                            return "13";
                        }
                    default:
                        {
                            return "13";
                        }
                }
            }
        }
        public override string Area { get { return "HK"; } }
        public override int Bundle_Version_Code { get { return 13; } }
        public override string Development_Team
        {
            get
            {
                // An iOS build with the Alipay bit uses a different team identifier from a plain
                // iOS build, in step with the separate iOS Bundle_ID chosen by the same bit.
                if (mBuildTarget == eBuildTarget.iOS)
                {
                    if (BitArrayUtil.Have(mPlugin, ePlugin.Alipay))
                    {
                        return "APPLE_TEAM_ID_HK_ALIPAY";
                    }

                    return "APPLE_TEAM_ID_HK";
                }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// CN settings. Only this region supplies CHANNEL_NAME, Send_Device_Info_Server and keystore
    /// values, and its version name and code differ by target.
    /// </summary>
    private class ProjectData_CN : ProjectDataBase
    {
        public override string Bundle_ID
        {
            get
            {
                // Each target has its own package identifier. An unlisted target logs an error and
                // gets the base identifier with no suffix.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            return "com.pinegate.tstd5.test";
                        }
                    case eBuildTarget.iOS:
                        {
                            return "com.pinegate.tstd5.ios";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "com.pinegate.tstd5.windows";
                        }
                    default:
                        {
                            Debug.LogError("CN_Data Bundle_ID Error");
                            return "com.pinegate.tstd5";
                        }
                }
            }
        }
        public override string FacebookId { get { return "FACEBOOK_APP_ID_CN"; } }
        public override string FacebookName { get { return "TS5CN"; } }
        public override string FacebookLoginUrl
        {
            get
            {
                // Uses the same login URL as HK for every defined version; None yields an empty
                // string.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "http://worldstorebilling.maplegames.example/fb_login/hk_ts5/";
                    case eVersionDefine.QA:
                        return "http://worldstorebilling.maplegames.example/fb_login/hk_ts5/";
                    case eVersionDefine.TSM_Debug:
                        return "http://worldstorebilling.maplegames.example/fb_login/hk_ts5/";
                    default:
                        return string.Empty;
                }
            }
        }

        public override string GAME_LOADPATH
        {
            get
            {
                if (Application.isEditor) { return string.Empty; }

                // Outside the editor every listed target gets the same download site, and an
                // unlisted target gets an empty string.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            return "http://tstd5.pinegate.example/";
                        }
                    case eBuildTarget.iOS:
                        {
                            return "http://tstd5.pinegate.example/";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "http://tstd5.pinegate.example/";
                        }
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }

        /// <summary>
        /// Holds a contact string in a form other than an email address; callers that show it
        /// should not assume an email format.
        /// </summary>
        public override string Project_Email { get { return "QQ : 10000000"; } }
        public override string Project_HTTP_Address
        {
            get
            {
                // Release uses a cloud storage host, and QA uses a local host different from the
                // one the other regions use for QA.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "tsmcn.oss-cn-hangzhou.aliyuncs.com";
                    case eVersionDefine.QA:
                        return "192.168.41.66";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }
        /// <summary>
        /// Follows the same selection as Project_HTTP_Address, with the same QA host; only Release
        /// differs.
        /// </summary>
        public override string Project_FTP_Address
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "203.0.113.34";
                    case eVersionDefine.QA:
                        return "192.168.41.66";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }

        public override string Project_Name { get { return "TSM_CN"; } }
        public override string Product_Name { get { return "吞食天地5"; } }
        public override string Bundle_Version_Name
        {
            get
            {
                // The major number of the name matches Bundle_Version_Code for each target:
                // Android gives 9.0.0 with 9, iOS 7.7.0 with 7, and Windows and unlisted targets
                // 1.0.0 with 1.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "9.0.0";
                            }

                            return "9.0.0";
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "7.7.0";
                            }

                            return "7.7.0";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "1.0.0";
                            }

                            return "1.0.0";
                        }
                    default:
                        {
                            return "1.0.0";
                        }
                }
            }
        }
        public override int Bundle_Version_Code
        {
            get
            {
                // Release and non-Release return the same code for each target, so only
                // mBuildTarget decides the value here.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return 9;
                            }

                            return 9;
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return 7;
                            }

                            return 7;
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return 1;
                            }

                            return 1;
                        }
                    default:
                        {
                            return 1;
                        }
                }
            }
        }
        public override string Area { get { return "CN"; } }

        public override string Development_Team
        {
            // Returns the team identifier for every target, not only for iOS as the other regions
            // do.
            get { return "APPLE_TEAM_ID_CN"; }
        }

        public override string CHANNEL_NAME
        {
            // Checks plugin bits in a fixed priority order and returns the first match. With UC
            // and Mi both set the result is "UC"; with none of these bits set it is "unknow".
            get
            {
                if (BitArrayUtil.Have(mPlugin, ePlugin.ZhongWen)) { return "ZhongWen"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.YiJie)) { return "YiJie"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.UC)) { return "UC"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.QiHu360)) { return "360"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.Mi)) { return "MI"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.BaiDu)) { return "Baidu"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.TenCent)) { return "Tencent"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.HuaWei)) { return "HUAWEI"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.ViVo)) { return "vivo"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.OPpo)) { return "OPPO"; }
                if (BitArrayUtil.Have(mPlugin, ePlugin.MeiZu)) { return "Meizu"; }

                return "unknow";
            }
        }

        public string Send_Device_Info_Server(byte kind = 255)
        {
            string _Url = string.Empty;

            switch (kind)
            {
                default:
                    _Url = ("http://192.168.41.156");
                    break;
                case 6:
                    _Url = ("http://203.0.113.195");
                    break;
            }

            _Url += ":20/";

            return _Url;
        }

        /// <summary>
        /// Keystore name, alias name and their passwords. Among the regions here, only CN overrides
        /// these four values.
        /// </summary>
        public override string KEY_STORE_NAME { get { return "cn"; } }
        public override string KEY_STORE_PASS { get { return "KEYSTORE_PASSWORD"; } }
        public override string KEY_ALIAS_NAME { get { return "cn"; } }
        public override string KEY_ALIAS_PASS { get { return "KEY_ALIAS_PASSWORD"; } }
    }

    /// <summary>
    /// TH settings. Every target shares one package identifier, and TH_Version drives both the
    /// version name and the version code.
    /// </summary>
    private class ProjectData_TH : ProjectDataBase
    {
        /// <summary>
        /// The single source for both version values: 5 gives a Bundle_Version_Name of "5" and a
        /// Bundle_Version_Code of 5, so changing it moves both together.
        /// </summary>
        private int TH_Version = 5;

        public override string Bundle_ID
        {
            get
            {
                // All listed targets share one identifier. An unlisted target still logs an error
                // before returning that same identifier.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            return "th.in.lotusplay.swm.ts5legend";
                        }
                    case eBuildTarget.iOS:
                        {
                            return "th.in.lotusplay.swm.ts5legend";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "th.in.lotusplay.swm.ts5legend";
                        }
                    default:
                        {
                            Debug.LogError("TH_Data Bundle_ID Error");
                            return "th.in.lotusplay.swm.ts5legend";
                        }
                }
            }
        }

        public override string FacebookId { get { return "FACEBOOK_APP_ID_TH"; } }
        public override string FacebookName { get { return "TS5 Legend"; } }
        public override string FacebookLoginUrl
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "http://api.lotusplay.example/fb_login/";
                    case eVersionDefine.QA:
                        return "http://api.lotusplay.example/fb_login/";
                    case eVersionDefine.TSM_Debug:
                        return "http://api.lotusplay.example/fb_login/";
                    default:
                        return string.Empty;
                }
            }
        }

        public override string GAME_LOADPATH
        {
            get
            {
                // In the editor no path is given. Android and iOS get store pages with no
                // Platform-bit check, and Windows gets a download page.
                if (Application.isEditor) { return string.Empty; }

                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            return "https://play.google.com/store/apps/details?id=th.in.lotusplay.swm.ts5legend"; 
                        }
                    case eBuildTarget.iOS:
                        {
                            return "https://itunes.apple.com/app/idAPPSTORE_APP_ID_TH";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "http://ts5.lotusplay.example/download.html";
                        }
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }

        public override string Project_Email { get { return "support@lotusplay.example"; } }
        public override string Project_HTTP_Address
        {
            get
            {
                // Release uses a storage host name, and QA and TSM_Debug use local hosts. The
                // TSM_Debug host is also the fallback for None.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "ts5th.s3.byteark.com";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }
        public override string Project_FTP_Address
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "203.0.113.34";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }

        public override string Project_Name { get { return "TSM_TH"; } }
        public override string Product_Name { get { return "TS5 Legend"; } }
        public override string Bundle_Version_Name
        {
            get
            {
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return TH_Version.ToString();
                            }

                            return TH_Version.ToString();
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return TH_Version.ToString();
                            }

                            return TH_Version.ToString();
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return TH_Version.ToString();
                            }

                            return TH_Version.ToString();
                        }
                    default:
                        {
                            return TH_Version.ToString();
                        }
                }
            }
        }
        public override string Area { get { return "TH"; } }
        public override int Bundle_Version_Code { get { return TH_Version; } }

        public override string Development_Team
        {
            get
            {
                // Only iOS builds get a team identifier; other targets get an empty string.
                if (mBuildTarget == eBuildTarget.iOS)
                {
                    return "APPLE_TEAM_ID_TH";
                }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Global settings. Every target shares one package identifier; the mobile targets are
    /// versioned 1.7.6 with code 8, and Windows 1.0.0 with code 1.
    /// </summary>
    private class ProjectData_Global : ProjectDataBase
    {
        public override string Bundle_ID
        {
            get
            {
                // All listed targets share one identifier. An unlisted target still logs an error
                // before returning it.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            return "hk.maplegames.ts5m";
                        }
                    case eBuildTarget.iOS:
                        {
                            return "hk.maplegames.ts5m";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "hk.maplegames.ts5m";
                        }
                    default:
                        {
                            Debug.LogError("Global_Data Bundle_ID Error");
                            return "hk.maplegames.ts5m";
                        }
                }
            }
        }

        public override string FacebookId { get { return "FACEBOOK_APP_ID_GLOBAL"; } }
        public override string FacebookName { get { return "吞食天地5 召喚樂園"; } }
        public override string FacebookLoginUrl
        {
            get
            {
                // Shares TW's login URL for every defined version; None yields an empty string.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "http://worldstorebilling.maplegames.example/fb_login/tw_ts5/";
                    case eVersionDefine.QA:
                        return "http://worldstorebilling.maplegames.example/fb_login/tw_ts5/";
                    case eVersionDefine.TSM_Debug:
                        return "http://worldstorebilling.maplegames.example/fb_login/tw_ts5/";
                    default:
                        return string.Empty;
                }
            }
        }

        public override string GAME_LOADPATH
        {
            get
            {
                if (Application.isEditor) { return string.Empty; }

                // Android returns a store page when the Platform bit is set and otherwise the
                // region site. iOS always gets a store link, and Windows gets the region site.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (BitArrayUtil.Have(mPlugin, ePlugin.Platform)) { return "https://play.google.com/store/apps/details?id=net.tideplay.tsmtw"; }

                            return "http://ts5m.maplegames.example"; ;
                        }
                    case eBuildTarget.iOS:
                        {
                            return "https://itunes.apple.com/tw/app/apple-store/idAPPSTORE_APP_ID_TW";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            return "http://ts5m.maplegames.example";
                        }
                    default:
                        {
                            return string.Empty;
                        }
                }
            }
        }

        public override string Project_Email { get { return "cs.ts5m@maplegames.example"; } }
        public override string Project_HTTP_Address
        {
            get
            {
                // Release uses the region's own host name. QA and TSM_Debug use the shared local
                // hosts, with the TSM_Debug host as the fallback.
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "ts5intftp.maplegames.example";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }
        public override string Project_FTP_Address
        {
            get
            {
                switch (mVersionDefine)
                {
                    case eVersionDefine.Release:
                        return "203.0.113.34";
                    case eVersionDefine.QA:
                        return "192.168.41.64";
                    case eVersionDefine.TSM_Debug:
                        return "192.168.38.15";
                    default:
                        return "192.168.38.15";
                }
            }
        }

        public override string Project_Name { get { return "TSM_Global"; } }
        public override string Product_Name { get { return "吞食天地5 召喚樂園"; } }
        /// <summary>
        /// Android and iOS share 1.7.6, while Windows and unlisted targets get 1.0.0.
        /// mVersionDefine does not change the result.
        /// </summary>
        public override string Bundle_Version_Name
        {
            get
            {
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "1.7.6";
                            }

                            return "1.7.6";
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "1.7.6";
                            }

                            return "1.7.6";
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return "1.0.0";
                            }

                            return "1.0.0";
                        }
                    default:
                        {
                            return "1.0.0";
                        }
                }
            }
        }
        public override int Bundle_Version_Code
        {
            get
            {
                // Pairs with the version name: 8 for the mobile targets and 1 for everything else,
                // regardless of mVersionDefine.
                switch (mBuildTarget)
                {
                    case eBuildTarget.Android:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return 8;
                            }

                            return 8;
                        }
                    case eBuildTarget.iOS:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return 8;
                            }

                            return 8;
                        }
                    case eBuildTarget.StandaloneWindows:
                        {
                            if (mVersionDefine == eVersionDefine.Release)
                            {
                                return 1;
                            }

                            return 1;
                        }
                    default:
                        {
                            return 1;
                        }
                }
            }
        }

        public override string Area { get { return "Global"; } }
        public override string Development_Team
        {
            get
            {
                // Only iOS builds get a team identifier; other targets get an empty string.
                if (mBuildTarget == eBuildTarget.iOS) { return "APPLE_TEAM_ID_HK"; }

                return string.Empty;
            }
        }
    }

    #endregion
}
