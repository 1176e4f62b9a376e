// Stand-in for the platform app store's billing (the Google Play / App Store payment behind the
// game's in-app purchases). Nobody is there to pay: a purchase answers unpaid, unless a test has
// paid for that product first (Pay, seen only by the tests' assembly). The store keeps what was
// bought with its transaction, and Restore answers each of those.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CyreLor.Tests")]

namespace Store
{
  public static class StoreBilling
  {
    private static readonly List<string> paid = new List<string>();
    private static readonly List<(string productId, string transactionId)> bought = new List<(string, string)>();

    /// <summary>Asks the store for a product; onResult gets the transaction id when paid, null when not.</summary>
    public static void Purchase(string productId, Action<string> onResult)
    {
      string transactionId = paid.Remove(productId) ? Guid.NewGuid().ToString("N") : null;
      if (transactionId != null) bought.Add((productId, transactionId));
      onResult(transactionId);
    }

    /// <summary>Answers each product bought here with its transaction id.</summary>
    public static void Restore(Action<string, string> onProduct)
    {
      foreach (var (productId, transactionId) in bought.ToArray()) onProduct(productId, transactionId);
    }

    /// <summary>A test pays for the next purchase of the product.</summary>
    internal static void Pay(string productId) => paid.Add(productId);
  }
}
