/*
 * Presents the current step of a step-by-step tutorial: it fills the speech dialog, picks the
 * speaker portrait and name, toggles a screen mask and an input blocker, and shows the highlight
 * indicator mapped to that step. Init must run first, because it subscribes to TutorialManager's
 * before- and after-index-change events and builds the step-ID-to-indicator map that the show and
 * hide paths read. On each index change the before event hides the outgoing step while
 * CurrentIndex still names it, and the after event shows the new one. Some steps also stage a
 * scripted battle by writing soldier and hero state into GameSystem, which a later step tears
 * down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJson;
using SLGSanGuo.DataClass;

public class TutorialUI : MonoBehaviour {

    /// <summary>
    /// Compared against a step's ActionIndex to pick special behaviour for that step; within this
    /// class only values 1, 3 and 4 are compared.
    /// </summary>
    public const int ACTION_INDEX_UNLOCK_HOMEBUTTON = 1;
    public const int ACTION_INDEX_PLAY_SOUND = 2;
    public const int ACTION_ENABLE_DIALOG_COLLIDER = 3;
    public const int ACTION_DELAY_SHOW = 4;
    public const int ACTION_BLOCK_FULLSCREEN = 5;

    public GameObject backgroundMask;
    public GameObject backgroundCollider;
    public GameObject tutorialDialog;
    public BoxCollider2D tutorialDialogBoxCollider;
    public UISprite dialogMenuBGSprite;
    public UISprite speakerSprite;
    public UITexture speakerTexture;
    public UILabel speakLabel;
    public UILabel speakerLabel;
    public Transform positionAdjust;

    /// <summary>
    /// Init fills these named fields for indicators whose index matches; they are hidden in the
    /// inspector because they are set at runtime, not in the editor.
    /// </summary>
    [HideInInspector] public TutorialIndicator indicator20;
    [HideInInspector] public TutorialIndicator indicator21;
    [HideInInspector] public TutorialIndicator indicator99;
    [HideInInspector] public TutorialIndicator indicator100;
    [HideInInspector] public TutorialIndicator indicator101;
    [HideInInspector] public TutorialIndicator indicator102;

    /// <summary>
    /// Keyed by tutorial step ID, not by indicator index, so several step IDs can point at the same
    /// indicator; 20 is only the initial capacity.
    /// </summary>
    Dictionary<int, TutorialIndicator> indicatorDict = new Dictionary<int, TutorialIndicator>( 20 );

    /// <summary>
    /// Reads the object's own active flag, so it can report true even while a parent is inactive.
    /// </summary>
    public bool BackgroundMaskVisible {
        get { return backgroundMask.activeSelf; }
        set { backgroundMask.SetActive( value ); }
    }

    /// <summary>
    /// A separate object from the mask, so a step can dim the screen without blocking input, or
    /// block input without dimming.
    /// </summary>
    public bool BackgroundColliderEnabled {
        get { return backgroundCollider.activeSelf; }
        set { backgroundCollider.SetActive( value ); }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Each call adds the two handlers again, so calling it a second time would run hide and show
    /// twice on every index change.
    /// </summary>
    public void Init() {
        TutorialManager.Instance.Event_BeforeIndexChange += HandleTutorialBeforeIndexChanged;
        TutorialManager.Instance.Event_AfterIndexChange += HandleTutorialAfterIndexChanged;

        // FindObjectsOfTypeAll also returns inactive objects, so indicators that start hidden are
        // still found and registered.
        TutorialIndicator[] indicators = Resources.FindObjectsOfTypeAll<TutorialIndicator>();
        foreach ( TutorialIndicator indicator in indicators ) {
            RegisterIndicator( indicator );

            switch ( indicator.index ) {
                case 20:
                    indicator20 = indicator;
                    break;
                case 21:
                    indicator21 = indicator;
                    break;
                case 99:
                    indicator99 = indicator;
                    break;
                case 100:
                    indicator100 = indicator;
                    break;
                case 101:
                    indicator101 = indicator;
                    break;
                case 102:
                    indicator102 = indicator;
                    break;
                default: break;
            }
        }
    }

    /// <summary>
    /// Maps the ID of every tutorial row whose IndicatorIndex equals this indicator's index; if
    /// steps 7 and 9 both name index 20, both IDs map to that one indicator. An ID already present
    /// keeps its first indicator and only a warning is logged, which happens when one indicator is
    /// registered twice or two indicators share an index.
    /// </summary>
    public void RegisterIndicator( TutorialIndicator indicator ) {
        foreach ( var tutorialData in DataManager.GetTutorialDatas().list ) {
            if ( tutorialData.IndicatorIndex == indicator.index ) {
                if ( !indicatorDict.ContainsKey( tutorialData.ID ) ) {
                    indicatorDict.Add( tutorialData.ID, indicator );
                }
                else {
                    Debug.LogWarning( "There are duplicated tutorial indicator index : " + indicator.index );
                }
            }
        }
    }

    /// <summary>
    /// Only the first step is shown from here; every later step is shown by the after-change
    /// handler.
    /// </summary>
    public void StartTutorial() {
        ShowCurrentStep();
    }

    /// <summary>
    /// Depends on CurrentIndex still naming the outgoing step, which is why it runs from the
    /// before-change event and not the after one.
    /// </summary>
    public void HideCurrentStep() {
        tutorialDialog.SetActive( false );

        if ( indicatorDict.ContainsKey( TutorialManager.CurrentIndex ) ) {
            indicatorDict[TutorialManager.CurrentIndex].Hide( true );
        }
    }

    public void ShowCurrentStep() {
        var currentData = DataManager.GetTutorialData( TutorialManager.CurrentIndex );
        // A delayed step blocks the whole screen, then shows 1.5 seconds later;
        // DelayShowCurrentStep lifts the block before showing, so input never reaches the screen
        // during the wait.
        if ( currentData.ActionIndex == ACTION_DELAY_SHOW ) {
            UISystem.BlockFullScreen = true;
            StartCoroutine( DelayShowCurrentStep() );
            return;
        }

        DoShowCurrentStep();
    }

    IEnumerator DelayShowCurrentStep() {
        yield return new WaitForSeconds( 1.5f );
        UISystem.BlockFullScreen = false;
        DoShowCurrentStep();
    }

    /// <summary>
    /// Re-reads the step data rather than taking it as an argument, because the delayed path calls
    /// it after the wait and still wants the current step.
    /// </summary>
    void DoShowCurrentStep() {
        var currentData = DataManager.GetTutorialData( TutorialManager.CurrentIndex );
        // show speak 
        if ( currentData.SpeakIndex != -1 ) {
            speakLabel.text = LocalizationTool.GetText( string.Format( "speak_content_{0}", currentData.SpeakIndex ) );
			// For this one step the localized text is also a format string, with the player's name
			// filling {0}.
			if ( currentData.ID == TutorialManager.Index_UpgradeCity ) {
				speakLabel.text = string.Format( speakLabel.text, Player.PlayerName );
			}

            tutorialDialog.SetActive( true );
            // Battle-tutorial steps use a fixed 260 height. Elsewhere the background grows with
            // the text: a 200 px label gives 200 + 82 = 282, and any label under 148 px gets the
            // fixed 230.
            if ( TutorialManager.CurrentIndex >= TutorialManager.Index_EnterBattle && TutorialManager.CurrentIndex <= TutorialManager.Index_StartFightVSZhangJiao ) {
                dialogMenuBGSprite.height = 260;
            }
            else {
				if ( speakLabel.height >= 148) {
					dialogMenuBGSprite.height = speakLabel.height + 82;
				}
                else {
                    dialogMenuBGSprite.height = 230;
                }
            }
        }

        // The NPC sound is keyed on the step ID and plays on every step, whether or not speech is
        // shown.
        SoundSystem.Instance.PlayNPCSound( currentData.ID );
        // Only the value 1 turns the mask or blocker on; any other value, including 0, turns it
        // off.
        BackgroundMaskVisible = ( currentData.ScreenMask == 1 );
        BackgroundColliderEnabled = ( currentData.ScreenBlock == 1 );

        // unlock home button
        if ( currentData.ActionIndex == ACTION_INDEX_UNLOCK_HOMEBUTTON ) {
            UISystem.Instance.mainUI.CheckHomeButtonUnlock();
        }
            
        // An empty or null Speaker uses the sprite portrait and the localized xian_chang_name
        // label instead of a hero image.
        if ( string.IsNullOrEmpty( currentData.Speaker ) ) {
            speakerSprite.enabled = true;
            speakerTexture.enabled = false;
            speakerLabel.text = LocalizationTool.GetText( "xian_chang_name" ) + "：";
        }
        else {
            speakerSprite.enabled = false;
            speakerTexture.enabled = true;
            // Otherwise Speaker holds a hero ID as decimal text; int.Parse throws if it is not
            // numeric. For the Unknow ID the label is the player's name from the name-entry step
            // on, and the me_name text before it.
            HeroId id = (HeroId)int.Parse( currentData.Speaker );

            Hero hero = GameSystem.Heros[id];
            if ( id == HeroId.Unknow ) {
                if ( TutorialManager.CurrentIndex >= TutorialManager.Index_EnterName ) {
                    speakerLabel.text = Player.PlayerName + "：";
                }
                else {
                    speakerLabel.text = LocalizationTool.GetText( "me_name" ) + "：";
                }
            }
            else {
                speakerLabel.text = hero.NameText + "：";
            }

            ArtResManager.LoadHeroImage( hero.SpriteNameText, speakerTexture, false, 1f );
        }

        // show indicator
        if ( indicatorDict.ContainsKey( TutorialManager.CurrentIndex ) ) {
            // With an indicator present the dialog only takes clicks on
            // ACTION_ENABLE_DIALOG_COLLIDER steps, so the player normally has to follow the
            // indicator to advance; steps without an indicator always get a clickable dialog.
            if ( currentData.ActionIndex == ACTION_ENABLE_DIALOG_COLLIDER ) {
                tutorialDialogBoxCollider.enabled = true;
            }
            else {
                tutorialDialogBoxCollider.enabled = false;
            }
            var item = indicatorDict[TutorialManager.CurrentIndex];
            // For these three steps the highlight target is a UI item that exists only at runtime,
            // so it is looked up and assigned just before Show: the first gained hero item, the
            // first detail item's upgrade button, or the second army item.
            if ( TutorialManager.CurrentIndex == TutorialManager.Index_GotoHeroDetail ) {
                item.highlightItem = UISystem.Instance.heroUI.GetFirstGainedHeroItem();
            }
            else if ( TutorialManager.CurrentIndex == TutorialManager.Index_UpgradeHero ) {
                item.highlightItem = UISystem.Instance.heroDetailUI.HeroDetailItemList[0].upgradeButtonScale.gameObject;
            }
            else if ( TutorialManager.CurrentIndex == TutorialManager.Index_GotoZhuanJia ) {
                item.highlightItem = UISystem.Instance.armyGroupUI.ArmyItemList[1].gameObject;
            }

            item.Show();
        }
        else {
            tutorialDialogBoxCollider.enabled = true;
        }

        // Moves the dialog vertically by DialogOffset through its parent; x and z are reset to 0
        // on every step.
        positionAdjust.localPosition = new Vector3( 0, currentData.DialogOffset, 0 );

        // show dialog
        if ( TutorialManager.CurrentIndex == TutorialManager.Index_EnterName ) {
            UISystem.ShowRenameDialog( RenameType.NewName, PropId.RenamingProp );
        }
        else if ( TutorialManager.CurrentIndex == TutorialManager.Index_EnterBattle ) {
            // Builds the enemy side in the JSON shape AddEnemyHeroAndArmys reads: one hero entry
            // and three army entries at positions 1 to 3.
            JsonArray defendHeroArmy = new JsonArray( 1 );
            JsonObject data = new JsonObject();
            data["heroid"] = 4000;
            data["herolv"] = 60;
            data["armyid"] = 2011;
            defendHeroArmy.Add( data );

            JsonArray defendArmys = new JsonArray( 3 );
            data = new JsonObject();
            data["sid"] = 2011;
            data["num"] = 1011;
            data["pos"] = 1;
            data["trainLv"] = 0;
            defendArmys.Add( data );

            data = new JsonObject();
            data["sid"] = 2013;
            data["num"] = 1012;
            data["pos"] = 2;
            data["trainLv"] = 0;
            defendArmys.Add( data );

            data = new JsonObject();
            data["sid"] = 1013;
            data["num"] = 1013;
            data["pos"] = 3;
            data["trainLv"] = 0;
            defendArmys.Add( data );


            // Hides the city page, sets the player's MinBing entry to 4 with a population of 1,
            // loads the enemy, then prepares the field with the player's details and hero 4000's
            // name; slot 3's army icon is hidden afterward.
            UISystem.Instance.cityUI.SetPageVisible( false, 0, 0 );

            GameSystem.normalPkSoldiers[SoldierId.MinBing] = 4;
            GameSystem.Soldiers[SoldierId.MinBing].PopulationCount = 1;
            UISystem.Instance.preBattleUI.AddEnemyHeroAndArmys( defendHeroArmy, defendArmys );
            UISystem.Instance.preBattleUI.BattleType = BattleType.Tutorial;
            UISystem.Instance.battleUI.BattleFieldPrepare( Player.UID, Player.HeadIconId, 24000, Player.PlayerName, GameSystem.Heros[ ( HeroId )4000 ].NameText );
            UISystem.Instance.battleUI.ShowArmy( true, SoldierId.MinBing, true, 4 );
            UISystem.Instance.battleUI.preBattleArmyItems[3].armyIcon.gameObject.SetActive( false );
        }
        else if ( TutorialManager.CurrentIndex == TutorialManager.Index_CaoCaoCome ) {
            // Each of the three "come" steps adds one soldier type to the staged battle: it lifts
            // the max count, sets 1500 population and a cap of 3 heroes, adds three level-60
            // heroes, then adds a normalPkSoldiers entry with value 1, 2 or 3. Dictionary.Add
            // throws if the key is already present, so that key must be absent until the
            // end-battle step removes it.
            GameSystem.Soldiers[SoldierId.JiBing].ForceSetMaxSoldierCountForTutorialUsage();
            GameSystem.Soldiers[SoldierId.JiBing].PopulationCount = 1500;
            GameSystem.Soldiers[SoldierId.JiBing].HeroMaxCount = 3;
            GameSystem.Soldiers[SoldierId.JiBing].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )92055, 60, false ) );
            GameSystem.Soldiers[SoldierId.JiBing].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )91103, 60, false ) );
            GameSystem.Soldiers[SoldierId.JiBing].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )93007, 60, false ) );
            GameSystem.normalPkSoldiers.Add( SoldierId.JiBing, 1 );
            UISystem.Instance.battleUI.InitMyArmys();
            UISystem.Instance.battleUI.ShowArmy( true, SoldierId.MinBing, true, 4 );
            UISystem.Instance.battleUI.preBattleArmyItems[3].armyIcon.gameObject.SetActive( false );
        }
        else if ( TutorialManager.CurrentIndex == TutorialManager.Index_LiuBeiCome ) {
            GameSystem.Soldiers[SoldierId.DunPaiBing].ForceSetMaxSoldierCountForTutorialUsage();
            GameSystem.Soldiers[SoldierId.DunPaiBing].PopulationCount = 1500;
            GameSystem.Soldiers[SoldierId.DunPaiBing].HeroMaxCount = 3;
            GameSystem.Soldiers[SoldierId.DunPaiBing].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )92052, 60, false ) );
            GameSystem.Soldiers[SoldierId.DunPaiBing].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )91011, 60, false ) );
            GameSystem.Soldiers[SoldierId.DunPaiBing].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )91012, 60, false ) );
            GameSystem.normalPkSoldiers.Add( SoldierId.DunPaiBing, 2 );
            UISystem.Instance.battleUI.InitMyArmys();
            UISystem.Instance.battleUI.ShowArmy( true, SoldierId.MinBing, true, 4 );
            UISystem.Instance.battleUI.preBattleArmyItems[3].armyIcon.gameObject.SetActive( false );
        }
        else if ( TutorialManager.CurrentIndex == TutorialManager.Index_SunJianCome ) {
            GameSystem.Soldiers[SoldierId.MiShuShi].ForceSetMaxSoldierCountForTutorialUsage();
            GameSystem.Soldiers[SoldierId.MiShuShi].PopulationCount = 1500;
            GameSystem.Soldiers[SoldierId.MiShuShi].HeroMaxCount = 3;
            GameSystem.Soldiers[SoldierId.MiShuShi].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )92119, 60, false ) );
            GameSystem.Soldiers[SoldierId.MiShuShi].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )93045, 60, false ) );
            GameSystem.Soldiers[SoldierId.MiShuShi].InvadeSoldierStorage.AddHero( new Hero( ( HeroId )93043, 60, false ) );
            GameSystem.normalPkSoldiers.Add( SoldierId.MiShuShi, 3 );
            UISystem.Instance.battleUI.InitMyArmys();
            UISystem.Instance.battleUI.ShowArmy( true, SoldierId.MinBing, true, 4 );
            UISystem.Instance.battleUI.preBattleArmyItems[3].armyIcon.gameObject.SetActive( false );
        }
        else if ( TutorialManager.CurrentIndex == TutorialManager.Index_EndBattle ) {
            // hero info
            GameSystem.normalPkSoldiers[SoldierId.MinBing] = 1;
            // Reverses the three "come" steps: populations go to 0, hero caps back to 1, max
            // counts restored, added heroes cleared and their normalPkSoldiers entries removed,
            // leaving MinBing with 1.
            GameSystem.Soldiers[SoldierId.MinBing].PopulationCount = 0;
            GameSystem.Soldiers[SoldierId.JiBing].PopulationCount = 0;
            GameSystem.Soldiers[SoldierId.DunPaiBing].PopulationCount = 0;
            GameSystem.Soldiers[SoldierId.MiShuShi].PopulationCount = 0;
            GameSystem.Soldiers[SoldierId.JiBing].HeroMaxCount = 1;
            GameSystem.Soldiers[SoldierId.DunPaiBing].HeroMaxCount = 1;
            GameSystem.Soldiers[SoldierId.MiShuShi].HeroMaxCount = 1;

            GameSystem.Soldiers[SoldierId.JiBing].RestoreMaxSoldierCountForTutorialUsage();
            GameSystem.Soldiers[SoldierId.DunPaiBing].RestoreMaxSoldierCountForTutorialUsage();
            GameSystem.Soldiers[SoldierId.MiShuShi].RestoreMaxSoldierCountForTutorialUsage();
            GameSystem.Soldiers[SoldierId.JiBing].InvadeSoldierStorage.RemoveAllHeroes();
            GameSystem.Soldiers[SoldierId.DunPaiBing].InvadeSoldierStorage.RemoveAllHeroes();
            GameSystem.Soldiers[SoldierId.MiShuShi].InvadeSoldierStorage.RemoveAllHeroes();
            GameSystem.normalPkSoldiers.Remove( SoldierId.JiBing );
            GameSystem.normalPkSoldiers.Remove( SoldierId.DunPaiBing );
            GameSystem.normalPkSoldiers.Remove( SoldierId.MiShuShi );
        }
        else if ( TutorialManager.CurrentIndex == TutorialManager.Index_GotoTask - 1 ) {
            UISystem.Instance.mainUI.ButtonCityOnClick();
        }
    }

    /// <summary>
    /// NextStep fires the before- and after-change events, so the next step is shown by those
    /// handlers, not from here.
    /// </summary>
    public void TutorialDialogOnClick() {
        tutorialDialog.SetActive( false );
        TutorialManager.NextStep();
    }

    /// <summary>
    /// Waits 1.5 seconds after the story finishes before advancing.
    /// </summary>
    public void GameStroyDisplayFinish() {
        StartCoroutine( DoNextStep() );
    }

    /// <summary>
    /// Advances without hiding the dialog itself; the before-change handler hides it.
    /// </summary>
    public void SkipFirstStep() {
        TutorialManager.NextStep();
    }

    IEnumerator DoNextStep() {
        yield return new WaitForSeconds( 1.5f );
        TutorialManager.NextStep();
    }

    void HandleTutorialBeforeIndexChanged() {
        HideCurrentStep();
    }

    void HandleTutorialAfterIndexChanged() {
        ShowCurrentStep();
    }
}
