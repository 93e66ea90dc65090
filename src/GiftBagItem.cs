using UnityEngine;

/// <summary>
/// One reward row of the shop panel (prefab Prefab/GiftBagItem).
/// </summary>
public class GiftBagItem : MonoBehaviour {
	public UILabel nameLabel;
	public UILabel countLabel;

	public void Init( int id, ItemType type, int count ) {
		nameLabel.text = ItemHelper.GetItemName( type, id );
		countLabel.text = "x" + count;
	}
}
