// Stand-in for the AdMob plug-in for Unity (AdmobAd, AdmobAdAgent): no ad network. A loaded
// interstitial is shown as a printed line, then presented and dismissed at once.
using System;
using UnityEngine;

public class AdmobAd
{
    static AdmobAd instance;

    public bool interstitialLoaded { get; private set; }

    public static AdmobAd Instance()
    {
        return instance ?? (instance = new AdmobAd());
    }

    public void LoadInterstitialAd(bool isHidden)
    {
        interstitialLoaded = true;
        AdmobAdAgent.OnReceiveAdInterstitial?.Invoke();
    }

    public void ShowInterstitialAd()
    {
        if (!interstitialLoaded)
            return;
        interstitialLoaded = false;
        Console.WriteLine("AdMob: interstitial shown");
        AdmobAdAgent.OnPresentScreenInterstitial?.Invoke();
        AdmobAdAgent.OnDismissScreenInterstitial?.Invoke();
    }

    /// <summary>A load that fails with the network's error code.</summary>
    public void FailInterstitialAd(string error)
    {
        interstitialLoaded = false;
        AdmobAdAgent.OnFailedToReceiveAdInterstitial?.Invoke(error);
    }
}

public static class AdmobAdAgent
{
    public static Action OnReceiveAd, OnPresentScreen, OnDismissScreen, OnLeaveApplication;
    public static Action OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial, OnLeaveApplicationInterstitial;
    public static Action OnAdShown, OnAdHidden;
    public static Action<string> OnFailedToReceiveAd, OnFailedToReceiveAdInterstitial;

    /// <summary>The first object is kept across levels; a later one is destroyed.</summary>
    public static void RetainGameObject(ref bool found, GameObject go)
    {
        if (found)
        {
            UnityEngine.Object.Destroy(go);
            return;
        }
        found = true;
        UnityEngine.Object.DontDestroyOnLoad(go);
    }
}
