/*
 * Keeps AdMob ad callbacks wired for the life of this object and keeps an interstitial ad loaded.
 * Awake hands the game object and a static flag to AdmobAdAgent.RetainGameObject, creates the
 * AdmobAd instance, and requests the first interstitial once per process. OnEnable and OnDisable
 * add and remove every handler on AdmobAdAgent's static events as a matched pair. Most handlers
 * only log when debug is set. The interstitial dismiss and failure handlers request a new
 * interstitial, so one can be ready for the next show.
 */
using UnityEngine;
using System;


/// <summary>
/// Admob ads listener.
/// Callbacks that implements the events that Admob ad object goes through throughout the life of the ad.
/// For more informations, please see: https://developers.google.com/mobile-ads-sdk/docs/admob/unity/events
/// </summary>
public class AdmobAdListener : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene loads. It is passed by reference, so RetainGameObject can
	/// update it.
	/// </summary>
	private static bool _instanceFound = false;
	/// <summary>
	/// Static guard so the interstitial request in Awake happens only once per process, even when a
	/// later scene creates another listener whose Awake runs again.
	/// </summary>
	private static bool _loadedInterstitialAd = false;

	// Enable to watch these callbacks in the Console
	public bool debug = true;

	void Awake()
	{
		AdmobAdAgent.RetainGameObject (ref _instanceFound, this.gameObject);

		// This is pre-load Admob lib
		AdmobAd.Instance();

		if (_loadedInterstitialAd == false) {
			_loadedInterstitialAd = true;
			AdmobAd.Instance().LoadInterstitialAd(true);

			Debug.Log("Obrelio3T: ----- AdmobAdListener Awake");
		}
	}
	
	void OnEnable()
	{
		// Subscribe to all possible events
		AdmobAdAgent.OnReceiveAd 						+= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd 				+= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen 					+= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen 					+= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication 				+= OnLeaveApplication;
		AdmobAdAgent.OnReceiveAdInterstitial			+= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial	+= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial		+= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial		+= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial		+= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown                      	+= OnAdShown;
		AdmobAdAgent.OnAdHidden                         += OnAdHidden;
	}
	
	/// <summary>
	/// The events are static, so without this matching removal they would keep references to this
	/// component and call it after it is disabled or destroyed, and each re-enable would add the
	/// handlers again.
	/// </summary>
	void OnDisable()
	{
		// Unsubscribe from all events when this object is disabled
		AdmobAdAgent.OnReceiveAd 						-= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd 				-= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen 					-= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen 					-= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication 				-= OnLeaveApplication;
		AdmobAdAgent.OnReceiveAdInterstitial			-= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial	-= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial		-= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial		-= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial		-= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown                      	-= OnAdShown;
		AdmobAdAgent.OnAdHidden                         -= OnAdHidden;
	}
	
	/// <summary>
	/// The banner handlers from here through OnLeaveApplication only log, and only when debug is
	/// set.
	/// </summary>
	void OnReceiveAd()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnReceiveAd() Fired.");
		}
	}
	
	void OnFailedToReceiveAd(string err)
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnFailedToReceiveAd() Fired. Error: " + err);
		}
	}
		
	void OnPresentScreen()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnPresentScreen() Fired.");
		}
	}
	
	void OnDismissScreen()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnDismissScreen() Fired.");
		}
	}
	
	void OnLeaveApplication()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnLeaveApplication() Fired.");
		}
	}
	
	void OnReceiveAdInterstitial()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnReceiveAdInterstitial() Fired.");
		}
	}
		
	void OnFailedToReceiveAdInterstitial(string err)
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnFailedToReceiveAdInterstitial() Fired. Error: " + err);
		}
		// Any error other than NETWORK_ERROR or NETWORK_UNAVAILABLE requests a fresh interstitial
		// at once. The two network codes leave it unloaded until another LoadInterstitialAd call.
		// A null err throws at the first Equals call.
		if (!(err.Equals("NETWORK_ERROR") || err.Equals("NETWORK_UNAVAILABLE")))
		{
			if (debug) {
				Debug.Log("Obrelio3T -- OnFailedToReceiveAdInterstitial -- Reload");
			}
			AdmobAd.Instance().LoadInterstitialAd(true);
		}
	}
	
	void OnPresentScreenInterstitial()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnPresentScreenInterstitial() Fired.");
		}
	}
	
	void OnDismissScreenInterstitial()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnDismissScreenInterstitial() Fired.");
		}

		// Each dismissal requests the next interstitial, since the one just shown has been used.
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
	
	void OnLeaveApplicationInterstitial()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnLeaveApplicationInterstitial() Fired.");
		}
	}
	
	void OnAdShown()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnAdShown() Fired.");
		}
	}
	
	void OnAdHidden()
	{
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - " + "OnAdHidden() Fired.");
		}
	}
}
