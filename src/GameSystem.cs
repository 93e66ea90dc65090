using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's start, and its heroes and soldiers.
/// </summary>
public class GameSystem : MonoBehaviour {
	public static GameSystem Instance;
	// Every hero of Data/Hero, HeroId.Unknow included; Gained marks the player's own.
	public static Dictionary<HeroId, Hero> Heros = DataManager.GetTable( "Hero" ).ToDictionary(
		row => (HeroId)int.Parse( row[0] ), row => new Hero( (HeroId)int.Parse( row[0] ), 1, row[3] == "1" ) );
	public static Dictionary<SoldierId, Soldier> Soldiers = Enum.GetValues( typeof( SoldierId ) ).Cast<SoldierId>().ToDictionary( id => id, id => new Soldier() );
	// The soldiers the player takes into a normal battle.
	public static Dictionary<SoldierId, int> normalPkSoldiers = new Dictionary<SoldierId, int> { { SoldierId.MinBing, 1 } };
	public Camera mainCamera;

	void Awake() {
		Instance = this;
	}

	// Runs after the screens' own Start, since the scene is built with them first.
	void Start() {
		UISystem.Instance.giftBagUI.Init();
		UISystem.Instance.tutorialUI.Init();
		UISystem.Instance.tutorialUI.StartTutorial();
	}
}
