using UnityEngine;

/// <summary>
/// Voice messages: 16-bit mono samples at FREQUENCY Hz, kept on the resource server under the
/// sender's number. RecSec holds the length of the message last shown.
/// </summary>
public static class WaveManager
{
    public const int FREQUENCY = 8000;

    public static int RecSec;

    /// <summary>
    /// Seconds of a message of this many bytes, at least one.
    /// </summary>
    public static int GetRecSec(int audioLen)
    {
        return Mathf.Max(1, Mathf.CeilToInt(audioLen / (FREQUENCY * 2f)));
    }

    public static string GetAudioUrl(string audioName, uint manID)
    {
        return string.Concat(RMSGlobal.FTP_PATH, "Audio/", manID.ToString(), "/", audioName);
    }

    public static byte[] ClipToBytes(AudioClip clip)
    {
        if (clip == null)
        {
            return new byte[0];
        }
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        byte[] data = new byte[samples.Length * 2];
        for (int i = 0; i < samples.Length; i++)
        {
            short value = (short)(Mathf.Clamp(samples[i], -1f, 1f) * short.MaxValue);
            data[i * 2] = (byte)(value & 0xff);
            data[i * 2 + 1] = (byte)((value >> 8) & 0xff);
        }
        return data;
    }

    public static AudioClip BytesToClip(byte[] data)
    {
        float[] samples = new float[data.Length / 2];
        for (int i = 0; i < samples.Length; i++)
        {
            short value = (short)(data[i * 2] | (data[i * 2 + 1] << 8));
            samples[i] = value / (float)short.MaxValue;
        }
        AudioClip clip = AudioClip.Create("voice", Mathf.Max(1, samples.Length), 1, FREQUENCY, false);
        clip.SetData(samples, 0);
        return clip;
    }
}
