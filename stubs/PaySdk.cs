// Stand-in for the Android payment SDK behind AndroidInterfaces.CallSdkPay. It takes no payment: every order is
// logged and answered unpaid, so nothing here ever reaches GiftBagUI.PaySuccessFinish.
using UnityEngine;

public static class PaySdk {
	public static void Pay( string uid, string productName, string price, string orderId, string callbackUrl ) {
		Debug.Log( string.Format( "PaySdk: order {0} for {1} ({2}) by player {3}: not paid", orderId, productName, price, uid ) );
	}
}
