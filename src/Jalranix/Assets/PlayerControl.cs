/*
 * Each frame reads the Vertical and Horizontal axes, zeroes the walking part unless
 * MainCharAnimations allows walking and the turning part unless it allows movement, then reports
 * the result back through SetMovement. The walking sound is switched only when walking starts or
 * stops. Turning and moving are scaled by time, and the signed walking speed is published in
 * MovementScale. Every frame of contact with a PowerUp asks it to be picked up.
 */
using UnityEngine;

// Walks the character with the "Vertical" axis and turns it with "Horizontal"
public class PlayerControl : MonoBehaviour {
	
	public float walkSpeed = 4f;
	public float turnSpeed = 180f;
	
	public static GameObject PlayerGameObject;
	public static float MovementScale;
	
	private CharacterController controller;
	private bool isWalking = false;
	
	void Start () {
		PlayerGameObject = gameObject;
		controller = GetComponent<CharacterController>();
	}
	
	void Update () {
		float walk = Input.GetAxis("Vertical");
		float turn = Input.GetAxis("Horizontal");
		if(!MainCharAnimations.CanWalk())
			walk = 0;
		if(!MainCharAnimations.CanMove())
			turn = 0;
		MainCharAnimations.Instance.SetMovement(walk != 0, turn != 0);
		
		if(isWalking != (walk != 0))
		{
			isWalking = walk != 0;
			PlayerSoundManager.ToggleWalking(isWalking);
		}
		
		transform.Rotate(Vector3.up, turn * turnSpeed * Time.deltaTime);
		MovementScale = walk * walkSpeed;
		// Moves along the facing direction: at full axis, 4 units per second.
		controller.Move(transform.forward * MovementScale * Time.deltaTime);
	}
	
	void OnCollisionEnter(Collision col)
	{
		PowerUp powerUp = col.gameObject.GetComponent<PowerUp>();
		if(powerUp != null)
		{
			powerUp.TryPickUp();
		}
	}
	
	void OnCollisionStay(Collision col)
	{
		OnCollisionEnter(col);
	}
}
