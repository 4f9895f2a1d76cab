/*
 * Plays a sequence of clips without gaps on two alternating AudioSources scheduled on the DSP
 * clock. Update wakes about one second before nextEventTime and assigns the next clip to the idle
 * source. It schedules that clip for nextEventTime and then advances nextEventTime. With an intro,
 * clips[0] plays once and clips 1 onward then loop; without one, all clips loop from 0. Volume
 * follows the PlayerPrefs musicVolume value.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public bool isThereAnIntro;
	public float cutIntoIntroTime;
	public bool randomiseClips;
	public AudioClip[] clips = new AudioClip[2];
	bool pastIntro;
	int clipCounter = 0;
	double nextEventTime;
	int flip;
	AudioSource[] audioSources = new AudioSource[2];
	bool running;
	// Use this for initialization
	public void Start()
	{
		for (int i = 0; i < 2; i++) {
			GameObject child = new GameObject("MusicPlayer");
			child.transform.parent = gameObject.transform;
			audioSources[i] = child.AddComponent("AudioSource") as AudioSource;
		}
		nextEventTime = AudioSettings.dspTime + 2.0f;
		running = true;
		// Setting the counter to the length makes the first Update wrap round to clip 0.
		if(!isThereAnIntro)
			clipCounter = clips.Length;
	}
	
	// Update is called once per frame
	public void Update()
	{
		if (!running)
			return;
		
		double time = AudioSettings.dspTime;
		if (time + 1.0f > nextEventTime) {
			if(isThereAnIntro && !pastIntro) {
				// On to other music
				audioSources[flip].clip = clips [0];
				pastIntro = true;
			} else if(isThereAnIntro && pastIntro) {
				// With three clips and an intro, the order runs 0, 1, 2, 1, 2 and so on.
				if (clipCounter + 1 >= clips.Length) {
					// Next loop
					clipCounter = 1;
					audioSources[flip].clip = clips [clipCounter];
				} else {
					// Next track
					clipCounter++;
					audioSources[flip].clip = clips [clipCounter];
				}
			} else if(!isThereAnIntro) {
				if (clipCounter + 1 >= clips.Length) {
					// Next loop
					clipCounter = 0;
					audioSources[flip].clip = clips [clipCounter];
				} else {
					// Next track
					clipCounter++;
					audioSources[flip].clip = clips [clipCounter];
				}
			}

			if(isThereAnIntro && clipCounter == 0) {
				audioSources[flip].PlayScheduled(nextEventTime);	
				// The clip after the intro starts cutIntoIntroTime after the intro begins rather
				// than when it ends.
				nextEventTime += cutIntoIntroTime; //changes clips earlier
				flip = 1 - flip;
			} else {
				audioSources[flip].PlayScheduled(nextEventTime);	
				nextEventTime += clips[clipCounter].length;
				flip = 1 - flip;
			}
		}
		// Volumes are updated only when the stored value lies in 0 to 1.
		if(PlayerPrefs.GetFloat("musicVolume") < 0 || !(PlayerPrefs.GetFloat("musicVolume") <= 1))
			Debug.Log ("MUSIC MANAGER ERROR: There is no variable called musicVolume with a value of 0 to 1 in the Player Preferences!");
		else {
			audioSources[0].audio.volume = PlayerPrefs.GetFloat("musicVolume");
			audioSources[1].audio.volume = PlayerPrefs.GetFloat("musicVolume");
		}
		if(randomiseClips == true)
			Debug.Log ("MUSIC MANAGER ERROR: The Randomise feature currently does not work.");
	}
}
