/*
 * Swaps a face Image among four sprites as Dirt calls it: weeping when a dish is set up, happy
 * when a drag begins, smiling when a drag ends and laughing once the dish is washed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Face : MonoBehaviour {
	public Sprite	happyFace;
	public Sprite	smilingFace;
	public Sprite	weepingFace;
	public Sprite	laughingFace;

	private Image	image;

	void Awake() {
		image = GetComponent<Image>();
	}

	public void OnInit() {
		image.sprite = weepingFace;
	}

	public void OnDragBegin() {
		image.sprite = happyFace;
	}

	public void OnDragEnd() {
		image.sprite = smilingFace;
	}

	public void OnDishWashingComplete() {
		image.sprite = laughingFace;
	}
}
