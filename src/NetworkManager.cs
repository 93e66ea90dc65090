/*
 * Each call builds a JsonObject request, with the recharge id for the recharge calls, and passes
 * it with an action name to GameServer.Handle. The reply reaches the callback synchronously,
 * before the request method returns.
 */
using System;
using SimpleJson;

/// <summary>
/// Sends the game's requests to its server and hands each reply to the caller's callback.
/// </summary>
public class NetworkManager {
	public const int CODE_OK = 0;
	/// <summary>
	/// This is replaced by the host's --channel argument.
	/// </summary>
	public static string channel = "android";
	public static NetworkManager Instance = new NetworkManager();

	public static void GainLevelUpReward( Action<JsonObject> callback ) {
		Send( "gain_level_up_reward", new JsonObject(), callback );
	}

	public static void PayGiftRecv( int rechargeId, Action<JsonObject> callback ) {
		Send( "pay_gift_recv", new JsonObject { { "id", rechargeId } }, callback );
	}

	public static void MonthCardRecv( Action<JsonObject> callback ) {
		// The two month-card calls differ only in their action name and fixed recharge id from
		// Constant.
		Send( "month_card_recv", new JsonObject { { "id", Constant.MONTH_CARD_RECHARGE_ID } }, callback );
	}

	public static void SuperMonthCardRecv( Action<JsonObject> callback ) {
		Send( "super_month_card_recv", new JsonObject { { "id", Constant.MONTH_CARD_RECHARGE_ID2 } }, callback );
	}

	/// <summary>
	/// Unlike the other requests, PayStart is an instance method, so it is called through Instance.
	/// It sends both the id and the price.
	/// </summary>
	public void PayStart( float price, int rechargeId, Action<JsonObject> callback ) {
		Send( "pay_start", new JsonObject { { "id", rechargeId }, { "price", price } }, callback );
	}

	static void Send( string action, JsonObject request, Action<JsonObject> callback ) {
		callback( GameServer.Handle( action, request ) );
	}
}
