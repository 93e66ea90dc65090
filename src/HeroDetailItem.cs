/*
 * A hero detail entry, holding its upgrade button's transform.
 */
using UnityEngine;

public class HeroDetailItem : MonoBehaviour {
	public Transform upgradeButtonScale;
}
