// Stand-in for Unity IAP's codeless purchasing (UnityEngine.Purchasing): a billing service is not
// rebuilt. It is initialised at once and every product answers unpaid (no receipt); only a test's own
// call can give a product a receipt.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
    }

    public class Product
    {
        public string receipt { get; internal set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
    }

    public class CodelessIAPStoreListener
    {
        internal readonly Dictionary<string, Product> products = new Dictionary<string, Product>();

        public static bool initializationComplete => true;
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();

        public Product GetProduct(string productId)
        {
            if (!products.TryGetValue(productId, out var product))
            {
                products[productId] = product = new Product();
            }
            return product;
        }
    }
}
