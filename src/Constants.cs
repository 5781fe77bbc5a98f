/// <summary>
/// Holds game-wide constants and shared static state: counts, per-type lookup tables for the
/// dress-up and dish-washing items, and helpers that scale sizes by how the current screen's
/// height-to-width ratio compares with a fixed base ratio.
/// </summary>
public static class Constants {
	public const int TOTAL_DRESSUP_ITEM_TYPES = 5;
	public const int TOTAL_DISH_WASHING_ITEM_TYPES = 2;
	public const int DISHWASHING_GAME_TIME = 40;
	public const int DISHES_TO_UNLOCK_ITEM = 10;
	
	/// <summary>
	/// The enum order sets the index into every per-type array below: DRESS 0, EYES 1, GLASSES 2,
	/// HAIRS 3, SHOES 4.
	/// </summary>
	public enum DressUpItemType {
		DRESS,
		EYES,
		GLASSES,
		HAIRS,
		SHOES,
	};
	
	/// <summary>
	/// Five entries each, one per DressUpItemType; for example, HAIRS (index 3) has 7 images of 553
	/// by 642.
	/// </summary>
	static public int[] DRESSUP_ITEM_IMAGE_HEIGHTS = { 347, 	60,  60, 	642, 	309 };
	static public int[] DRESSUP_ITEM_IMAGE_WIDTH   = { 392, 	60,  60,	553,	408 };
	static public int[] DRESSUP_ITEM_TOTAL_IMAGES  = { 10,  	6,   3,   	7, 		9 };
	static public int[] GRID_SPACING			   = { 40,   40,  80,	5,		40 };
	static public float[] GRID_ITEM_LOCK_SCALE	   = { 0.9f, 0.5f, 0.5f, 0.5f, 0.5f };
	/// <summary>
	/// Latest chosen image index per dress-up type, written by Character.changeDressUpItem.
	/// </summary>
	static public int[] selectedDressUpImageIndices = new int[TOTAL_DRESSUP_ITEM_TYPES];
	
	public enum DishWashingItemType {
		PLATE,
		CUP
	};
	
	static public int[] DISHWASHING_ITEM_TOTAL_IMAGES = { 5, 3, };
	static public int[] DISHWASHING_ITEM_TOTAL_DIRT_IMAGES = { 3, 3, };

	/// <summary>
	/// On a 1920-high, 1080-wide screen, 1920/1080 ≈ 1.778 divided by about 1.667 gives roughly
	/// 1.067; a screen at exactly the base ratio gives 1.
	/// </summary>
	static public float getAdjustedScreenRatio() {
		float baseRatio   = 1.66666666666666666666666666666666666f;
		float screenRatio = (float)UnityEngine.Screen.height/(float)UnityEngine.Screen.width;

		return screenRatio/baseRatio;
	}

	/// <summary>
	/// Multiplies both components by that ratio, so 100 by 50 becomes about 106.7 by 53.3 on the
	/// screen above.
	/// </summary>
	static public UnityEngine.Vector2 getAdjustedScreenRect(UnityEngine.Vector2 rect) {
		float adjustedScreenRatio = getAdjustedScreenRatio();
		rect.x = rect.x * adjustedScreenRatio;
		rect.y = rect.y * adjustedScreenRatio;

		return rect;
	}
}
