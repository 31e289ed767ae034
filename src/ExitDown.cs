/*
 * Each frame, an Escape press outside the Loading and ingame scenes requests a house interstitial
 * ad and spawns the ExitGame prefab from Resources.
 */
using UnityEngine;

public class ExitDown : MonoBehaviour {

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //加载界面不弹出
            if (Application.loadedLevelName == "Loading" || Application.loadedLevelName == "ingame")
                return;
            // The clone is renamed to ExitGame below, so this lookup finds it and repeated presses
            // open only one dialog.
            if (GameObject.Find("ExitGame") == null)
            {
                SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
                GameObject game = Instantiate(Resources.Load("ExitGame")) as GameObject;
                game.name = "ExitGame";
            }
        }
	}
}
