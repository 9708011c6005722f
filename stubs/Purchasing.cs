// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service these machines can't reach: the
// scene's buy button, whose every purchase answers unpaid by raising its failure event. Nothing makes
// it pay.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductMetadata
    {
        public string localizedTitle;
    }

    public class Product
    {
        public ProductMetadata metadata = new ProductMetadata();
    }

    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent onPurchaseComplete;
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed;

        public void PurchaseProduct()
        {
            Product product = new Product();
            product.metadata.localizedTitle = productId;
            onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
