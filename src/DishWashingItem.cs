/*
 * Controls the dish that rises into view, gets washed and leaves. Init picks plate or cup at
 * random, sets a matching sprite and passes the type to its Dirt. AnimateInScreen tweens the dish
 * up and raises onAnimatingIn. When Dirt reports a washed dish, AnimateOutScreen sends it off the
 * top, and OnAnimateOutScreen puts it back below and brings in a fresh dish. At game end the dish
 * leaves and fades without returning.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DishWashingItem : MonoBehaviour {
	public delegate void OnAnimatingIn ();
	public static event OnAnimatingIn onAnimatingIn;
	public	Constants.DishWashingItemType	itemType;
	private Image							image;
	public  TweenPosition					tweenPositionIn;
	public  TweenPosition					tweenPositionOut;
	public	Dirt							dirt;
	public  float							delayBetweenAnimationSwitch = 0.1f;
	/// <summary>
	/// Decides whether the next OnAnimateOutScreen call brings in another dish: set on a wash,
	/// cleared on game end and after each re-entry.
	/// </summary>
	private	bool							AnimatingInAgain = true;

	public	Sprite[]						plateSprites;
	public	Sprite[]						cupSprites;

	void Awake() {
		image 		     = GetComponent<Image>();
	}

	void OnEnable() {
		Dirt.onDishWashComplete 				+= Dirt_onDishWashComplete;
		DishWashingController.onGameEnd			+= DishWashingController_onGameEnd;
	}

	void OnDisable() {
		Dirt.onDishWashComplete 				-= Dirt_onDishWashComplete;
		DishWashingController.onGameEnd			-= DishWashingController_onGameEnd;
	}

	void Dirt_onDishWashComplete () {
		AnimatingInAgain = true;
		AnimateOutScreen();
	}

	void DishWashingController_onGameEnd () {
		AnimatingInAgain = false;
		AnimateOutScreen();
		// Fades this object's alpha to zero over 1.5 s while it leaves.
		TweenAlpha.Begin(gameObject, 1.5f, 0);
	}

	public void Init() {
		itemType = getRandomDishWashingItemType();
		image.sprite = getRandomDishWashingItemSprite();

		dirt.Init(itemType);
	}

	public IEnumerator AnimateInScreen () {
		// Waits delayBetweenAnimationSwitch (0.1 s by default) before the tween starts.
		yield return new WaitForSeconds(delayBetweenAnimationSwitch);

		Vector2 to = tweenPositionIn.to;
		// The target y scales with the screen ratio, for example about 843 at a ratio of 1.067,
		// while the start is a fixed -700.
		to.y = 790.00f * Constants.getAdjustedScreenRatio();
		tweenPositionIn.to = to;

		Vector2 from = tweenPositionIn.from;
		from.y = -700.0f;
		tweenPositionIn.from = from;

		tweenPositionIn.ResetAndPlayForward();

		// Fired as the tween begins; the Timer uses it to resume counting.
		if(onAnimatingIn != null) {
			onAnimatingIn();
		}

		SoundController.PlayFX(SoundController.SharedController().AppearFromWaterSound);
	}

	public void AnimateOutScreen() {
		Vector2 to = tweenPositionOut.to;
		// The exit target is a fixed y of 1700; only y is changed, so x keeps the tween's
		// configured value.
		to.y = 1700f;
		tweenPositionOut.to = to;

		// Leaves from the in-target, whose y already carries the screen ratio from AnimateInScreen.
		Vector2 from = tweenPositionIn.to;
		tweenPositionOut.from = from;

		tweenPositionOut.ResetAndPlayForward();
	}

	public void OnAnimateOutScreen() {
		// Resets to the same y of -700 that AnimateInScreen starts from.
		transform.localPosition = new Vector3(0, -700f, 0);
		if(AnimatingInAgain) {
			Init();
			StartCoroutine(AnimateInScreen());
			// Cleared after starting re-entry, so a repeated call does nothing until the next
			// wash.
			AnimatingInAgain = false;
		}
	}

	Constants.DishWashingItemType getRandomDishWashingItemType () {
		// Draws 0 or 1, since the upper bound of 2 is excluded; 0 gives PLATE and any other value
		// gives CUP.
		int index = Random.Range(0, Constants.TOTAL_DISH_WASHING_ITEM_TYPES);
		return (index == 0) ? Constants.DishWashingItemType.PLATE : Constants.DishWashingItemType.CUP;
	}

	Sprite getRandomDishWashingItemSprite () {
		Sprite[] sprites = plateSprites;
		if(itemType == Constants.DishWashingItemType.CUP)
			sprites = cupSprites;
		int randomIndex = Random.Range(0, sprites.Length);

		return sprites[randomIndex];
	}

}
