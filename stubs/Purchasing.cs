// Stand-in for Unity IAP (billing): the store knows the product ids it was given and answers unpaid — every purchase fails unless a test approved it with StandInStore.ApproveNextPurchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public class Product
    {
        public string id;
    }

    public interface IStoreListener
    {
        void OnInitialized();
        void OnPurchaseSucceeded(Product product);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public static class StandInStore
    {
        static IStoreListener pListener;
        static readonly Dictionary<string, Product> dictProducts = new Dictionary<string, Product>();
        static readonly List<string> listApproved = new List<string>();

        // Every purchase asked for and its answer ("id ok" / "id failed: reason"), for tests to read.
        public static readonly List<string> Log = new List<string>();

        public static void Initialize(IStoreListener listener, IEnumerable<string> productIds)
        {
            pListener = listener;
            dictProducts.Clear();
            foreach (string strId in productIds.Where(s => !string.IsNullOrEmpty(s)))
            {
                dictProducts[strId] = new Product { id = strId };
            }
            StandIns.SdkFrame.Later(() => listener.OnInitialized());
        }

        public static Product WithID(string productId)
        {
            Product pProduct;
            return productId != null && dictProducts.TryGetValue(productId, out pProduct) ? pProduct : null;
        }

        // Test-only: the next purchase of this product succeeds. The game never calls it.
        public static void ApproveNextPurchase(string productId)
        {
            listApproved.Add(productId);
        }

        public static void InitiatePurchase(string productId)
        {
            IStoreListener pAnswerTo = pListener;
            Product pProduct = WithID(productId) ?? new Product { id = productId };
            StandIns.SdkFrame.Later(() =>
            {
                PurchaseFailureReason eReason = WithID(productId) == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
                if (eReason == PurchaseFailureReason.PaymentDeclined && listApproved.Remove(productId))
                {
                    Log.Add(productId + " ok");
                    Debug.Log("[Store] purchase " + productId + " ok");
                    pAnswerTo.OnPurchaseSucceeded(pProduct);
                }
                else
                {
                    Log.Add(productId + " failed: " + eReason);
                    Debug.Log("[Store] purchase " + productId + " failed: " + eReason);
                    pAnswerTo.OnPurchaseFailed(pProduct, eReason);
                }
            });
        }
    }
}
