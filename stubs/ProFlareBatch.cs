// Stand-in for the ProFlare lens-flare component: it only holds the two cameras the flares are drawn for.
using UnityEngine;

public class ProFlareBatch : MonoBehaviour {
	public Camera GameCamera { get; set; }
	public Camera FlareCamera { get; set; }
}
