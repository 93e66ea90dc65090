/*
 * Fills the battle page: BattleFieldPrepare sets both names and shows the page, ShowArmy toggles
 * the first slots' icons, and InitMyArmys writes the player's battle armies into the slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleUI : BaseUI {
	public UILabel myNameLabel;
	public UILabel enemyNameLabel;
	public PreBattleArmyItem[] preBattleArmyItems;

	public void BattleFieldPrepare( int uid, int headIconId, int enemyHeadIconId, string myName, string enemyName ) {
		myNameLabel.text = myName;
		enemyNameLabel.text = enemyName;
		SetPageVisible( true );
	}

	/// <summary>
	/// Shows or hides the icons of the first slotCount army slots.
	/// </summary>
	public void ShowArmy( bool mine, SoldierId soldierId, bool visible, int slotCount ) {
		for( int i = 0; i < slotCount; i++ ) {
			preBattleArmyItems[i].armyIcon.gameObject.SetActive( visible );
		}
	}

	public void InitMyArmys() {
		int slot = 0;
		// Each entry takes the next slot in dictionary order, so preBattleArmyItems needs at least
		// as many slots as entries. A label reads, for example, "MinBing 0 (0 heroes)".
		foreach( KeyValuePair<SoldierId, int> army in GameSystem.normalPkSoldiers ) {
			Soldier soldier = GameSystem.Soldiers[army.Key];
			preBattleArmyItems[slot++].armyLabel.text = string.Format( "{0} {1} ({2} heroes)", army.Key, soldier.PopulationCount,
																	   soldier.InvadeSoldierStorage.heroes.Count );
		}
	}
}
