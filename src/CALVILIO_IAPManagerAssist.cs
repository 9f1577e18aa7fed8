/*
 * Starts the store once with the given product ids and answers price and buy requests only after
 * the store reports itself initialised. Every purchase outcome goes to the hero's
 * OnPurchaseResult. A buy that cannot start still reports a failure, so the caller gets an answer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases (pHero.pCALVILIO_IAPManagerAssist). Every answer of the store goes to
/// CALVILIO_GameView.pHero.OnPurchaseResult(productId, success).
/// </summary>
public class CALVILIO_IAPManagerAssist : IStoreListener
{
    bool bInitialised;
    bool bInitialising;

    public void InitializePurchasing(IEnumerable<string> productIds)
    {
        // A second call made while starting or after start is ignored, so later product ids are
        // never added.
        if (bInitialised || bInitialising)
        {
            return;
        }
        bInitialising = true;
        StandInStore.Initialize(this, productIds);
    }

    public bool isInitialisedSuccess()
    {
        return bInitialised;
    }

    /// <summary>The store gives no localised price, so a known product shows the game's own price.</summary>
    public string GetPriceforEachProduct(string productId)
    {
        CALVILIO_Hero pHero = CALVILIO_GameView.pHero;
        // Returns empty text until the store is ready, for an id the store does not know, or when
        // there is no hero.
        if (!bInitialised || StandInStore.WithID(productId) == null || pHero == null)
        {
            return string.Empty;
        }
        // Store items are searched before deals, and the first item whose
        // ProductID_GooglePlayStore matches gives the price.
        CALVILIO_PurchaseItemsData pItem = pHero.pPurchaseItemsData_Store.Concat(pHero.pPurchaseItemsData_Deals).FirstOrDefault(p => p.ProductID_GooglePlayStore == productId);
        return pItem == null ? string.Empty : pItem.DefaultPrice;
    }

    public void BuyProductID(string productId)
    {
        if (bInitialised && StandInStore.WithID(productId) != null)
        {
            StandInStore.InitiatePurchase(productId);
        }
        else
        {
            Debug.Log("[IAP] " + productId + " not available");
            CALVILIO_GameView.pHero.OnPurchaseResult(productId, false);
        }
    }

    public void OnInitialized()
    {
        bInitialising = false;
        bInitialised = true;
    }

    public void OnPurchaseSucceeded(Product product)
    {
        CALVILIO_GameView.pHero.OnPurchaseResult(product.id, true);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("[IAP] " + product.id + " failed: " + reason);
        CALVILIO_GameView.pHero.OnPurchaseResult(product.id, false);
    }
}
