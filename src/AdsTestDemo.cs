/*
 * Debug panel that forwards UI button and toggle events to the ad managers and prints their log
 * lines in a scrolling console. OnEnable uses the assigned IronSource manager or fetches the
 * singleton, copies both managers' current flags into the toggles, and subscribes Append to the
 * manager's log event. OnDisable removes that subscription, so each enable must be matched by a
 * disable to avoid duplicate log lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsTestDemo : SDKComponent {

	public ScrollableText console;
	public IronSourceAdsManagers manager;

	public Toggle autoRefetch;

	public Toggle showHouseadWhileNoAds;

	// Runs on each enable, so the log reaches the console again after OnDisable.
	void OnEnable() {
		if (manager == null)
		{
			manager = IronSourceAdsManagers.Instance();
		}

		if (autoRefetch != null)
		{
			autoRefetch.isOn = manager.autoRefetchWhileFetchFail;
		}

		if (showHouseadWhileNoAds != null)
		{
			showHouseadWhileNoAds.isOn = SDKManager.Instance().showHouseAdWhileNoInterstitialAds;
		}

		manager.additionLogInfo += Append;
	}

	public void OnDisable(){
		// Removes the same delegate OnEnable added, so a disabled panel stops receiving log lines.
		manager.additionLogInfo -= Append;
	}

	public void ToggleAutoFetch(bool flag)
	{
		manager.autoRefetchWhileFetchFail = flag;
	}

	public void ToggleShowHouseAdsWhileNoInterstitialAd(bool flag)
	{
		SDKManager.Instance().showHouseAdWhileNoInterstitialAds = flag;
	}
	
	// Update is called once per frame
	void Update() {

	}

	public void ValidateIntegration()
	{
		manager.validateIntegration();
	}

	/// <summary>
	/// Makes the same call as ShowBannerAd; no load is requested first.
	/// </summary>
	public void DisplayBanenrWithoutLoad(){
		SDKManager.Instance().ShowBannerAd(null);
	}

	public void ShowBannerAd(){
		SDKManager.Instance().ShowBannerAd(null);	
	}

	public void LoadBannerAd(bool hide = false){
		SDKManager.Instance().LoadBannerAd(null,false);
	}

	public void HideBannerAd(){
		SDKManager.Instance().HideBannerAd();	
	}

	public void DestoryBanner() {
		SDKManager.Instance().DestroyBannerAd();
	}

	public void FetchAds()
	{
		manager.FetchAds();
	}

	public void ShowInterstitialAd(){
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd);
	}

	public void ShowInterstitialHouseAd(){
		SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialHouseAd);
	}


	public void ShowRewardVideo(){
		SDKManager.Instance().WatchRewardAd(this);
	}

	public override void OnRewardAdCompleted(){
		Append("OnRewardAdCompleted");
	}

	/// <summary>
	/// Prefixes each line with the console's message count before appending, so a console holding 3
	/// messages turns "Loaded" into "3--&gt; Loaded". When no console is assigned, the line is
	/// dropped.
	/// </summary>
	public void Append(string str) {
		if (this.console != null)
		{
			int count = this.console.messages.Count;
			str = count + "--> " + str;
			this.console.Append(str);
		}
	}
} 
