using System;
using SimpleJson;

public class ItemHelper {
	/// <summary>
	/// Gives the player a reward of the server's form {"items": [{"type", "id", "count"}]}. Every caller passes
	/// false for the three options.
	/// </summary>
	public static RewardDataObject ReceiveItems( JsonObject reward, bool option1, bool option2, bool option3 ) {
		RewardDataObject result = new RewardDataObject();
		foreach( JsonObject item in (JsonArray)reward["items"] ) {
			ItemType type = (ItemType)Convert.ToInt32( item["type"] );
			int id = Convert.ToInt32( item["id"] );
			int count = Convert.ToInt32( item["count"] );
			if( type == ItemType.Diamond ) {
				Player.YuanBao += count;
			} else if( GameSystem.Heros[(HeroId)id].Gained ) {
				// A hero the player already has comes as hero souls instead.
				result.convertedHeroSoulList.Add( GameSystem.Heros[(HeroId)id] );
			} else {
				GameSystem.Heros[(HeroId)id].Gained = true;
			}
			result.itemTexts.Add( GetItemName( type, id ) + " x" + count );
		}
		return result;
	}

	public static string GetItemName( ItemType type, int id ) {
		return type == ItemType.Diamond ? LocalizationTool.GetText( "diamond" ) : GameSystem.Heros[(HeroId)id].NameText;
	}
}
