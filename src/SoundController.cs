using UnityEngine;

/// <summary>
/// The game's sound player, held once by the menu scene. Clips play through its AudioSource unless
/// the sound is muted in the settings; that choice is kept in PlayerPrefs.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundController : MonoBehaviour {
	private const string PREFS_IS_MUTE = "PREFS_IS_MUTE";
	private static SoundController sharedController;

	public AudioClip	ThankYouImReady;
	public AudioClip	AppearFromWaterSound;
	public AudioClip	MoreFunSound;
	public AudioClip	LoveYouSound;
	public AudioClip	TapSound;
	public AudioClip	FeedBackSound;
	public AudioClip	ChunChunSound;
	public AudioClip	CleanSound;
	public AudioClip	ApplauseSound;
	public bool			isMute;

	private AudioSource	audioSource;

	void Awake() {
		sharedController = this;
		audioSource = GetComponent<AudioSource>();
		isMute = PlayerPrefs.GetInt(PREFS_IS_MUTE, 0) == 1;
	}

	public static SoundController SharedController() {
		return sharedController;
	}

	public static void PlayFX(AudioClip clip) {
		if(!sharedController.isMute) {
			sharedController.audioSource.clip = clip;
			sharedController.audioSource.Play();
		}
	}

	public static void PlayTapFX() {
		PlayFX(sharedController.TapSound);
	}

	public static void PlayFeedBackFX() {
		PlayFX(sharedController.FeedBackSound);
	}

	public static void PlayChunChunFX() {
		PlayFX(sharedController.ChunChunSound);
	}

	public static void PlayApplauseFX() {
		PlayFX(sharedController.ApplauseSound);
	}

	public static void PlayCleanAndApplauseFX() {
		PlayFX(sharedController.CleanSound);
		PlayApplauseFX();
	}

	/// <summary>
	/// The settings toggle shows "sound on", so isMute is its inverse.
	/// </summary>
	public static void toggleSound(bool isEnabled) {
		sharedController.isMute = !isEnabled;
		PlayerPrefs.SetInt(PREFS_IS_MUTE, sharedController.isMute ? 1 : 0);
	}
}
