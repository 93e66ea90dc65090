using System.Collections.Generic;
using System.Globalization;
using GOLib.ExtendType;

namespace SLGSanGuo.DataClass {

	/// <summary>
	/// A row of Data/Recharge. Price is in yuan; Gifts is the gift pack it gives (0 for none) and DailyGiftID a
	/// monthly card's daily reward.
	/// </summary>
	public class RechargeData {
		public int ID;
		public string Name;
		public float Price;
		public int Gifts;
		public int DailyGiftID;

		public RechargeData( string[] row ) {
			ID = int.Parse( row[0] );
			Name = row[1];
			Price = float.Parse( row[2], CultureInfo.InvariantCulture );
			Gifts = int.Parse( row[3] );
			DailyGiftID = int.Parse( row[4] );
		}
	}

	/// <summary>
	/// A row of Data/Gift. Its rewards are written "type:id:count", separated by ';'.
	/// </summary>
	public class GiftData {
		public string Name;
		public List<Pair<int, Pair<int, int>>> RewardList = new List<Pair<int, Pair<int, int>>>();

		public GiftData( string[] row ) {
			Name = row[1];
			foreach( string reward in row[2].Split( ';' ) ) {
				string[] parts = reward.Split( ':' );
				RewardList.Add( new Pair<int, Pair<int, int>>( int.Parse( parts[0] ), new Pair<int, int>( int.Parse( parts[1] ), int.Parse( parts[2] ) ) ) );
			}
		}
	}

	/// <summary>
	/// A row of Data/Tutorial. Speaker is empty for the narrator, else a hero id.
	/// </summary>
	public class TutorialData {
		public int ID;
		public int IndicatorIndex;
		public int ActionIndex;
		public int SpeakIndex;
		public string Speaker;
		public int ScreenMask;
		public int ScreenBlock;
		public int DialogOffset;

		public TutorialData( string[] row ) {
			ID = int.Parse( row[0] );
			IndicatorIndex = int.Parse( row[1] );
			ActionIndex = int.Parse( row[2] );
			SpeakIndex = int.Parse( row[3] );
			Speaker = row[4];
			ScreenMask = int.Parse( row[5] );
			ScreenBlock = int.Parse( row[6] );
			DialogOffset = int.Parse( row[7] );
		}
	}

	public class TutorialDataHolder {
		public List<TutorialData> list;
	}
}
