/*
 * Reads each data table once and caches its rows, then finds rows by matching the first column's
 * text against an id and wraps them in the typed row classes.
 */
using System.Collections.Generic;
using SLGSanGuo.DataClass;
using UnityEngine;

/// <summary>
/// The game's data tables: tab-separated text assets under Resources/Data, a header line first, each read once.
/// </summary>
public class DataManager {
	static Dictionary<string, List<string[]>> tables = new Dictionary<string, List<string[]>>();

	public static List<string[]> GetTable( string name ) {
		if( !tables.ContainsKey( name ) ) {
			List<string[]> rows = new List<string[]>();
			// A missing asset makes the cast give null and .text throw. Stripping '\r' lets files
			// with Windows line endings split cleanly.
			string[] lines = ( Resources.Load( "Data/" + name ) as TextAsset ).text.Replace( "\r", "" ).Split( '\n' );
			// Starting at 1 skips the header line, and blank lines, such as a trailing newline,
			// are skipped too.
			for( int i = 1; i < lines.Length; i++ ) {
				if( lines[i] != string.Empty ) {
					rows.Add( lines[i].Split( '\t' ) );
				}
			}
			tables[name] = rows;
		}
		return tables[name];
	}

	public static string[] GetRow( string table, int id ) {
		// The comparison is textual, so a cell "07" does not match id 7. A missing id gives null.
		return GetTable( table ).Find( row => row[0] == id.ToString() );
	}

	public static RechargeData GetRechargeData( int id ) {
		string[] row = GetRow( "Recharge", id );
		return row == null ? null : new RechargeData( row );
	}

	public static GiftData GetGiftData( int id ) {
		string[] row = GetRow( "Gift", id );
		return row == null ? null : new GiftData( row );
	}

	public static string GetDollarPrice( int yuan ) {
		// A price with no row makes the indexing throw.
		return GetRow( "DollarPrice", yuan )[1];
	}

	public static TutorialDataHolder GetTutorialDatas() {
		// New TutorialData objects are built on every call, although the rows underneath are
		// cached.
		return new TutorialDataHolder { list = GetTable( "Tutorial" ).ConvertAll( row => new TutorialData( row ) ) };
	}

	public static TutorialData GetTutorialData( int id ) {
		return new TutorialData( GetRow( "Tutorial", id ) );
	}
}
