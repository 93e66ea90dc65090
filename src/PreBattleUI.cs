/*
 * Stores the battle type and the given enemy hero and army arrays as references.
 */
using SimpleJson;
using UnityEngine;

public class PreBattleUI : MonoBehaviour {
	public BattleType BattleType;
	public JsonArray enemyHeroArmy;
	public JsonArray enemyArmys;

	public void AddEnemyHeroAndArmys( JsonArray heroArmy, JsonArray armys ) {
		enemyHeroArmy = heroArmy;
		enemyArmys = armys;
	}
}
