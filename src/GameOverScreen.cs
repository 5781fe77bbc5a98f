/*
 * Shows the results panel when a round ends. It fills the score and best-score labels, slides in
 * its tween-driven pieces one after another, then makes the play-again button pulse and requests a
 * fullscreen ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour {
	public TweenPosition[] 				tweenAnimations;
	public Text							scoreLabel;
	public Text							bestScoreLabel;
	public GameObject					playAgainButton;
	public GameObject					paintingButton;
	
	void OnEnable() {
		DishWashingController.onGameEnd += DishWashingController_onGameEnd;	
	}
	
	void OnDisable() {
		DishWashingController.onGameEnd -= DishWashingController_onGameEnd;
	}
	
	void DishWashingController_onGameEnd () {
		ShowMyself();
		SoundController.PlayApplauseFX();
	}
	
	public void ShowMyself() {
		// Reads the static Score.score and the best score stored in PlayerPrefs.
		scoreLabel.text = "Score : " + Score.score;
		bestScoreLabel.text = "Best Score : " + Score.getSavedBestScore();
		float delay = 0.5f;
		float delayBetween = 0.25f;
		// Staggers starts by 0.25 s from 0.5 s; with three tweens the delays are 0.5, 0.75 and
		// 1.0, and delay ends at 1.25.
		foreach(TweenPosition tween in tweenAnimations) {
			tween.delay    = delay;
			tween.duration = 0.5f;
			tween.PlayForward();
			delay         += delayBetween;
		}

		// The blink starts one second after the last slot, which is 2.25 s in the three-tween
		// case.
		Invoke("BlinkPlayAgain", delay + 1);
		paintingButton.SetActive(false);
	}

	public void BlinkPlayAgain () {
		// Swings alpha back and forth between 0.1 and 1 over 1.2 s with ease-out.
		TweenAlpha tween = TweenAlpha.Begin(playAgainButton, 1.2f, 1.0f);
		tween.from   	 = 0.1f;
		tween.method  	 = UITweener.Method.EaseOut;
		tween.style 	 = UITweener.Style.PingPong;
		AdController.SharedInstance().ShowBestFullscreenAd();
	}

	public void HideMyself() {
		gameObject.SetActive(false);
	}
}
