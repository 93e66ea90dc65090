/*
 * Fills the hero soul tip from the localized format with the heroes' names joined by commas; with
 * no heroes, the label keeps its old text.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardDlg : MonoBehaviour {
	public UILabel heroSoulTipLabel;

	public void ShowHeroConvertToHeroSoulTip( List<Hero> heroes ) {
		if( heroes.Count > 0 ) {
			heroSoulTipLabel.text = string.Format( LocalizationTool.GetText( "hero_convert_to_soul" ),
												  string.Join( ", ", heroes.ConvertAll( hero => hero.NameText ) ) );
		}
	}
}
