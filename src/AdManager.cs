/*
 * Loads and shows Google Mobile Ads interstitials from one object that stays alive across scene
 * loads. Start publishes the object through the static _instance and requests the first ad.
 * RequestInterstitial builds a new InterstitialAd, subscribes logging handlers to its events and
 * starts loading it. ShowInterstitial shows the current ad only if it has finished loading, then
 * requests a replacement either way, as OnConfirmation also does.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdManager : MonoBehaviour {

	public static AdManager _instance = null;

	private InterstitialAd interstitial;

	// Use this for initialization
	void Start () {
		
		// DontDestroyOnLoad keeps this object through scene changes, and _instance points at
		// whichever AdManager started last.
		DontDestroyOnLoad(this.gameObject);
		_instance = this;
		this.RequestInterstitial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The response string is ignored; any confirmation just starts loading a new ad.
	/// </summary>
	public void OnConfirmation(string responseString){
		RequestInterstitial();
	}

	/// <summary>
	/// Each call replaces the interstitial field with a new ad; handlers are attached before
	/// LoadAd, so load success or failure is logged.
	/// </summary>
	private void RequestInterstitial(){

		string adUnitId = "YOUR_AD_UNIT_ID";
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		// Load an interstitial ad.
		interstitial.LoadAd(createAdRequest());
	}

	/// <summary>
	/// Builds the request with test-device ids, a keyword, targeting fields and a background-colour
	/// extra.
	/// </summary>
	private AdRequest createAdRequest() {
		return new AdRequest.Builder ()
			.AddTestDevice ("SIMULATOR")
				.AddTestDevice ("0123456789ABCDEF0123456789ABCDEF")
				.AddKeyword ("game")
				.SetGender (Gender.Male)
				.SetBirthday (new DateTime (1985, 1, 1))
				.TagForChildDirectedTreatment (false)
				.AddExtra ("color_bg", "9B30FF")
				.Build ();
	}

	/// <summary>
	/// Needs Start to have run, because interstitial is null until then; the request after the show
	/// attempt swaps in a new ad object whether or not one was shown.
	/// </summary>
	public void ShowInterstitial(){

		Debug.LogError ("In Admob");
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            
            MonoBehaviour.print("Interstitial is not ready yet.");
        }

        RequestInterstitial();
	}

	/// <summary>
	/// This and the handlers below only log which event arrived.
	/// </summary>
	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLoaded event received.");
	}
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}
	
	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}
	
	private void HandleInterstitialClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosing event received");
	}
	
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosed event received");
	}
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}
	


}
