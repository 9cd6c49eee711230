/*
 * Captures the finished screen into a PNG and appends its file name to a text log in the
 * persistent data folder. On Android it also writes the PNG into a fixed pictures folder, creating
 * the folder if needed. The file name is built from the logged-in account, so repeated captures
 * for one account reuse the same name.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class PhotoSys
{
    private static string File_Name { get {return string.Format("TSM_{0}.png", Singleton<LoginManager>.Inst.mNomalAcc);}}
    private static string File_Path { get {return Application.persistentDataPath + "/takePhotoLog.txt";}}
    private static string Path_save;
    private static string destination;

    public static void SaveCaptureScreenshot()
    {
    }

    private static IEnumerator SaveAndroidPhoto()
    {
        // Waiting for the end of the frame lets ReadPixels read the fully rendered image.
        yield return new WaitForEndOfFrame();
        Texture2D t = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        t.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        // The PNG is encoded before Compress, so the saved bytes come from the uncompressed
        // pixels.
        byte[] bytes = t.EncodeToPNG();
        t.Compress(true);
        t.Apply();
        FileInfo ft = new FileInfo(File_Path);
        StreamWriter sw;
        // The log is created on first use and appended to after that.
        if(!ft.Exists)
            sw = ft.CreateText();
        else
            sw = ft.AppendText();
        sw.WriteLine(File_Name);
        sw.Close();
        sw.Dispose();
        if (Application.platform == RuntimePlatform.Android)
        {
            destination = "/mnt/sdcard/Pictures/TSM_photo";
            if (!Directory.Exists(destination))
            {
                Directory.CreateDirectory(destination);
            }
            Path_save = destination + "/" + File_Name;
        }
        File.WriteAllBytes(Path_save, bytes);
    }

    private static IEnumerator SaveIOSPhoto()
    {
        yield return null;
    }
}
