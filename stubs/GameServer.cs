// Stand-in for the game's server. NetworkManager hands it each request in process; the reply is worked out from the
// request and the game's data tables. It makes orders but takes no payment: that is the payment SDK's part.
using System;
using GOLib.ExtendType;
using SimpleJson;
using SLGSanGuo.DataClass;

public static class GameServer {
	public const int CODE_NO_SUCH_DATA = 1;
	const int LEVEL_UP_REWARD_GIFT_ID = 105;
	static int orderCount;

	public static JsonObject Handle( string action, JsonObject request ) {
		JsonObject reply = new JsonObject { { "code", NetworkManager.CODE_OK } };
		RechargeData recharge = request.ContainsKey( "id" ) ? DataManager.GetRechargeData( Convert.ToInt32( request["id"] ) ) : null;
		if( action == "gain_level_up_reward" ) {
			reply["reward"] = Reward( DataManager.GetGiftData( LEVEL_UP_REWARD_GIFT_ID ) );
		} else if( recharge == null || ( action == "pay_start" && Convert.ToSingle( request["price"] ) != recharge.Price ) ) {
			reply["code"] = CODE_NO_SUCH_DATA;
		} else if( action == "pay_start" ) {
			reply["orderGo"] = string.Format( "{0}-{1}", recharge.ID, ++orderCount );
		} else if( action == "pay_gift_recv" ) {
			reply["reward"] = Reward( DataManager.GetGiftData( recharge.Gifts ) );
		} else if( action == "month_card_recv" ) {
			int diamond = 0;
			foreach( Pair<int, Pair<int, int>> item in DataManager.GetGiftData( recharge.DailyGiftID ).RewardList ) {
				diamond += item.d1 == (int)ItemType.Diamond ? item.d2.d2 : 0;
			}
			reply["diamond"] = diamond;
		} else {
			reply["reward"] = Reward( DataManager.GetGiftData( recharge.DailyGiftID ) );
		}
		return reply;
	}

	static JsonObject Reward( GiftData gift ) {
		JsonArray items = new JsonArray();
		foreach( Pair<int, Pair<int, int>> item in gift.RewardList ) {
			items.Add( new JsonObject { { "type", item.d1 }, { "id", item.d2.d1 }, { "count", item.d2.d2 } } );
		}
		return new JsonObject { { "items", items } };
	}
}
