/*
 * Starts and ends a dish-washing round by raising static onGameStart and onGameEnd events, which
 * the dirt, item, score, timer and game-over screen subscribe to. A round starts from the play
 * button and ends when the Timer reports that time is up. While enabled, this controller also
 * shows a banner ad.
 */
using UnityEngine;

public class DishWashingController : MonoBehaviour {
	public delegate void OnDishWashingGameStart();
	public delegate void OnDishWashingGameEnd();

	public static event OnDishWashingGameStart 	onGameStart;
	public static event OnDishWashingGameEnd	onGameEnd;
	public Score				score;
	public DishWashingItem		dishWashingItem;

	public void OnClickPlay() {
		GameStart();
	}

	void OnEnable() {
		AdController.SharedInstance().ShowAdmobBanner();
		Timer.onTimeComplete += Timer_onTimeComplete;
	}

	void OnDisable() {
		AdController.SharedInstance().HideAdmobBanner();
		Timer.onTimeComplete -= Timer_onTimeComplete;
	}

	void Timer_onTimeComplete () {
		GameEnd();
	}

	public void OnClickPainting() {
		// Loads the scene at build index 2.
		Application.LoadLevel(2);
	}

	/// <summary>
	/// Raising onGameStart first lets listeners reset (score zeroed, timer restarted, dirt
	/// accepting drags) before the first dish is set up and brought in.
	/// </summary>
	public void GameStart() {
		if(onGameStart != null) {
			onGameStart();
		}
		dishWashingItem.Init();
		StartCoroutine(dishWashingItem.AnimateInScreen());
	}

	public void GameEnd() {
		if(onGameEnd != null) {
			onGameEnd();
		}
	}
}
