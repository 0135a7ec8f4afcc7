/*
 * Static helpers for a connectivity check and for pacing interstitial ads. CheckInternetConnection
 * returns true unconditionally.
 */
using UnityEngine;

public class TortaVex {
    private static int[] showAdCount = new int[] {1, 3, 7, 10};
    private static int currentAdCount = 1;

    public static bool CheckInternetConnection()
    {
        return true;
    }

	/// <summary>
	/// currentAdCount cycles from 1 up to 10, the largest entry, across calls. An ad shows on the
	/// calls where it is 1, 3, 7 or 10.
	/// </summary>
	public static void showAd() {
		//Interstitial ad

		int mav = 0; //MAX Value
		for (int i = 0; i < showAdCount.Length; i++) {
			if(currentAdCount == showAdCount[i]) {
				AdmobAd.Instance().ShowInterstitialAd();
			}
			
			if(mav < showAdCount[i])
			{
				mav = showAdCount[i];
			}
		}
		
		currentAdCount++;

		if(currentAdCount > mav) {
			currentAdCount = 1;
		}
	}
}
