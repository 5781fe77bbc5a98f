/*
 * Models the dirt layer on a dish in the washing game. Init picks a random plate or cup dirt
 * sprite, makes it opaque and sizes it to the screen, and each OnDrag call while a game runs fades
 * it further. When the alpha drops below zero the dish counts as washed: the face turns to
 * laughing, dragging stops having effect, and the static onDishWashComplete event fires for the
 * item, score and timer. DishWashingController's start and end events toggle whether dragging does
 * anything, and the Face mirrors each drag stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dirt : MonoBehaviour {
	public delegate void OnDishWashComplete();
	public static event OnDishWashComplete onDishWashComplete;

	public Face 				face;
	public Constants.DishWashingItemType itemType;
	private ParticleSystem 		particles;
	private Image 				image;
	private bool 				isDragActive;
	private bool 				isPlayingGame;

	public  Sprite[]			plateDirts;
	public	Sprite[]			cupDirts;

	void Awake() {
		image 	  = GetComponent<Image>();
		// Expects a child named Particles carrying a ParticleSystem; it stays hidden until a drag
		// begins.
		particles = transform.FindChild("Particles").GetComponent<ParticleSystem>();
		particles.gameObject.SetActive(false);
	}

	void OnEnable() {
		DishWashingController.onGameStart += DishWashingController_onGameStart;
		DishWashingController.onGameEnd   += DishWashingController_onGameEnd;
	}

	void OnDisable() {
		DishWashingController.onGameStart -= DishWashingController_onGameStart;
		DishWashingController.onGameEnd   -= DishWashingController_onGameEnd;
	}

	void DishWashingController_onGameStart () {
		isPlayingGame = true;
	}

	void DishWashingController_onGameEnd () {
		isPlayingGame = false;
	}

	public void Init(Constants.DishWashingItemType itemType) {
		this.itemType = itemType;

		image.sprite = getRandomDirtSprite();

		Color color = image.color;
		color.a     = 1.0f;
		image.color = color;
		// SetNativeSize restores the sprite's pixel size first, which is then scaled by
		// Constants.getAdjustedScreenRect.
		image.SetNativeSize();
		image.rectTransform.sizeDelta = Constants.getAdjustedScreenRect(image.rectTransform.sizeDelta);

		// Re-arms washing for the new dish; OnDrag clears this once the dirt is gone.
		isDragActive = true;
		face.OnInit();
	}

	Sprite getRandomDirtSprite() {
		Sprite[] sprites = plateDirts;
		if(itemType == Constants.DishWashingItemType.CUP)
			sprites = cupDirts;
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// drawn.
		int randomIndex = Random.Range(0, sprites.Length);
		return sprites[randomIndex];
	}

	public void OnDrag() {
		if(isDragActive && isPlayingGame) {
			Color color = image.color;
			// Alpha falls by 0.3 per second of frame time across calls, so starting from 1 it
			// takes about 3.3 seconds of dragging to go below zero.
			color.a    -= 0.3f * Time.deltaTime;

			image.color = color;

			// Clearing isDragActive means this completion branch runs once per dish until Init
			// re-arms it.
			if(color.a < 0) {
				particles.gameObject.SetActive(false);
				face.OnDishWashingComplete();
				isDragActive = false;
				if(onDishWashComplete != null) {
					onDishWashComplete();
				}
				SoundController.PlayCleanAndApplauseFX();
			}else{
				particles.gameObject.SetActive(true);
			}
		}
	}

	public void BeginDrag() {
		particles.gameObject.SetActive(true);
		if(isDragActive) {
			face.OnDragBegin();
		}
		// Starts the scrubbing sound after 0.1 s and then every 1.25 s; EndDrag cancels it by the
		// same method name.
		InvokeRepeating("PlayChunChunSound", 0.1f, 1.25f);
	}

	public void EndDrag() {
		particles.gameObject.SetActive(false);
		if(isDragActive) {
			face.OnDragEnd();
		}
		CancelInvoke("PlayChunChunSound");
	}

	void PlayChunChunSound () {
		// Stays silent once the dish is washed, even if the drag continues.
		if(isDragActive) {
			SoundController.PlayChunChunFX();
		}
	}
}
