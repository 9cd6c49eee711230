/*
 * Rates the device's hardware using Unity's SystemInfo. CalScore adds 16 sub-scores, each between
 * 1 and 8 points, into a total from 16 to 72, and caches it. GetDeviecLevel maps the total to LOW,
 * MIDDLE or HIGH, and GetDeviceSummary turns that level into display text. The memory-level
 * methods apply their own thresholds separately, and ShowDetail dumps the raw SystemInfo values as
 * text.
 */
using UnityEngine;
using System.Text;
using System;
//============================================================
//  CPU: x 依分數
//  顯卡: x 依分數
//  管理記憶體: x 
//  顯示記憶體: x 
//
//============================================================
public class DeviceInfo : Singleton<DeviceInfo> {
    public enum Level { NONE, LOW, MIDDLE, HIGH}
    /// <summary>
    /// The points awarded for each hardware tier.
    /// </summary>
    private const int SCORE_8 = 8;     
    private const int SCORE_7 = 7; 
    private const int SCORE_6 = 6;     
    private const int SCORE_5 = 5;    
    private const int SCORE_4 = 4;     
    private const int SCORE_3 = 3; 
    private const int SCORE_2 = 2;    
    private const int SCORE_1 = 1;    
    /// <summary>
    /// Cached total. It stays zero until CalScore runs for the first time.
    /// </summary>
    private int deviceScore;
    
    /// <summary>
    /// 取得系統記憶體等級
    /// </summary>
    /// <returns></returns>
    public Level GetSystemMemoryLv() {
        // Unity reports this value in megabytes; 2048 gives HIGH and 1024 gives MIDDLE.
        int mSize = SystemInfo.systemMemorySize;
        if (mSize >= 1800)
            return Level.HIGH;
        if (mSize >= 900)
            return Level.MIDDLE;
        return Level.LOW;
    }
    /// <summary>
    /// 取得顯示記憶體等級
    /// </summary>
    /// <returns></returns>
    public Level GetGraphicsMemoryLv() {
        // Also in megabytes; 512 gives MIDDLE.
        int mSize = SystemInfo.graphicsMemorySize;
        if (mSize >= 900)
            return Level.HIGH;
        if (mSize >= 500)
            return Level.MIDDLE;
        return Level.LOW;
    }

    
    /// <summary>
    /// 設定裝置等級
    /// </summary>
    /// <returns></returns>
    public Level GetDeviecLevel() {
        // Every call logs the score. A total of 55 gives MIDDLE, and anything below 50, such as
        // 45, gives LOW.
        int score = CalScore();
        D.log("System Score : " + score);
        if (score >= 60) {
            return Level.HIGH;
        } else if (score >= 50 && score < 60) {
            return Level.MIDDLE;
        } else {
            return Level.LOW;
        }
    }

    /// <summary>
    /// 取得設備類型
    /// </summary>
    /// <returns></returns>
    public string GetDeviceSummary() {
        // GetDeviecLevel never returns NONE, so the switch always sets one of the three labels.
        string level = string.Empty;
        switch (GetDeviecLevel()) {
            case Level.HIGH:
                level = "高端設備";
                break;
            case Level.MIDDLE:
                level = "中端設備";
                break;
            case Level.LOW:
                level = "低端設備";
                break;            
        }
        return level;        
    }

    public int CalScore() {
        // The sum is at least 16, so the score is computed once and reused for the life of the
        // singleton.
        if (deviceScore <= 0) {
            deviceScore = GetGraphicsDeviceVersion() +
                          GetGraphicsMemorySize() + 
                          GetGraphicsShaderLevel() +
                          GetMaxTextureSize() +
                          GetNpotSupport() +
                          GetProcessorCount() +
                          GetSupportedRenderTargetCount() +
                          GetSystemMemorySize() +
                          GetSupports3DTextures() +
                          GetSupportsComputeShaders() +
                          GetSupportsImageEffects() +
                          GetSupportsInstancing() + 
                          GetSupportsRenderTextures() +
                          GetSupportsRenderToCubemap() + 
                          GetSupportsShadows() + 
                          GetSupportsStencils();
        }
        return deviceScore;
    }

