/*
 * Tracks the character's current action as a state that the other scripts query through static
 * members of the one instance that Start registers, so those members only work once Start has run.
 * StartAction sets the state with two countdowns. Each Update counts both down, fires the punch's
 * hit or the throw's release when the event countdown runs out, and when the action countdown runs
 * out returns to Idle, or to CarryingIdle after a pick-up. PlayerControl reports movement through
 * SetMovement, which only switches between the walking, turning and idle states, free or carrying.
 */
using UnityEngine;

// The character's actions: each lasts its duration, then the character is idle again
public class MainCharAnimations : MonoBehaviour {
	
	private static MainCharAnimations instance;
	
	public Transform rightHand;
	public Transform zapTarget;
	
	public float punchDuration = 0.5f;
	public float punchImpactTime = 0.2f;
	public float pickUpDuration = 0.6f;
	public float failPickUpDuration = 1f;
	public float throwDuration = 0.5f;
	public float throwReleaseTime = 0.25f;
	public float zapDuration = 1.5f;
	
	private MainCharState state = MainCharState.Idle;
	private float actionCountdown = 0;
	private float eventCountdown = 0;
	
	public static MainCharAnimations Instance
	{
		get { return instance; }
	}
	
	public static Transform RightHand
	{
		get { return instance.rightHand; }
	}
	
	void Start () {
		instance = this;
	}
	
	void Update () {
		// The moment of impact of a punch, the release of a throw
		if(eventCountdown > 0)
		{
			eventCountdown -= Time.deltaTime;
			// An event time of 0, as for pick-ups and zaps, never passes the outer check, so those
			// actions fire no event.
			if(eventCountdown <= 0)
			{
				if(state == MainCharState.Punching)
					InteractionSystem.HitEverything();
				else if(state == MainCharState.Throwing)
					InteractionSystem.SendFlying();
			}
		}
		
		if(actionCountdown > 0)
		{
			actionCountdown -= Time.deltaTime;
			if(actionCountdown <= 0)
			{
				// With the defaults, a punch hits at 0.2 s and ends at 0.5 s, and a throw releases
				// at 0.25 s and ends at 0.5 s.
				state = (state == MainCharState.PickingUp) ? MainCharState.CarryingIdle : MainCharState.Idle;
			}
		}
	}
	
	private void StartAction(MainCharState newState, float duration, float eventTime)
	{
		state = newState;
		actionCountdown = duration;
		eventCountdown = eventTime;
	}
	
	public static void SuspendEverything()
	{
		// A duration of 0 means Update never ends it, and SetMovement ignores this state, so the
		// character stays suspended until another StartAction.
		instance.StartAction(MainCharState.Suspended, 0, 0);
	}
	
	public static bool IsGettingZapped()
	{
		return instance.state == MainCharState.GettingZapped;
	}
	
	public static bool CanPunch()
	{
		// Only the three free states allow a punch or a pick-up. Carrying, acting and zapped
		// states do not.
		return instance.state == MainCharState.Idle || instance.state == MainCharState.Walking || instance.state == MainCharState.Turning;
	}
	
	public static bool CanPickup()
	{
		return CanPunch();
	}
	
	public static bool CanThrow()
	{
		return instance.state == MainCharState.CarryingIdle || instance.state == MainCharState.CarryingWalk || instance.state == MainCharState.CarryingTurn;
	}
	
	public static bool CanMove()
	{
		return CanPunch() || CanThrow();
	}
	
	// A throw carries the walking speed, so the character walks on through it
	public static bool CanWalk()
	{
		return CanMove() || instance.state == MainCharState.Throwing;
	}
	
	// Told by PlayerControl whether the character walks or turns
	public void SetMovement(bool walking, bool turning)
	{
		if(CanPunch())
			state = walking ? MainCharState.Walking : (turning ? MainCharState.Turning : MainCharState.Idle);
		else if(CanThrow())
			state = walking ? MainCharState.CarryingWalk : (turning ? MainCharState.CarryingTurn : MainCharState.CarryingIdle);
	}
	
	public void StartPunch()
	{
		StartAction(MainCharState.Punching, punchDuration, punchImpactTime);
		PlayerSoundManager.Hit();
	}
	
	public void StartPickUp(int hands, WeightGroup weightGroup)
	{
		StartAction(MainCharState.PickingUp, pickUpDuration, 0);
		PlayerSoundManager.PickUp(weightGroup);
	}
	
	public void StartFailPickUp(int hands, WeightGroup weightGroup)
	{
		StartAction(MainCharState.PickupFail, failPickUpDuration, 0);
		PlayerSoundManager.PickUpFail(weightGroup);
		PlayerSoundManager.MoreRageNeeded();
	}
	
	public void StartThrow()
	{
		StartAction(MainCharState.Throwing, throwDuration, throwReleaseTime);
		// Reads the held object, so a throw is only started while something is carried.
		PlayerSoundManager.Throw(InteractionSystem.takenObject.weightGroup);
	}
	
	public bool Zap(SphereZapper zapper)
	{
		// A zap that arrives while the character is already being zapped or is suspended is
		// refused and does not restart the countdown.
		if(state == MainCharState.GettingZapped || state == MainCharState.Suspended)
			return false;
		
		// The held object is dropped before the zap state begins.
		InteractionSystem.DropIt();
		PlayerSoundManager.Zap();
		StartAction(MainCharState.GettingZapped, zapDuration, 0);
		return true;
	}
}
