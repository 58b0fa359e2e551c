/// <summary>
/// Defines the selectable languages and the numbered levels that scene loading uses.
/// </summary>
public enum LangValue
{
	English,
	Danish
}

public enum LevelIds
{
	SelectLanguage = 0,
	WaitOnLoad = 1,
	Minigame = 2,
	WaitOnLoad2 = 3,
	IntroAnimation = 4,
	InGame = 5,
	GameOverTimeOut = 6,
	GameOverFalling = 7,
	GameOverOutOfRage = 8,
	Credits = 9
}
