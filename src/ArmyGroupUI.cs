/*
 * On Start, it adds one label per soldier type under this object, showing the type's id and
 * current population, and keeps the labels in ArmyItemList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmyGroupUI : MonoBehaviour {
	public List<UILabel> ArmyItemList = new List<UILabel>();

	void Start() {
		foreach( KeyValuePair<SoldierId, Soldier> soldier in GameSystem.Soldiers ) {
			UILabel item = new GameObject( soldier.Key.ToString() ).AddComponent<UILabel>();
			item.transform.parent = transform;
			item.text = soldier.Key + " " + soldier.Value.PopulationCount;
			ArmyItemList.Add( item );
		}
	}
}
