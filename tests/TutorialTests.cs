/*
 * Tutorial tests: each one builds a fresh scene and steps TutorialUI through TutorialManager's
 * rows, checking what each step shows, moves and changes in the game state. GoTo clicks the dialog
 * and then advances the engine clock with Engine.Wait, so steps that appear after a delay are
 * reached. The stub clock runs in 0.02 s frames, which is why the delay tests can check states at
 * 1.4 s and 1.5 s. Console output kept in Scene.Log carries the sound, warning and finish
 * messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests {
	TutorialUI tutorial;
	UISystem ui;

	public TutorialTests() {
		Scene.Start();
		ui = UISystem.Instance;
		tutorial = ui.tutorialUI;
	}

	// Clicks the dialog until the step is shown (or the tutorial's rows are used up), letting each delayed step appear.
	void GoTo( int step ) {
		// The 20-click cap ends the loop when the step is never reached. Waiting 1.5 s after each
		// click covers the delay shown by ADelayedStepBlocksInputForOneAndAHalfSeconds.
		for( int clicks = 0; clicks < 20 && TutorialManager.CurrentIndex < step; clicks++ ) {
			tutorial.TutorialDialogOnClick();
			Engine.Wait( 1.5 );
		}
	}

	[Fact]
	public void InitRegistersTheScenesIndicators() {
		// The six indicators are expected in creation order, and no others may exist in the scene.
		Assert.Equal( Resources.FindObjectsOfTypeAll<TutorialIndicator>(), new[] { tutorial.indicator20, tutorial.indicator21,
			tutorial.indicator99, tutorial.indicator100, tutorial.indicator101, tutorial.indicator102 } );
		GoTo( TutorialManager.Index_GotoHeroDetail );
		Assert.True( tutorial.indicator20.gameObject.activeSelf );
	}

	[Fact]
	public void ASecondIndicatorForTheSameStepOnlyWarns() {
		// A second indicator for index 20 may only log a warning: the first one registered stays
		// the one that is shown.
		TutorialIndicator second = new GameObject( "second" ).AddComponent<TutorialIndicator>();
		second.index = 20;
		second.gameObject.SetActive( false );
		tutorial.RegisterIndicator( second );
		Assert.Contains( "Warning: There are duplicated tutorial indicator index : 20", Scene.Log.ToString() );
		GoTo( TutorialManager.Index_GotoHeroDetail );
		Assert.True( tutorial.indicator20.gameObject.activeSelf );
		Assert.False( second.gameObject.activeSelf );
	}

	[Fact]
	public void EachStepDoesWhatItsRowAsks() {
		// Before any click, the first step has already lit the mask, played sound "1" and hidden
		// the home button.
		Assert.True( tutorial.backgroundMask.activeSelf );
		Assert.Contains( "(sound) 1", Scene.Log.ToString() );
		Assert.False( ui.mainUI.homeButton.activeSelf );
		GoTo( TutorialManager.Index_EnterName );
		Assert.True( ui.renameDialog.activeSelf );
		// The name entered here is expected later as the battle label and the speaker name.
		ui.RenameDialogOnConfirm( "Xuande" );

		GoTo( TutorialManager.Index_EnterBattle );
		Assert.False( ui.cityUI.pageGameObject.activeSelf );
		Assert.True( ui.battleUI.pageGameObject.activeSelf );
		Assert.Equal( "Xuande", ui.battleUI.myNameLabel.text );
		Assert.Equal( "Zhang Jiao", ui.battleUI.enemyNameLabel.text );
		Assert.Equal( 3, ui.preBattleUI.enemyArmys.Count );
		Assert.Equal( 4, GameSystem.normalPkSoldiers[SoldierId.MinBing] );
		Assert.True( ui.battleUI.preBattleArmyItems[2].armyIcon.gameObject.activeSelf );
		Assert.False( ui.battleUI.preBattleArmyItems[3].armyIcon.gameObject.activeSelf );
		Assert.False( tutorial.backgroundMask.activeSelf );
		Assert.True( tutorial.backgroundCollider.activeSelf );
		Assert.Equal( 120, tutorial.positionAdjust.localPosition.y );

		GoTo( TutorialManager.Index_StartFightVSZhangJiao );
		Assert.Equal( 1500, GameSystem.Soldiers[SoldierId.MiShuShi].PopulationCount );
		Assert.Equal( 3, GameSystem.Soldiers[SoldierId.JiBing].InvadeSoldierStorage.heroes.Count );
		Assert.Equal( "MiShuShi 1500 (3 heroes)", ui.battleUI.preBattleArmyItems[3].armyLabel.text );

		GoTo( TutorialManager.Index_UpgradeCity );
		Assert.Equal( new[] { SoldierId.MinBing }, GameSystem.normalPkSoldiers.Keys );
		Assert.Empty( GameSystem.Soldiers[SoldierId.JiBing].InvadeSoldierStorage.heroes );
		Assert.Equal( 0, GameSystem.Soldiers[SoldierId.DunPaiBing].PopulationCount );
		Assert.Equal( "Well fought, Xuande! Now upgrade your city.", tutorial.speakLabel.text );
		Assert.True( ui.mainUI.homeButton.activeSelf );

		GoTo( TutorialManager.Index_GotoHeroDetail );
		Assert.Same( ui.heroUI.GetFirstGainedHeroItem(), tutorial.indicator20.highlightItem );
		Assert.False( tutorial.tutorialDialogBoxCollider.enabled );
		GoTo( TutorialManager.Index_UpgradeHero );
		Assert.Same( ui.heroDetailUI.HeroDetailItemList[0].upgradeButtonScale.gameObject, tutorial.indicator21.highlightItem );
		Assert.True( tutorial.indicator21.gameObject.activeSelf );
		Assert.False( tutorial.indicator20.gameObject.activeSelf );
		Assert.True( tutorial.tutorialDialogBoxCollider.enabled );
		GoTo( TutorialManager.Index_GotoZhuanJia );
		Assert.Same( ui.armyGroupUI.ArmyItemList[1].gameObject, tutorial.indicator99.highlightItem );

		// This stops one step short of Index_GotoTask, where the dialog is hidden and indicator100
		// is shown.
		GoTo( TutorialManager.Index_GotoTask - 1 );
		Assert.True( ui.cityUI.pageGameObject.activeSelf );
		Assert.False( tutorial.tutorialDialog.activeSelf );
		Assert.True( tutorial.indicator100.gameObject.activeSelf );
	}

	[Fact]
	public void SpeakerAndDialogHeightFollowTheStep() {
		Assert.Equal( "Narrator：", tutorial.speakerLabel.text );
		Assert.True( tutorial.speakerSprite.enabled );
		Assert.False( tutorial.speakerTexture.enabled );
		// LINE_HEIGHT is 40 in the NGUI stub, so the first step's four lines give 4 * 40 + 82 =
		// 242.
		Assert.Equal( 4 * UILabel.LINE_HEIGHT + 82, tutorial.dialogMenuBGSprite.height );

		GoTo( 2 );
		Assert.Equal( "Me：", tutorial.speakerLabel.text );
		Assert.Equal( "hero_unknow", tutorial.speakerTexture.mainTexture.name );
		Assert.Equal( 230, tutorial.dialogMenuBGSprite.height );

		// The name is set directly so the later speaker label reads "Xuande：" without going
		// through the rename dialog.
		Player.PlayerName = "Xuande";
		GoTo( TutorialManager.Index_EnterBattle );
		Assert.Equal( "Zhang Jiao：", tutorial.speakerLabel.text );
		Assert.True( tutorial.speakerTexture.enabled );
		Assert.Equal( 260, tutorial.dialogMenuBGSprite.height );

		GoTo( TutorialManager.Index_StartFightVSZhangJiao );
		Assert.Equal( "Xuande：", tutorial.speakerLabel.text );
	}

	[Fact]
	public void ClickingTheDialogGoesOn() {
		tutorial.TutorialDialogOnClick();
		Assert.Equal( 2, TutorialManager.CurrentIndex );
		Assert.True( tutorial.tutorialDialog.activeSelf );
		Assert.Equal( "Where am I? My head is spinning...", tutorial.speakLabel.text );
	}

	[Fact]
	public void ADelayedStepBlocksInputForOneAndAHalfSeconds() {
		GoTo( TutorialManager.Index_EndBattle - 1 );
		// This click starts a delayed step. The blocker must still be up after 1.4 s and gone once
		// 1.5 s has passed, with the next line then shown.
		tutorial.TutorialDialogOnClick();
		Assert.True( ui.fullScreenBlocker.activeSelf );
		Assert.False( tutorial.tutorialDialog.activeSelf );
		Engine.Wait( 1.4 );
		Assert.True( ui.fullScreenBlocker.activeSelf );
		Engine.Wait( 0.1 );
		Assert.False( ui.fullScreenBlocker.activeSelf );
		Assert.True( tutorial.tutorialDialog.activeSelf );
		Assert.Equal( "The rebels are beaten. Back to the city.", tutorial.speakLabel.text );
	}

	[Fact]
	public void AFinishedStoryGoesOnAfterOneAndAHalfSeconds() {
		// A finished story waits the same 1.5 s: the index is still 1 at 1.4 s.
		tutorial.GameStroyDisplayFinish();
		Engine.Wait( 1.4 );
		Assert.Equal( 1, TutorialManager.CurrentIndex );
		Engine.Wait( 0.1 );
		Assert.Equal( 2, TutorialManager.CurrentIndex );
		Assert.Equal( "Me：", tutorial.speakerLabel.text );
	}

	[Fact]
	public void TheFirstStepCanBeSkipped() {
		tutorial.SkipFirstStep();
		Assert.Equal( 2, TutorialManager.CurrentIndex );
		Assert.Equal( "Me：", tutorial.speakerLabel.text );
	}

	[Fact]
	public void TheTutorialEndsAfterItsLastRow() {
		int last = DataManager.GetTutorialDatas().list.Last().ID;
		GoTo( last );
		// A click past the last row leaves the index on it, hides the dialog and last indicator,
		// and logs the finish.
		tutorial.TutorialDialogOnClick();
		Assert.Equal( last, TutorialManager.CurrentIndex );
		Assert.False( tutorial.tutorialDialog.activeSelf );
		Assert.False( tutorial.indicator102.gameObject.activeSelf );
		Assert.Contains( "Tutorial finished", Scene.Log.ToString() );
	}

	[Fact]
	public void GameLaunchUILoadsAndDoesNothing() {
		// Single asserts that the scene holds exactly one GameLaunchUI.
		GameLaunchUI launch = Resources.FindObjectsOfTypeAll<GameLaunchUI>().Single();
		Engine.Wait( 0.1 );
		Assert.True( launch.pageObject.activeSelf );
		Assert.True( launch.loadingContent.activeSelf );
	}
}
