/*
 * Base of the pages: showing or hiding a page toggles its pageGameObject.
 */
using UnityEngine;

public class BaseUI : MonoBehaviour {
	public GameObject pageGameObject;

	public virtual void SetPageVisible( bool visible, int popStackCount = 0, int changeVisibleCount = 0 ) {
		pageGameObject.SetActive( visible );
	}
}
