/*
 * Notifies GameAdsController when this object becomes active and again when it becomes inactive.
 */
using UnityEngine;

[System.Serializable]
public class GameAdsBannerOff : MonoBehaviour {

	// Use this for initialization
	public virtual void Start () {
	}

	public virtual void OnEnable () {
		GameAdsController.OnEnterBannerOff();
	}
	
	public virtual void OnDisable () {
		GameAdsController.OnLeaveBannerOff();
	}
}
