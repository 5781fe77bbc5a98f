/*
 * Counts a dish-washing round down from Constants.DISHWASHING_GAME_TIME seconds and shows the
 * remaining time on two labels. The count starts on game start, pauses when a dish is washed and
 * resumes when the next dish animates in. At zero it stops and raises the static onTimeComplete
 * event, which DishWashingController turns into game end.
 */
using UnityEngine;
using System.Globalization;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	private const string TIME_SCHEDULER_NAME = "timeScheduler";

	public Text minuteLabel;
	public Text secondsLabel;

	private float timeRemaining;
	/// <summary>
	/// Gates the countdown; pause and resume only flip this flag and leave the scheduled invoke
	/// running.
	/// </summary>
	public	  bool isRunning = true;

	public delegate void OnComplete();

	public static event OnComplete onTimeComplete;

	void OnEnable() {
		Dirt.onDishWashComplete 				+= Dirt_onDishWashComplete;
		DishWashingItem.onAnimatingIn			+= DishWashingItem_onAnimatingIn;
		DishWashingController.onGameStart		+= DishWashingController_onGameStart;
	}

	void OnDisable() {
		Dirt.onDishWashComplete 				-= Dirt_onDishWashComplete;
		DishWashingItem.onAnimatingIn			-= DishWashingItem_onAnimatingIn;
		DishWashingController.onGameStart		-= DishWashingController_onGameStart;
	}

	void Dirt_onDishWashComplete () {
		pauseTimer();
	}

	void DishWashingItem_onAnimatingIn () {
		resumeTimer();
	}

	void DishWashingController_onGameStart () {
		startTimer();
	}

	public void startTimer() {
		timeRemaining = Constants.DISHWASHING_GAME_TIME;
		isRunning = true;
		// Schedules timeScheduler by name after one second, then about 30 times a second.
		InvokeRepeating(TIME_SCHEDULER_NAME, 1, 1f / 30f);
	}

	public void resumeTimer () {
		isRunning = true;
	}

	public void pauseTimer () {
		isRunning = false;
	}

	void Update () {
		// Invariant culture keeps the decimal point a period for the split; for example, 7.456
		// formats as 07.46, giving 07 and 46, and 40 gives 40.00.
		string time = string.Format(CultureInfo.InvariantCulture, "{0:00.00}", timeRemaining);
		string[] t = time.Split(new char[] { '.' });
		minuteLabel.text = t [0];
		secondsLabel.text = t [1];
	}

	void timeScheduler() {
		if(isRunning) {
			// Subtracts 0.9 times the frame delta on each call.
			timeRemaining -= (Time.deltaTime * 0.9f);
			// Clamping to zero and cancelling the invoke end the countdown, so the event fires
			// once per startTimer.
			if(timeRemaining < 0) {
				timeRemaining = 0;
				CancelInvoke(TIME_SCHEDULER_NAME);
				pauseTimer ();
				if(onTimeComplete != null) {
					onTimeComplete();
				}
			}
		}
	}

	/// <summary>
	/// Assignment replaces every existing subscriber, including DishWashingController's handler,
	/// with the given callback.
	/// </summary>
	public static void SetOnTimeCompleted(OnComplete callback) {
		onTimeComplete = callback;
	}
}
