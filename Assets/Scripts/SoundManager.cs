/*
 * Plays named sounds from inspector entries, optionally rotating through a buffer of AudioSources,
 * one per play. Start moves the entries into a hashtable keyed by name and picks the first source.
 * playSound then picks a clip, random for plain entries and in order for periodic ones, advances
 * the buffer and plays it. playSound(), stopSound and isAudioPlaying act only on the current
 * source.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour{

	public int soundManagerId = 0;

	public AudioSource audioSource;
	
	public AudioSource[] audioSourceBuffer = null;

	public soundClass[] enterSound;

	[System.Serializable]
	public class soundClass{
		public string soundName = "";

		public AudioClip[] sounds;

		public bool periodic = false;

		/// <summary>
		/// Seconds after the last play after which a periodic entry restarts at its first clip.
		/// </summary>
		public float breakPeriodAfter = 0;

		[HideInInspector]
		public float lastPeriodTime = 0;

		[HideInInspector]
		public int soundIndex = 0;

	}

	private Hashtable htSounds;

	private int audioBufferIndex = 0;

	public bool soundLocked = false;

	// Use this for initialization
	private void Start () {
		
		htSounds = new Hashtable();

		foreach (var entry in enterSound)
		{

			if (entry.soundName != string.Empty){

				// Entries with an empty name are skipped; a repeated name makes Hashtable.Add
				// throw.
				htSounds.Add(entry.soundName, entry);

			}

		}


		// From here on only htSounds is used.
		enterSound = null;

		if (audioSource == null){

			audioSource = audio;

		}


		audioBufferIndex = 0;


		if (audioSourceBuffer != null && audioSourceBuffer.Length > 0){

			setNextAudioSource();
		}
	}


	/// <summary>
	/// Round-robin: with 3 buffered sources the order is 0, 1, 2, 0.
	/// </summary>
	void setNextAudioSource(){

		audioSource = audioSourceBuffer[audioBufferIndex];
		

		audioBufferIndex++;

		if (audioBufferIndex >= audioSourceBuffer.Length){

			audioBufferIndex= 0;

		}
	}



	public void deleteSound(string sName){
		
		if (htSounds != null){
			
			if (htSounds.ContainsKey(sName)){
				
				
				htSounds.Remove(sName);
				
			}
		}
		
		return;
	}

	public void playSoundIfAllowed(string sName){

		// Checks only the current source, which with a buffer is the one used last.
		if(audioSource.isPlaying == false){
			playSound(sName);
		}
		return;
	}

	public bool playSound(string sName){
		if (htSounds != null){
			
			if (htSounds.ContainsKey(sName)){


				// A locked manager or a missing source skips playback but still returns true
				// below.
				if (audioSource && soundLocked == false){
						
					soundClass entry = htSounds[sName] as soundClass;


					int clipIndex = Random.Range (0, entry.sounds.Length);



					if (entry.periodic == false){

						// The random pick moves up by one and wraps to the first clip past the end.
						// For example, with 3 clips a pick of 2 becomes 0.
						if (entry.sounds.Length > 1){

							clipIndex++;


							if (clipIndex >= entry.sounds.Length){

								clipIndex = 0;

							}

						}





						if (audioSourceBuffer != null && audioSourceBuffer.Length > 0){

							setNextAudioSource();

						}	



						audioSource.clip = entry.sounds[clipIndex];
								
						audioSource.Play();
					}else{


						// Example: with breakPeriodAfter 2, a last play at 5.0 and a call at 7.5,
						// playback restarts at clip 0.
						if (Time.time > entry.lastPeriodTime + entry.breakPeriodAfter){


							entry.soundIndex = 0;

						}



						if (audioSourceBuffer != null && audioSourceBuffer.Length > 0){
							
							setNextAudioSource();
							
						}	

						audioSource.clip = entry.sounds[entry.soundIndex];
						
						audioSource.Play();

						entry.lastPeriodTime = Time.time;

				

						entry.soundIndex++;


						if (entry.soundIndex >= entry.sounds.Length){

							entry.soundIndex = 0;

						}

					}

				}

				return true;
				
			}
			
		}
		
		return false;
	}

	public void playSound(){
		if (audioSource){

			audioSource.Play();

		}
	}

	public void stopSound(){

		if (audioSource){
			
			audioSource.Stop();
			
		}

	}

	public bool isAudioPlaying(){
		if (audioSource){

			return audioSource.isPlaying;

		}

		return false;
	}


}
