/*
 * Awake publishes Instance and hides the blocker and the three dialogs, so the static Show methods
 * work only after it. Each Show method stores its callbacks in this one instance and opens its
 * dialog; the matching click handler hides the dialog and runs the callbacks. A second ShowDialog
 * before a click replaces the first one's callbacks.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds the game's screens and shows the shared dialogs: the message dialog, the reward dialog and the name input.
/// </summary>
public class UISystem : MonoBehaviour {
	public static UISystem Instance;
	public GiftBagUI giftBagUI;
	public CityUI cityUI;
	public MainUI mainUI;
	public HeroUI heroUI;
	public HeroDetailUI heroDetailUI;
	public ArmyGroupUI armyGroupUI;
	public PreBattleUI preBattleUI;
	public BattleUI battleUI;
	public RewardDlg rewardDlg;
	public TutorialUI tutorialUI;

	public GameObject fullScreenBlocker;
	public GameObject messageDialog;
	public UILabel messageTitleLabel, messageLabel;
	public GameObject rewardDialog;
	public UILabel rewardTitleLabel, rewardLabel, rewardConfirmLabel;
	public GameObject renameDialog;

	ConfirmStyle confirmStyle;
	Action onYes, onClose, onRewardConfirm, onRewardClose;

	public static bool BlockFullScreen {
		set { Instance.fullScreenBlocker.SetActive( value ); }
	}

	void Awake() {
		Instance = this;
		fullScreenBlocker.SetActive( false );
		messageDialog.SetActive( false );
		rewardDialog.SetActive( false );
		renameDialog.SetActive( false );
	}

	/// <summary>
	/// A Yes dialog runs onYes when its button is clicked; a NoButton dialog runs onClose when it is clicked away.
	/// </summary>
	public static void ShowDialog( string text, string title, ConfirmStyle confirmStyle, XiaoChanStyle xiaoChanStyle,
								  Action onYes, Action onClose, string yesText, string noText, bool closeOnClick ) {
		Instance.confirmStyle = confirmStyle;
		Instance.onYes = onYes;
		Instance.onClose = onClose;
		Instance.messageTitleLabel.text = title;
		Instance.messageLabel.text = text;
		Instance.messageDialog.SetActive( true );
	}

	public void DialogOnClick() {
		messageDialog.SetActive( false );
		// Only one callback runs, chosen by the style of the most recent ShowDialog: onYes for
		// Yes, onClose for NoButton.
		Action callback = confirmStyle == ConfirmStyle.Yes ? onYes : onClose;
		if( callback != null ) {
			callback();
		}
	}

	public static void ShowRewardDialog( string title, string confirmText, RewardDataObject reward, bool showHeroSoulTip,
										string tip, Action onConfirm, Action onClose ) {
		Instance.onRewardConfirm = onConfirm;
		Instance.onRewardClose = onClose;
		Instance.rewardTitleLabel.text = title;
		// Each item text goes on its own line, and an empty item list leaves the label empty.
		Instance.rewardLabel.text = string.Join( "\n", reward.itemTexts );
		Instance.rewardConfirmLabel.text = confirmText;
		Instance.rewardDialog.SetActive( true );
	}

	public void RewardDialogOnClick() {
		rewardDialog.SetActive( false );
		// Both callbacks run on the same click, confirm first, so onRewardClose sees whatever
		// onRewardConfirm changed.
		if( onRewardConfirm != null ) {
			onRewardConfirm();
		}
		if( onRewardClose != null ) {
			onRewardClose();
		}
	}

	public static void ShowRenameDialog( RenameType renameType, PropId propId ) {
		Instance.renameDialog.SetActive( true );
	}

	public void RenameDialogOnConfirm( string name ) {
		// Any text is stored as given, including an empty one.
		Player.PlayerName = name;
		renameDialog.SetActive( false );
	}
}
