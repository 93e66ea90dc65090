/// <summary>
/// Passes a payment request with its order details straight to PaySdk.Pay.
/// </summary>
public class AndroidInterfaces {
	public static void CallSdkPay( string uid, string productName, string price, string orderId, string callbackUrl ) {
		PaySdk.Pay( uid, productName, price, orderId, callbackUrl );
	}
}
