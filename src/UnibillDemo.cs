/*
 * Keeps a single persistent instance that registers Unibill event handlers and then starts
 * initialisation. Any later instance destroys its own GameObject in Start. If the inventory
 * resource is missing, it logs an error and deactivates itself before registering any handler.
 * Completed purchases and restore results are passed to SDKManager, and the other events are only
 * logged.
 */
using UnityEngine;
using System;
using Unibill.Impl;

/// <summary>
/// An example MonoBehaviour for initialising and testing Unibill.
/// </summary>
[AddComponentMenu("Unibill/UnibillDemo")]
public class UnibillDemo : MonoBehaviour {
	
	public static UnibillDemo Instance {
		get {
			return instance;
		}
	}
	
	private static UnibillDemo instance = null;
	
	void Start () {
		// Ensure that we create only one instance of this script.
		if (instance != null) {
			// This destroys the whole GameObject, including any other components on it, not just
			// this script.
			DestroyImmediate(this.gameObject);
			return;
		} else {
			instance = this;
			// The first instance survives scene loads, so the handlers stay registered across
			// scenes.
			DontDestroyOnLoad (this.gameObject);
		}
		
		// Initialisation is skipped entirely when this Resources asset cannot be loaded.
		if (Resources.Load("unibillInventory.json") == null){
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
		// Set all the available event handlers.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;
		// The download callbacks only log: progress per item, failures as errors, and completed
		// downloads below.
		Unibiller.onDownloadProgressedEvent += (item, progress) => 
		{
			Debug.Log(item + " " + progress);
		};
		Unibiller.onDownloadFailedEvent += (arg1, arg2) => 
		{
			Debug.LogError(arg2);
		};
		Unibiller.onDownloadCompletedEventString += (obj, dir) => 
		{
			Debug.Log("Completed download: " + obj);
			// Lists every file in the download directory. Names ending in "txt" (with or without a
			// dot) under 10000 bytes also have their contents logged.
			foreach (var entry in new System.IO.DirectoryInfo (dir).GetFiles()) {
				Debug.Log(entry.Name);
				if(entry.Name.EndsWith("txt") && entry.Length < 10000) {
					Debug.Log(Util.ReadAllText (entry.FullName));
				}
			}
		};
		
		// Kick off the initialisation process.
		Unibiller.Initialise();
	}

	private void onBillerReady (UnibillState state) {
		Debug.Log ("onBillerReady:" + state);
	}
	
	private void onTransactionsRestored (bool success) {
		Debug.Log ("Transactions restored.");
		// The restore result is passed on, whether it succeeded or failed.
		SDKManager.Instance().onTransactionsRestoredEvent(success);
	}
	
	private void onPurchased (PurchaseEvent e) {
		// SDKManager is notified before the purchase details are logged.
		SDKManager.Instance().OnBuy();
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		// Logs the item's total purchase count as Unibill reports it after this purchase.
		Debug.Log("" + string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
	}

	private void onCancelled (PurchasableItem item) {
		Debug.Log("Purchase cancelled: " + item.Id);
	}
	
	private void onDeferred (PurchasableItem item) {
		Debug.Log("Purchase deferred blud: " + item.Id);
	}

	private void onFailed (PurchasableItem item) {
		Debug.Log("Purchase failed: " + item.Id);
	}
}
