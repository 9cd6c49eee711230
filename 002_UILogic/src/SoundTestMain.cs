/*
 * Turns off every persistent listener on child Buttons' onClick and child Toggles' onValueChanged
 * unless its method is named "Play", so those controls only run their Play calls. It runs once
 * from Start, so controls created or activated later keep all their listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundTestMain : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
    {
        SetPersistentListenerState();
	}

    private void SetPersistentListenerState()
    {
        // By default GetComponentsInChildren skips inactive children. Only persistent,
        // Inspector-wired listeners are affected; listeners added in code with AddListener are
        // untouched.
        Button[] btn = base.gameObject.GetComponentsInChildren<Button>();

        for(int i = 0; i < btn.Length; ++i)
        {
            if(btn[i] != null)
            {
                int count = btn[i].onClick.GetPersistentEventCount();
                for(int j = 0; j < count; ++j)
                {
                    // The match is by method name alone, so a Play method on any target object
                    // stays enabled.
                    if(btn[i].onClick.GetPersistentMethodName(j) != "Play")
                    {
                        btn[i].onClick.SetPersistentListenerState(j, UnityEngine.Events.UnityEventCallState.Off);
                    }
                }
            }
        }

        Toggle[] tg = base.gameObject.GetComponentsInChildren<Toggle>();

        for(int i = 0; i < tg.Length; ++i)
        {
            if(tg[i] != null)
            {
                int count = tg[i].onValueChanged.GetPersistentEventCount();
                for(int j = 0; j < count; ++j)
                {
                    if(tg[i].onValueChanged.GetPersistentMethodName(j) != "Play")
                    {
                        tg[i].onValueChanged.SetPersistentListenerState(j, UnityEngine.Events.UnityEventCallState.Off);
                    }
                }
            }
        }
    }
}
