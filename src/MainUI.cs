using UnityEngine;

public class MainUI : MonoBehaviour {
	public GameObject homeButton;

	void Start() {
		CheckHomeButtonUnlock();
	}

	/// <summary>
	/// The home button is locked until the tutorial has passed a step that unlocks it.
	/// </summary>
	public void CheckHomeButtonUnlock() {
		homeButton.SetActive( DataManager.GetTutorialDatas().list.Exists( data => data.ID <= TutorialManager.CurrentIndex
			&& data.ActionIndex == TutorialUI.ACTION_INDEX_UNLOCK_HOMEBUTTON ) );
	}

	public void ButtonCityOnClick() {
		UISystem.Instance.cityUI.SetPageVisible( true );
	}
}
