/*
 * On Start, it adds one named child per gained hero to the grid and repositions it;
 * GetFirstGainedHeroItem returns the grid's first child.
 */
using UnityEngine;

public class HeroUI : MonoBehaviour {
	public UIGrid heroGrid;

	void Start() {
		foreach( Hero hero in GameSystem.Heros.Values ) {
			if( hero.Gained ) {
				new GameObject( hero.NameText ).transform.parent = heroGrid.transform;
			}
		}
		heroGrid.Reposition();
	}

	public GameObject GetFirstGainedHeroItem() {
		return heroGrid.transform.GetChild( 0 ).gameObject;
	}
}
