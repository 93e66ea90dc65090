public enum ItemType {
	Diamond = 1,
	Hero = 2
}

public enum sfxClipName {
	sfx_button_press
}

public enum ConfirmStyle {
	NoButton,
	Yes
}

public enum XiaoChanStyle {
	normal,
	naughty,
	auto
}

public enum DynamicAtlasEnum {
	LessUsed
}

/// <summary>
/// Hero ids are the ID column of Data/Hero; Unknow stands for the player before a name is given.
/// </summary>
public enum HeroId {
	Unknow = 0
}

public enum SoldierId {
	MinBing,
	JiBing,
	DunPaiBing,
	MiShuShi
}

public enum BattleType {
	Tutorial
}

public enum RenameType {
	NewName
}

public enum PropId {
	RenamingProp
}
