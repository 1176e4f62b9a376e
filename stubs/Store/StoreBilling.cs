// Stand-in for the platform app store's billing (the Google Play / App Store payment behind the
// game's in-app purchases). Nobody is there to pay: a purchase answers unpaid, unless a test has
// paid for that product first (Pay, seen only by the tests' assembly).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("CyreLor.Tests")]

namespace Store
{
  public static class StoreBilling
  {
    private static readonly List<string> paid = new List<string>();

    /// <summary>Asks the store for a product; onResult gets the transaction id when paid, null when not.</summary>
    public static void Purchase(string productId, Action<string> onResult)
    {
      onResult(paid.Remove(productId) ? Guid.NewGuid().ToString("N") : null);
    }

    /// <summary>A test pays for the next purchase of the product.</summary>
    internal static void Pay(string productId) => paid.Add(productId);
  }
}
