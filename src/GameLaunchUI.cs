using UnityEngine;

public class GameLaunchUI : MonoBehaviour {

	/// <summary>
	/// Scene references assigned in the Inspector; nothing in this class reads them.
	/// </summary>
	public GameObject pageObject;
	public GameObject loadingContent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
