/*
 * Drives a dress-up screen. When a DressUpItem is picked, changeDressUpItem records its index in
 * the shared Constants.selectedDressUpImageIndices, swaps the matching body-part Image to the
 * sprite that GetDressUpSprite looks up, and plays that part's particle burst and sound. It also
 * stops the animation on the part's grid button and remembers which item types have been chosen.
 * Once every one of the Constants.TOTAL_DRESSUP_ITEM_TYPES types has been picked at least once,
 * showMoveForwardButton reveals and nudges the forward button, plays a voice clip and requests a
 * fullscreen ad.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Character : MonoBehaviour 
{	
	/// <summary>
	/// One Image per body part; changeDressUpItem writes the chosen sprite into the one matching
	/// the item's type.
	/// </summary>
	public Image 			dressSprite;
	public Image 			shoesSprite;
	public Image 			glassesSprite;
	public Image 			eyesSprite;
	public Image 			hairsSprite;
	/// <summary>
	/// Per-part effects; changeDressUpItem also plays the AudioSource it fetches from the same
	/// object as each one.
	/// </summary>
	public ParticleSystem 	dressParticleSystem;
	public ParticleSystem 	shoesParticleSystem;
	public ParticleSystem 	glassesParticleSystem;
	public ParticleSystem 	eyesParticleSystem;
	public ParticleSystem 	hairsParticleSystem;
	/// <summary>
	/// Sprite pools indexed by DressUpItem.itemIndex; GetDressUpSprite reads from the pool matching
	/// the item type.
	/// </summary>
	public Sprite[] 		dresses = null;
	public Sprite[] 		shoes 	= null;
	public Sprite[] 		glasses = null;
	public Sprite[] 		eyes 	= null;
	public Sprite[] 		hairs 	= null;
	/// <summary>
	/// Grid buttons whose Animator is switched off and whose scale is reset to one once their part
	/// has been dressed.
	/// </summary>
	public Transform		dressGridButton;
	public Transform		shoesGridButton;
	public Transform		glassesGridButton;
	public Transform		eyesGridButton;
	public Transform		hairsGridButton;
	public GameObject		forwardButton;

	/// <summary>
	/// Distinct item types picked so far. The Contains check keeps each type listed at most once,
	/// so Count reaches 5 only after all five enum values have been chosen.
	/// </summary>
	private List<Constants.DressUpItemType> completedDressupItems = new List<Constants.DressUpItemType>(Constants.TOTAL_DRESSUP_ITEM_TYPES);
	
	public void changeDressUpItem(DressUpItem item) 
	{
		// Stores the choice in the static array at the slot for the item's enum value; for
		// example, SHOES writes slot 4.
		Constants.selectedDressUpImageIndices[(int)item.itemType] = item.itemIndex;
		ParticleSystem particleSystem = null;
		Transform gridButton = null;

		switch (item.itemType) 
		{
			case Constants.DressUpItemType.DRESS:
				dressSprite.sprite = GetDressUpSprite(item);
				particleSystem = dressParticleSystem;
				gridButton = dressGridButton;
				break;
			case Constants.DressUpItemType.EYES:
				eyesSprite.sprite = GetDressUpSprite(item);
				particleSystem = eyesParticleSystem;
				gridButton = eyesGridButton;
				break;
			case Constants.DressUpItemType.GLASSES:
				glassesSprite.sprite = GetDressUpSprite(item);
				particleSystem = glassesParticleSystem;
				gridButton = glassesGridButton;
				break;
			case Constants.DressUpItemType.HAIRS:
				hairsSprite.sprite = GetDressUpSprite(item);
				particleSystem = hairsParticleSystem;
				gridButton = hairsGridButton;
				break;
			case Constants.DressUpItemType.SHOES:
				shoesSprite.sprite = GetDressUpSprite(item);
				particleSystem = shoesParticleSystem;
				gridButton = shoesGridButton;
				break;
			default:
				break;
		}

		// Play(true) also plays any child particle systems.
		particleSystem.Play(true);
		particleSystem.GetComponent<AudioSource>().Play();
		// Disabling the Animator stops its animation, and setting localScale to one undoes any
		// scale it left partway through.
		gridButton.GetComponent<Animator>().enabled = false;
		gridButton.localScale = Vector3.one;
		if(!completedDressupItems.Contains(item.itemType)) {
			completedDressupItems.Add(item.itemType);
		}

		// The fifth distinct type triggers the button. Because of the activeSelf check, later
		// picks do not show it again once it is visible.
		if(!forwardButton.activeSelf && completedDressupItems.Count >= Constants.TOTAL_DRESSUP_ITEM_TYPES) {
			showMoveForwardButton();
		}

		SoundController.PlayFeedBackFX();
	}
	
	/// <summary>
	/// Activates the forward button and sets its TweenPosition to run from the current local
	/// position to 15 units further right.
	/// </summary>
	void showMoveForwardButton () {
		SoundController.PlayFX(SoundController.SharedController().ThankYouImReady);
		AdController.SharedInstance().ShowBestFullscreenAd();
		forwardButton.SetActive(true);
		TweenPosition position = forwardButton.GetComponent<TweenPosition>();
		Vector3 from = forwardButton.transform.localPosition;
		position.from = from;
		// Vector3 is a struct, so changing x after assigning position.from leaves the stored start
		// point unchanged.
		from.x += 15;
		position.to = from;
		position.enabled = true;
	}

	/// <summary>
	/// Returns the sprite at itemIndex in the pool for the item's type. The index must lie within
	/// that array, and a type not listed in the switch yields null.
	/// </summary>
	public Sprite GetDressUpSprite (DressUpItem item) {
		Sprite sprite = null;
		switch (item.itemType) {
			case Constants.DressUpItemType.DRESS:
				sprite = dresses[item.itemIndex];
				break;
			case Constants.DressUpItemType.EYES:
				sprite = eyes[item.itemIndex];
				break;
			case Constants.DressUpItemType.GLASSES:
				sprite = glasses[item.itemIndex];
				break;
			case Constants.DressUpItemType.HAIRS:
				sprite = hairs[item.itemIndex];
				break;
			case Constants.DressUpItemType.SHOES:
				sprite = shoes[item.itemIndex];
				break;
			default:
				break;
		}
		return sprite;
	}
}
