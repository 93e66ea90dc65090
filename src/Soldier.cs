/*
 * A soldier type: its population is capped by a maximum that the tutorial can lift and restore,
 * and its leading heroes are held in a SoldierStorage capped by HeroMaxCount.
 */
using System;
using System.Collections.Generic;

public class Soldier {
	public const int MAX_SOLDIER_COUNT = 100;
	int maxSoldierCount = MAX_SOLDIER_COUNT;
	int populationCount;
	public int HeroMaxCount = 1;
	public SoldierStorage InvadeSoldierStorage;

	public Soldier() {
		InvadeSoldierStorage = new SoldierStorage( this );
	}

	public int PopulationCount {
		get { return populationCount; }
		// The cap applies only when the value is set. With the cap lifted, setting 150 keeps 150;
		// after restoring, the count stays 150 until the next set, which clamps it to 100.
		set { populationCount = Math.Min( value, maxSoldierCount ); }
	}

	public void ForceSetMaxSoldierCountForTutorialUsage() {
		maxSoldierCount = int.MaxValue;
	}

	public void RestoreMaxSoldierCountForTutorialUsage() {
		maxSoldierCount = MAX_SOLDIER_COUNT;
	}
}

/// <summary>
/// The heroes that lead a soldier type, at most its HeroMaxCount.
/// </summary>
public class SoldierStorage {
	Soldier soldier;
	public List<Hero> heroes = new List<Hero>();

	public SoldierStorage( Soldier soldier ) {
		this.soldier = soldier;
	}

	public void AddHero( Hero hero ) {
		// A hero beyond HeroMaxCount is dropped silently, and the same hero can be added twice.
		if( heroes.Count < soldier.HeroMaxCount ) {
			heroes.Add( hero );
		}
	}

	public void RemoveAllHeroes() {
		heroes.Clear();
	}
}
