/*
 * Keeps the round's score in a static field, shows it on this object's Text and tracks a best
 * score. The best label updates live as soon as the current score passes it, while PlayerPrefs is
 * written only when the round ends. Score resets on game start and rises by one for each washed
 * dish.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {
	/// <summary>
	/// Static, and read directly by GameOverScreen.
	/// </summary>
	public 	static int 		score;
	public	  Text			bestScoreLabel;
	private const string	PREFS_BEST_SCORE = "PREFS_BEST_SCORE";

	private Text 			scoreLabel;
	/// <summary>
	/// Best score as displayed; during a round it can run ahead of the saved value.
	/// </summary>
	private int 			bestScore;

	void Awake() {
		score = 0;
		scoreLabel = GetComponent<Text>();
	}

	void Start() {
		bestScore = getSavedBestScore();
		updateBestScoreLabel();
	}

	void OnEnable() {
		DishWashingController.onGameStart 		+= DishWashingController_onGameStart;
		DishWashingController.onGameEnd   		+= DishWashingController_onGameEnd;
		Dirt.onDishWashComplete 				+= Dirt_onDishWashComplete;
	}

	void OnDisable() {
		DishWashingController.onGameStart 		-= DishWashingController_onGameStart;
		DishWashingController.onGameEnd   		-= DishWashingController_onGameEnd;
		Dirt.onDishWashComplete 				-= Dirt_onDishWashComplete;
	}

	void Dirt_onDishWashComplete () {
		score ++;
		updateScoreLabel();
	}

	void DishWashingController_onGameStart () {
		score = 0;
		updateScoreLabel();
	}

	void DishWashingController_onGameEnd () {
		// Reads the stored value rather than the field, because updateScoreLabel may already have
		// raised the field to score. With 7 stored, a score of 9 saves 9 and a score of 5 saves
		// nothing.
		int bestScore = getSavedBestScore();
		if(bestScore < score) {
			PlayerPrefs.SetInt(PREFS_BEST_SCORE, score);
		}
	}

	void updateScoreLabel() {
		// Concatenating with an empty string turns the int into text.
		scoreLabel.text = string.Empty + score;
		if(score > bestScore) {
			bestScore = score;
			updateBestScoreLabel();
		}
	}

	void updateBestScoreLabel() {
		bestScoreLabel.text = "Best: " + bestScore;
	}

	static public int getSavedBestScore () {
		return PlayerPrefs.GetInt(PREFS_BEST_SCORE, 0);
	}
}
