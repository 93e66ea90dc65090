using UnityEngine;

/// <summary>
/// Points at the screen item a tutorial step asks the player to use.
/// </summary>
public class TutorialIndicator : MonoBehaviour {
	public int index;
	public GameObject highlightItem;

	public void Show() {
		transform.position = highlightItem.transform.position;
		gameObject.SetActive( true );
	}

	public void Hide( bool immediately ) {
		gameObject.SetActive( false );
	}
}
