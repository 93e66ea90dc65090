/*
 * One army slot of the pre-battle list: its icon and its label.
 */
using UnityEngine;

public class PreBattleArmyItem : MonoBehaviour {
	public UISprite armyIcon;
	public UILabel armyLabel;
}
