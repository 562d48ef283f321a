// Stand-in for the Sparrow billing plug-in (the app store). No store is reached: prices come from
// the catalogue the host registers, and every purchase answers unpaid, on the next frame, unless a
// test's own call to PayNextPurchase lets one purchase be paid.
using System.Collections.Generic;
using UnityEngine;

public class Sparrow
{
    public delegate void PurchaseAnsweredHandler(string productId, bool paid);

    private static Sparrow instance;
    private readonly Dictionary<string, string> prices = new Dictionary<string, string>();
    private int paidPurchases;

    public static Sparrow GetInstance()
    {
        if (instance == null) instance = new Sparrow();
        return instance;
    }

    /// <summary>
    /// Host only: the store's price list; a new list starts a new store session.
    /// </summary>
    public void RegisterCatalogue(Dictionary<string, string> catalogue)
    {
        prices.Clear();
        foreach (KeyValuePair<string, string> entry in catalogue) prices[entry.Key] = entry.Value;
        paidPurchases = 0;
    }

    /// <summary>
    /// The store's price of the product, or null when the store does not list it.
    /// </summary>
    public string GetPurchasePrice(string productId)
    {
        string price;
        return prices.TryGetValue(productId, out price) ? price : null;
    }

    /// <summary>
    /// Tests only: the next purchase of a listed product is paid.
    /// </summary>
    public void PayNextPurchase()
    {
        paidPurchases++;
    }

    /// <summary>
    /// Asks the store; the answer comes on the next frame.
    /// </summary>
    public void Purchase(string productId, PurchaseAnsweredHandler onAnswered)
    {
        bool paid = paidPurchases > 0 && prices.ContainsKey(productId);
        if (paid) paidPurchases--;
        SparrowAnswer answer = new GameObject("SparrowAnswer").AddComponent<SparrowAnswer>();
        answer.Answer = delegate { onAnswered(productId, paid); };
    }

    private class SparrowAnswer : MonoBehaviour
    {
        public System.Action Answer;

        private void Update()
        {
            Destroy(gameObject);
            Answer();
        }
    }
}
