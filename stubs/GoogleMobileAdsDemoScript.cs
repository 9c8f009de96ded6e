// Stand-in for the Google Mobile Ads plug-in's GoogleMobileAdsDemoScript, an ad service that no
// registry serves: a shown interstitial is printed.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour {

	public void ShowInterstitial () {
		print ("Google interstitial shown");
	}
}
