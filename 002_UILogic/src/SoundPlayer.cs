using UnityEngine;

/// <summary>
/// Click sound of a button or toggle: its Play is the listener the prefab wires. No sound while
/// the game UI is loading.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public static bool isLoadingUI;

    public int SoundIndex;

    public void Play()
    {
        if (isLoadingUI)
        {
            return;
        }
        MonoSingleton<MultimediaSys>.Inst.PlayAudio(SoundIndex, MultimediaSys.PlayMode.PlayOneShot);
    }
}
