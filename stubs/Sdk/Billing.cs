// Stand-in for the in-app billing plugin (UM_InAppPurchaseManager, AndroidInAppPurchaseManager,
// AndroidNativeSettings). It connects, and every purchase answers unpaid; only a test's own call
// to AnswerPaidForTest makes it answer paid. No store gives localized prices here.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product = new UM_InAppProduct();
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppPurchaseManager
{
    public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();
    static bool answerPaid;
    readonly HashSet<string> owned = new HashSet<string>();

    public event Action<UM_PurchaseResult> OnPurchaseFinished;
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public bool IsConnected { get; private set; }

    /// <summary>For tests only: makes the purchases that follow answer paid (or unpaid again).</summary>
    public static void AnswerPaidForTest(bool paid) { answerPaid = paid; }

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("[billing] connected");
        if (OnServiceConnected != null) OnServiceConnected(new UM_BillingConnectionResult { isSuccess = true });
    }

    public bool IsProductPurchased(string id) { return owned.Contains(id); }

    /// <summary>
    /// Answers at once through OnPurchaseFinished with no store screen, and IsProductPurchased only
    /// knows purchases paid in this run.
    /// </summary>
    public void Purchase(string id)
    {
        Debug.Log("[billing] purchase " + id + ": " + (answerPaid ? "paid" : "not paid"));
        if (answerPaid) owned.Add(id);
        if (OnPurchaseFinished != null) OnPurchaseFinished(new UM_PurchaseResult { isSuccess = answerPaid, product = new UM_InAppProduct { id = id } });
    }

    internal static void Reset() { answerPaid = false; Client.owned.Clear(); Client.IsConnected = false; Client.OnPurchaseFinished = null; Client.OnServiceConnected = null; }
}

public class AndroidInAppPurchaseManager
{
    public static readonly AndroidInAppPurchaseManager Instance = new AndroidInAppPurchaseManager();
    public void Purchase(string sku) { UM_InAppPurchaseManager.Client.Purchase(sku); }
}

public class GoogleProductTemplate
{
    public string SKU;
    public string LocalizedPrice = "";
}

public class AndroidNativeSettings
{
    public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();
    /// <summary>
    /// A fixed product list with empty prices, unlike the plugin's settings, which hold the
    /// products configured for the app.
    /// </summary>
    public List<GoogleProductTemplate> InAppProducts = new List<GoogleProductTemplate>
    {
        new GoogleProductTemplate { SKU = "cp_1" }, new GoogleProductTemplate { SKU = "cp_2" },
        new GoogleProductTemplate { SKU = "cp_3" }, new GoogleProductTemplate { SKU = "remove_ads" }
    };
}
