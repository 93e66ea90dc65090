using System.Collections.Generic;

/// <summary>
/// The game's texts from Data/Text; "\n" in a text is a line break, and an unknown key gives the key itself.
/// </summary>
public class LocalizationTool {
	static Dictionary<string, string> texts;

	public static string GetText( string key ) {
		if( texts == null ) {
			texts = new Dictionary<string, string>();
			foreach( string[] row in DataManager.GetTable( "Text" ) ) {
				texts[row[0]] = row[1].Replace( "\\n", "\n" );
			}
		}
		string text;
		return texts.TryGetValue( key, out text ) ? text : key;
	}
}
