/*
 * Loads one interstitial ad when the object wakes, then, starting three seconds after Start, waits
 * frame by frame until the ad has loaded and shows it once.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class AdmobInter : MonoBehaviour {
	
	private InterstitialAd interstitial;
	
	public void Awake(){
	   
	    this.interstitial = new InterstitialAd("ca-app-pub-0000000000000000/0000000000");
	    AdRequest request = new AdRequest.Builder().Build();
	    
	    // load interstitial ad
	    this.interstitial.LoadAd(request);

	}

	public IEnumerator Start () {
		yield return new WaitForSeconds(3);
		while (!this.interstitial.IsLoaded()) yield return null;
	    this.interstitial.Show();
	}
	
	public void Main () {
	
	}
}
