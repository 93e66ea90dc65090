/// <summary>
/// A hero whose name and sprite name come from its Data/Hero row, looked up by id.
/// </summary>
public class Hero {
	public bool Gained;
	public string NameText;
	public string SpriteNameText;

	public Hero( HeroId id, int level, bool gained ) {
		string[] row = DataManager.GetRow( "Hero", (int)id );
		NameText = row[1];
		SpriteNameText = row[2];
		Gained = gained;
	}
}
