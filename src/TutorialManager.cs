using System;
using System.Collections.Generic;
using SLGSanGuo.DataClass;
using UnityEngine;

/// <summary>
/// Walks the tutorial through the rows of Data/Tutorial. The Index_* ids are rows of that table.
/// </summary>
public class TutorialManager {
	public const int Index_EnterName = 3;
	public const int Index_EnterBattle = 5;
	public const int Index_CaoCaoCome = 6;
	public const int Index_LiuBeiCome = 7;
	public const int Index_SunJianCome = 8;
	public const int Index_StartFightVSZhangJiao = 9;
	public const int Index_EndBattle = 10;
	public const int Index_UpgradeCity = 11;
	public const int Index_GotoHeroDetail = 12;
	public const int Index_UpgradeHero = 13;
	public const int Index_GotoZhuanJia = 14;
	public const int Index_GotoTask = 16;

	public static TutorialManager Instance = new TutorialManager();
	public static int CurrentIndex = DataManager.GetTutorialDatas().list[0].ID;
	public event Action Event_BeforeIndexChange;
	public event Action Event_AfterIndexChange;

	/// <summary>
	/// Past the last row the tutorial ends: the current step is hidden and no step follows.
	/// </summary>
	public static void NextStep() {
		if( Instance.Event_BeforeIndexChange != null ) {
			Instance.Event_BeforeIndexChange();
		}
		List<TutorialData> list = DataManager.GetTutorialDatas().list;
		int next = list.FindIndex( data => data.ID == CurrentIndex ) + 1;
		if( next == list.Count ) {
			Debug.Log( "Tutorial finished" );
			return;
		}
		CurrentIndex = list[next].ID;
		if( Instance.Event_AfterIndexChange != null ) {
			Instance.Event_AfterIndexChange();
		}
	}
}
