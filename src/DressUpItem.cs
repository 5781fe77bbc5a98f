/*
 * Data component tagging a selectable item with its type, its index in that type's sprite pool and
 * a lock flag.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class DressUpItem : MonoBehaviour {
	public int 						itemIndex;
	public Constants.DressUpItemType itemType;
	public bool 					isLocked;
}
