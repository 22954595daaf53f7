// Stand-in for Unity IAP's receipt validation and its generated "Tangle" key classes (not available here): the
// tangles hold no key data and the validator refuses every receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("receipt validation is not available here: the receipt is refused");
        }
    }

    public class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public class AppleTangle { public static byte[] Data() { return new byte[0]; } }
    public class UnityChannelTangle { public static byte[] Data() { return new byte[0]; } }
}
