using UnityEngine;

public class CityUI : BaseUI {
	public GameObject monthCardDot;
	public GameObject giftBagButton;

	public void ShowMonthCardDot( bool show ) {
		monthCardDot.SetActive( show );
	}

	/// <summary>
	/// The gift pack button stays while some gift pack's reward is not yet claimed.
	/// </summary>
	public void CheckGiftBagButton() {
		giftBagButton.SetActive( DataManager.GetTable( "Recharge" ).Exists( row => {
			int id = int.Parse( row[0] );
			bool claimed;
			return Player.IsGiftBagRechargeId( id ) && !( Player.PayGiftIds.TryGetValue( id, out claimed ) && claimed );
		} ) );
	}
}
