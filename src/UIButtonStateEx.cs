/*
 * Setting Press shows or hides the pressed-state object.
 */
using UnityEngine;

public class UIButtonStateEx : MonoBehaviour {
	public GameObject pressedState;

	public bool Press {
		set { pressedState.SetActive( value ); }
	}
}
