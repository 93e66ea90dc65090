/*
 * Holds the player's state in static fields. Setting either card-day property stores the value and
 * raises its event on Instance, even when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using SLGSanGuo.DataClass;

public class Player {
	public static Player Instance = new Player();
	public event Action Event_MonthCardDaysChanged;
	public event Action Event_SuperMonthCardDaysChanged;

	public static string PlayerName = string.Empty;
	public static int UID = 10001;
	public static int HeadIconId = 1;
	public static int YuanBao;
	public static bool HasGainedLevelUpReward;
	// Gift packs paid for: false until the pack's reward is claimed.
	public static Dictionary<int, bool> PayGiftIds = new Dictionary<int, bool>();
	public static bool MonthCardRecv;
	public static bool SuperMonthCardRecv;
	static int monthCardDays;
	static int superMonthCardDays;

	public static int MonthCardDays {
		get { return monthCardDays; }
		set {
			monthCardDays = value;
			if( Instance.Event_MonthCardDaysChanged != null ) {
				Instance.Event_MonthCardDaysChanged();
			}
		}
	}

	public static int SuperMonthCardDays {
		get { return superMonthCardDays; }
		set {
			superMonthCardDays = value;
			if( Instance.Event_SuperMonthCardDaysChanged != null ) {
				Instance.Event_SuperMonthCardDaysChanged();
			}
		}
	}

	public static bool IsGiftBagRechargeId( int id ) {
		RechargeData data = DataManager.GetRechargeData( id );
		// An id absent from Data/Recharge, or whose Gifts is 0, is not a gift pack; for example, a
		// row with Gifts 0 gives false.
		return data != null && data.Gifts != 0;
	}
}
