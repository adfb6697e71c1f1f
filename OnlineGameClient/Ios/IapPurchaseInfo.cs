namespace Li.Ios
{
    /// <summary>
    /// Plain public fields; this class neither checks nor fills them.
    /// </summary>
    public class IapPurchaseInfo
    {
        public string productId;
        public string receipt;
        public string transactionId;
    } // end of class IapPurchaseInfo
} // end of namespace Li.Ios
