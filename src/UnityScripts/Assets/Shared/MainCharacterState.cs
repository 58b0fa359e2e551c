/// <summary>
/// Enumerates the states the main character can be in.
/// </summary>
public enum MainCharState
{
	Idle,
	Turning,
	Walking,
	Punching,
	PickingUp,
	Throwing,
	CarryingIdle,
	CarryingWalk,
	CarryingTurn,
	GettingZapped,
	PickupFail,
	Suspended
}
