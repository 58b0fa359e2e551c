/// <summary>
/// Enumerates the minigame states: twelve pictures, then two BSOD states.
/// </summary>
public enum MiniGameState
{
	Picture1,
	Picture2,
	Picture3,
	Picture4,
	Picture5,
	Picture6,
	Picture7,
	Picture8,
	Picture9,
	Picture10,
	Picture11,
	Picture12,
	BSODwithWait,
	BSODPressAnyKey

}
