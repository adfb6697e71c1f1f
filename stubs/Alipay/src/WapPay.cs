// Stands in for the Alipay WAP payment helper: no payment service here, so nothing is ever paid.
namespace AlipayBase {

	public static class WapPay {
		public static string partner;
		public static string callbackUrl;
		public static string notifyUrl;
		public static string merchantUrl;

		public static void SetAlipayInfo(string partner, string callbackUrl, string notifyUrl, string merchantUrl) {
			WapPay.partner = partner;
			WapPay.callbackUrl = callbackUrl;
			WapPay.notifyUrl = notifyUrl;
			WapPay.merchantUrl = merchantUrl;
		}

		// Always unpaid: no payment address, and the reason in urlOrErr.
		public static bool GenWapPayUrl(string userId, string subject, float price, int productId, ref string urlOrErr) {
			urlOrErr = "no payment service: " + subject + " (" + price + ") for " + userId + " is not paid";
			return false;
		}
	}
}
