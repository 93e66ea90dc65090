public class Constant {
	public const int NEWB_REWARD_LEVEL = 10;
	// Ids of the two monthly cards in Data/Recharge.
	public const int MONTH_CARD_RECHARGE_ID = 7;
	public const int MONTH_CARD_RECHARGE_ID2 = 8;
}