    /// <summary>
    /// Each value is written on its own line. There is no newline after the last one,
    /// systemMemorySize.
    /// </summary>
    public string ShowDetail() {
        StringBuilder builder = new StringBuilder();
        builder.Append("deviceModel : " + SystemInfo.deviceModel);
        builder.AppendLine();
        builder.Append("deviceName : " + SystemInfo.deviceName);
        builder.AppendLine();
        builder.Append("deviceType : " + SystemInfo.deviceType.ToString());
        builder.AppendLine();
        builder.Append("deviceUniqueIdentifier : " + SystemInfo.deviceUniqueIdentifier);
        builder.AppendLine();
        builder.Append("graphicsDeviceID : " + SystemInfo.graphicsDeviceID.ToString());
        builder.AppendLine();
        builder.Append("graphicsDeviceName : " + SystemInfo.graphicsDeviceName);
        builder.AppendLine();
        builder.Append("graphicsDeviceVendor : " + SystemInfo.graphicsDeviceVendor);
        builder.AppendLine();
        builder.Append("graphicsDeviceVendorID : " + SystemInfo.graphicsDeviceVendorID.ToString());
        builder.AppendLine();
        builder.Append("graphicsDeviceVersion : " + SystemInfo.graphicsDeviceVersion);
        builder.AppendLine();
        builder.Append("graphicsMemorySize 顯卡記憶體: " + SystemInfo.graphicsMemorySize.ToString());
        builder.AppendLine();
        builder.Append("graphicsShaderLevel設備著色能力水平 : " + SystemInfo.graphicsShaderLevel.ToString());
        builder.AppendLine();
        builder.Append("maxTextureSize 最大紋理尺寸: " + SystemInfo.maxTextureSize.ToString());
        builder.AppendLine();
        builder.Append("npotSupport 支持NPOT: " + SystemInfo.npotSupport.ToString());
        builder.AppendLine();
        builder.Append("operatingSystem 作業系統: " + SystemInfo.operatingSystem);
        builder.AppendLine();
        builder.Append("processorCount 處理器數量: " + SystemInfo.processorCount.ToString());
        builder.AppendLine();
        builder.Append("processorType 處理器名稱: " + SystemInfo.processorType);
        builder.AppendLine();
        builder.Append("supportedRenderTargetCount 有多少同時渲染目標: " + SystemInfo.supportedRenderTargetCount.ToString());
        builder.AppendLine();
        builder.Append("supports3DTextures 3D紋理: " + SystemInfo.supports3DTextures.ToString());
        builder.AppendLine();
        builder.Append("supportsAccelerometer 加速度計: " + SystemInfo.supportsAccelerometer.ToString());
        builder.AppendLine();
        builder.Append("supportsComputeShaders 支持計算著色器: " + SystemInfo.supportsComputeShaders.ToString());
        builder.AppendLine();
        builder.Append("supportsImageEffects 支持圖像效果: " + SystemInfo.supportsImageEffects.ToString());
        builder.AppendLine();
        builder.Append("supportsInstancing GPU繪製調用實例化: " + SystemInfo.supportsInstancing.ToString());
        builder.AppendLine();
        builder.Append("supportsLocationService 設備能夠報告它的位置: " + SystemInfo.supportsLocationService.ToString());
        builder.AppendLine();
        builder.Append("supportsRenderTextures 渲染紋理: " + SystemInfo.supportsRenderTextures.ToString());
        builder.AppendLine();
        builder.Append("supportsRenderToCubemap 立方體渲染紋理: " + SystemInfo.supportsRenderToCubemap.ToString());
        builder.AppendLine();
        builder.Append("supportsShadows 陰影支持: " + SystemInfo.supportsShadows.ToString());
        builder.AppendLine();
        builder.Append("supportsSparseTextures 稀疏紋理: " + SystemInfo.supportsSparseTextures.ToString());
        builder.AppendLine();
        builder.Append("supportsStencil 模板緩存: " + SystemInfo.supportsStencil.ToString());
        builder.AppendLine();
        builder.Append("systemMemorySize 系統記憶體: " + SystemInfo.systemMemorySize);
        return builder.ToString();
    }
    #region 設定評分
    private int GetGraphicsDeviceVersion() {
        // The substring check tests 3.x first. Any other API string, including desktop ones,
        // scores 1.
        if (SystemInfo.graphicsDeviceVersion.IndexOf("OpenGL ES 3.") >= 0)
            return SCORE_8;
        // A string containing "OpenGL ES 2.0" but not "OpenGL ES 3." scores 5.
        if (SystemInfo.graphicsDeviceVersion.IndexOf("OpenGL ES 2.0") >= 0)
            return SCORE_5;
        return SCORE_1;
    }
    /// <summary>
    /// 700 MB scores 5 and 350 MB scores 3. The upper-bound checks never change the result, because
    /// the higher tiers have already returned.
    /// </summary>
    public int GetGraphicsMemorySize() {
        int mSize = SystemInfo.graphicsMemorySize;
        if (mSize >= 900)
            return SCORE_8;
        if (mSize >= 500 && mSize < 900)
            return SCORE_5;
        if (mSize >= 300 && mSize < 500)
            return SCORE_3;        
        return SCORE_1;
    }
    private int GetGraphicsShaderLevel() {
        // Unity reports shader model 3.0 as 30, so 3.0 or higher scores 3.
        if (SystemInfo.graphicsShaderLevel >= 30)
            return SCORE_3;
        return SCORE_1;
    }
    /// <summary>
    /// A 4096 limit scores 5 and 8192 scores 8.
    /// </summary>
    private int GetMaxTextureSize() {
        int mSize = SystemInfo.maxTextureSize;
        if (mSize >= 8192)
            return SCORE_8;
        if (mSize >= 4096 && mSize < 8192)
            return SCORE_5;
        if (mSize >= 2048 && mSize < 4096)
            return SCORE_3;
        return SCORE_1;
    }
    /// <summary>
    /// Full NPOT support scores 3, restricted support scores 2, and no support scores 1.
    /// </summary>
    private int GetNpotSupport() {
        NPOTSupport support = SystemInfo.npotSupport;
        if (support == NPOTSupport.Full)
            return SCORE_3;
        if (support == NPOTSupport.Restricted)
            return SCORE_2;
        return SCORE_1;
    }
    private int GetProcessorCount() {
        if (SystemInfo.processorCount >= 4)
            return SCORE_5;
        return SCORE_1;
    }
    private int GetSupportedRenderTargetCount() {
        // A device reporting one or more render targets gets 5 points.
        if (SystemInfo.supportedRenderTargetCount >= 1)
            return SCORE_5;
        return SCORE_1;
    }
    /// <summary>
    /// Measured in megabytes: 3000 scores 5, 1000 scores 2, and under 800 scores 1.
    /// </summary>
    public int GetSystemMemorySize() {
        int mSize = SystemInfo.systemMemorySize;
        if (mSize >= 8000)
            return SCORE_8;
        if (mSize >= 4000 && mSize < 8000)
            return SCORE_6;
        if (mSize >= 2000 && mSize < 4000)
            return SCORE_5;
        if (mSize >= 1500 && mSize < 2000)
            return SCORE_3;
        if (mSize >= 800 && mSize < 1500)
            return SCORE_2;
        return SCORE_1;
    }
    private int GetSupports3DTextures() {
        if (SystemInfo.supports3DTextures)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsComputeShaders() {
        if (SystemInfo.supportsComputeShaders)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsImageEffects() {
        if (SystemInfo.supportsImageEffects)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsInstancing() {
        if (SystemInfo.supportsInstancing)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsRenderTextures() {
        if (SystemInfo.supportsRenderTextures)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsRenderToCubemap() {
        if (SystemInfo.supportsRenderToCubemap)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsShadows() {
        if (SystemInfo.supportsShadows)
            return SCORE_3;
        return SCORE_1;
    }
    private int GetSupportsStencils() {
        // supportsStencil is an integer, and any value of 1 or more scores 3.
        if (SystemInfo.supportsStencil >= 1)
            return SCORE_3;
        return SCORE_1;
    }    
    #endregion
}
