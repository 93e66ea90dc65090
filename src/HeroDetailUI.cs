/*
 * On Start, it adds one child object per gained hero, named after the hero and in GameSystem.Heros
 * order, and records its HeroDetailItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroDetailUI : MonoBehaviour {
	public List<HeroDetailItem> HeroDetailItemList = new List<HeroDetailItem>();

	void Start() {
		foreach( Hero hero in GameSystem.Heros.Values ) {
			if( hero.Gained ) {
				GameObject item = new GameObject( hero.NameText );
				item.transform.parent = transform;
				HeroDetailItemList.Add( item.AddComponent<HeroDetailItem>() );
			}
		}
	}
}
