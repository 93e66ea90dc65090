using UnityEngine;

/// <summary>
/// Plays the game's sounds from Resources/Sound; a step without a voice file stays silent.
/// </summary>
public class SoundSystem {
	public static SoundSystem Instance = new SoundSystem();
	AudioSource audioSource = new GameObject( "SoundSystem" ).AddComponent<AudioSource>();

	public void PlayUISFX( sfxClipName clipName ) {
		Play( "Sound/" + clipName );
	}

	public void PlayNPCSound( int stepId ) {
		Play( "Sound/NPC/" + stepId );
	}

	void Play( string path ) {
		AudioClip clip = Resources.Load( path ) as AudioClip;
		if( clip != null ) {
			audioSource.PlayOneShot( clip );
		}
	}
}
