/*
 * Plays one-shot clips on one AudioSource: a button clip picked by array index, a UI clip indexed
 * by the UISound value, and the right or wrong answer clip.
 */
using UnityEngine;

public enum UISound {
	Replay,
}

public class AudioManager : Singleton<AudioManager> {
	public AudioClip[] buttonSounds;
	public AudioClip[] uiSounds; // One for each UISound.
	public AudioClip correctResponse;
	public AudioClip wrongResponse;
	[Header("References")]
	public AudioSource audioSource;

	public void ButtonSound(int index) {
		audioSource.PlayOneShot(buttonSounds[index]);
	}

	public void PlayUI(UISound sound) {
		audioSource.PlayOneShot(uiSounds[(int)sound]);
	}

	public void PlayQuestionResponse(bool correct) {
		audioSource.PlayOneShot(correct ? correctResponse : wrongResponse);
	}
}
