/*
 * On awake, requests interstitial ads and only logs if that throws, then destroys any active
 * Loading overlay.
 */
using UnityEngine;

public class LoadAd : MonoBehaviour {

    void Awake() {
        try {
            Debug.Log("ShowInterstisialAdmob");
            ZallalinSDKManager.InstantiateInterstitialAds();
        }
        catch {
            Debug.Log("ShowInterstisialAdmob Error");
        }
        if (Loading.currentLoading)
            Destroy(Loading.currentLoading.gameObject);
    }
}
