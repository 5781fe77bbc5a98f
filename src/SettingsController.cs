/*
 * Runs a settings button that fans out replay, home and sound buttons. Each settings click flips
 * the menu open or closed through their TweenRotation and TweenPosition components, and any choice
 * in the menu closes it. The sound toggle is seeded from SoundController's mute state at Start and
 * pushed back to SoundController when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {
	public GameObject 	settingsGO;
	public GameObject 	replayGO;
	public GameObject 	homeGO;
	public GameObject 	soundGO;
	
	private bool isMenuOpen;
	
	void Start() {
		InitSound();
	}
	
	public void OnClickSettings() {
		SoundController.PlayTapFX();

		// isMenuOpen is flipped after the tweens are started, so it records the state just
		// entered.
		if(isMenuOpen) {
			CloseSettingsMenu();
		}else{
			OpenSettingsMenu();
		}
		isMenuOpen = !isMenuOpen;
	}
	
	public void OnClickSound() {
		CloseSettingsMenu();
		isMenuOpen = false;
		// Passes the Toggle's isOn value at the moment this runs on to SoundController.
		toggleSound(soundGO.GetComponent<Toggle>().isOn);
		SoundController.PlayTapFX();
		
	}
	
	public void OnClickReplay() {
		SoundController.PlayTapFX();
		CloseSettingsMenu();
		isMenuOpen = false;
	}
	
	public void OnClickHome() {
		SoundController.PlayTapFX();
		CloseSettingsMenu();
		isMenuOpen = false;
		AdController.SharedInstance().ShowBestFullscreenAd();
	}
		
	/// <summary>
	/// The settings button itself only rotates; the other three both rotate and move.
	/// </summary>
	public void OpenSettingsMenu() {
		settingsGO.GetComponent<TweenRotation>().PlayForward();
		replayGO.GetComponent<TweenRotation>().PlayForward();
		homeGO.GetComponent<TweenRotation>().PlayForward();
		soundGO.GetComponent<TweenRotation>().PlayForward();
		
		replayGO.GetComponent<TweenPosition>().PlayForward();
		homeGO.GetComponent<TweenPosition>().PlayForward();
		soundGO.GetComponent<TweenPosition>().PlayForward();
	}

	public void CloseSettingsMenu() {
		settingsGO.GetComponent<TweenRotation>().PlayReverse();
		replayGO.GetComponent<TweenRotation>().PlayReverse();
		homeGO.GetComponent<TweenRotation>().PlayReverse();
		soundGO.GetComponent<TweenRotation>().PlayReverse();
		
		replayGO.GetComponent<TweenPosition>().PlayReverse();
		homeGO.GetComponent<TweenPosition>().PlayReverse();
		soundGO.GetComponent<TweenPosition>().PlayReverse();
	}

	void InitSound() {
		// Toggle on means sound on, the inverse of isMute.
		bool soundState = !SoundController.SharedController().isMute;
		soundGO.GetComponent<Toggle>().isOn = soundState;
	}
	
	void toggleSound(bool isEnabled) {
		SoundController.toggleSound(isEnabled);
	}
	
}
