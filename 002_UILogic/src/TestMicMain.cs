/*
 * Records from the default microphone and plays the capture back. Record starts a looping 3-second
 * clip at 8000 Hz. Stop copies its samples into info at half amplitude and destroys the clip. Play
 * builds a new clip from info and plays it on the required AudioSource, so a finished recording
 * must exist first.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]

public class TestMicMain : MonoBehaviourEx 
{

	private bool micConnected = false;

	private AudioSource goAudioSource;
	private AudioClip goAudioClip;
    private int useFreq = 8000;

	int    frequency = 0;
	int    channels;
	float[] info = null;

	void Start() 
	{

		if(Microphone.devices.Length <= 0)
		{

			//Throw a warning message at the console if there isn't
			Debug.LogWarning("Microphone not connected!");
		}
		else
		{

			//We are currently connected
			micConnected = true;

			// The AudioSource is fetched only when a microphone exists; without one, the Play
			// button has no effect.
			goAudioSource = GetComponent<AudioSource>();
		}
	}


	//Draw the GUI
	void OnGUI()
	{

		//If there is a microphone
		if(micConnected) 
		{

			//If recording isn't already happening
			if(!Microphone.IsRecording(null))
			{

				//Start Button
				if(GUI.Button(new Rect (Screen.width/2-100, Screen.height/2-25, 200, 50), "Record"))
				{
                    if (goAudioClip)
                    {
                        GameObject.Destroy(goAudioClip);
                        goAudioClip = null;
                    }
                    // Null selects the default device; the looping 3-second clip is a buffer of
                    // 24000 samples per channel at 8000 Hz that recording wraps around.
                    goAudioClip = Microphone.Start (null, true, 3, this.useFreq);
				}

			}
			else 
			{

				//Stop Button
				if(GUI.Button(new Rect(Screen.width/2-100, Screen.height/2-25, 200, 50), "Stop and Play!"))
				{
                    Microphone.End(null); //Stop the audio recording	

                    // Sized for every sample of every channel; a one-channel 3-second clip gives
                    // 24000 floats.
                    info = new float[goAudioClip.samples * goAudioClip.channels];
                    frequency = goAudioClip.frequency;
                    channels = goAudioClip.channels;

                    goAudioClip.GetData(info, 0);

                    for (int i = 0; i < info.Length; i++ )
                    {
                        // Halves the amplitude, so a sample of 0.8 becomes 0.4.
                        info[i] *= 0.5f;
                    }

                    // Rate and channel count were saved above because the clip is destroyed here.
                    GameObject.Destroy(goAudioClip);
                    goAudioClip = null;
				}

				//Display recording indicator
				GUI.Label(new Rect(Screen.width/2-100, Screen.height/2+25, 200, 50), "Recording in progress...");

			}

		}
		else 
		{

			//Display text if not connected
			GUI.contentColor = Color.red; 
			GUI.Label(new Rect(Screen.width/2-100, Screen.height/2-25, 200, 50), "Microphone not connected!");

		}

		//Playback button
		if(GUI.Button(new Rect(Screen.width/2-100, Screen.height/2-100, 200, 50), "Play!") && info != null && goAudioSource != null) 
		{
            if (goAudioClip )
            {
                GameObject.Destroy(goAudioClip);
                goAudioClip = null;
            }

            // Rebuilt from the saved samples, rate and channels on each press, replacing any
            // previous clip.
            goAudioClip = AudioClip.Create ("vc", info.Length, channels, frequency, false); 
            goAudioClip.SetData (info, 0);

            goAudioSource.clip = this.goAudioClip;
			goAudioSource.Play();
		}

	}
}
