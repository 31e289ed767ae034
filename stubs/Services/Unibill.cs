// Stand-in for the billing SDK: reads the inventory, never takes a payment; only a test may complete one.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public enum UnibillState
{
    SUCCESS,
    CRITICAL_ERROR,
}

public class PurchasableItem(string id, string name)
{
    public string Id { get; } = id;
    public string name { get; } = name ?? id;
}

public class PurchaseEvent(PurchasableItem item, string receipt)
{
    public PurchasableItem PurchasedItem { get; } = item;
    public string Receipt { get; } = receipt;
}

#pragma warning disable CS0067 // no store here to raise them
public static class Unibiller
{
    static readonly List<PurchasableItem> items = new List<PurchasableItem>();

    public static event Action<UnibillState> onBillerReady;
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseCancelled;
    public static event Action<PurchasableItem> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem, int> onDownloadProgressedEvent;
    public static event Action<PurchasableItem, string> onDownloadFailedEvent;
    public static event Action<PurchasableItem, string> onDownloadCompletedEventString;

    public static void Initialise()
    {
        items.Clear();
        TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
        if (inventory != null)
        {
            // The inventory: an array of items {"id", "name"}.
            foreach (JsonElement item in JsonDocument.Parse(inventory.text).RootElement.EnumerateArray())
            {
                items.Add(new PurchasableItem(item.GetProperty("id").GetString(), item.GetProperty("name").GetString()));
            }
        }
        UnibillState state = items.Count > 0 ? UnibillState.SUCCESS : UnibillState.CRITICAL_ERROR;
        Debug.Log("Unibiller: Initialise, " + items.Count + " item(s), " + state);
        Raise(onBillerReady, state);
    }

    static PurchasableItem Find(string id) => items.Find(i => i.Id == id);

    public static int GetPurchaseCount(PurchasableItem item)
    {
        // Counts only purchases made by CompletePurchaseForTest, kept in PlayerPrefs per item id;
        // a null item counts 0.
        return item == null ? 0 : PlayerPrefs.GetInt("Unibiller.count." + item.Id, 0);
    }

    public static void initiatePurchase(string id)
    {
        Debug.Log("Unibiller: initiatePurchase " + id + " failed (no payment here)");
        // No store purchase flow starts and every call fails at once, handing handlers the
        // inventory item or, for an unknown id, a new item named by its id.
        Raise(onPurchaseFailed, Find(id) ?? new PurchasableItem(id, null));
    }

    // Test-only: the one way a purchase goes through. The stand-in never completes one by itself.
    public static void CompletePurchaseForTest(string id)
    {
        PurchasableItem item = Find(id);
        PlayerPrefs.SetInt("Unibiller.count." + id, GetPurchaseCount(item) + 1);
        Debug.Log("Unibiller: CompletePurchaseForTest " + id + " (completed by a test)");
        Raise(onPurchaseCompleteEvent, new PurchaseEvent(item, "test receipt: " + id + ", no payment"));
    }

    // Skips handlers of destroyed objects (the host resets its world between tests).
    static void Raise<T>(Action<T> handlers, T arg)
    {
        foreach (Action<T> h in handlers?.GetInvocationList() ?? new Delegate[0])
        {
            if (!(h.Target is UnityEngine.Object o) || o != null)
            {
                h(arg);
            }
        }
    }
}
#pragma warning restore CS0067

namespace Unibill.Impl
{
    public static class Util
    {
        public static string ReadAllText(string path) => System.IO.File.ReadAllText(path);
    }
}
