/*
 * Handles the player's pick-up, carry, throw and punch. The trigger callbacks keep pickupItems and
 * pickupColliders in step with whatever overlaps this object. While nothing is carried, Update
 * chooses a candidate each frame, moves the pickup tint onto it, and starts a pickup on Fire1 or a
 * punch on Fire2; while carrying, Fire1 starts a throw animation. Static members reach the single
 * instance set in Start, so animation code can call HitEverything, SendFlying and DropIt. Attack
 * trackers are pooled: an inactive clone of attackOriginal is reused, and a new one is made when
 * none is free.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractionSystem : MonoBehaviour {
	
	/// <summary>
	/// These per-level tables are indexed by ScoreSystem.RageLevelNumber, so each needs one entry
	/// per rage level.
	/// </summary>
	public float[] throwSpeeds = new float[3] {10f, 12f, 18f};
	public float[] PunchForce = new float[3] {10f, 20f, 45f};
	
	public Color pickupTintColor = Color.green;
	public static Color PickupTintColor{ get{ return instance.pickupTintColor;}}
	
	public bool showPickupboxDebugMessages= false;
	
	public float[] punchRadius = new float[3] {0.5f, 0.5f, 0.5f};
	public float[] punchSphereOffset = new float[3] {0.2f, 0.2f, 0.2f};
	
	public static Transform smokeCloud;
	public Transform smokeCloudPrefab;
	
	public static DynamicItem takenObject;
	Attack atk;

	public Transform[] hitEffects = new Transform[3];
	
	//hit sounds
	public SoundGroup[] impactSounds = new SoundGroup[3];
	
	//Attack trackers
	static InteractionSystem instance;
	public Transform attackOriginal;
	List<Attack> attackPool;
	
	//Pick-uppers
	DynamicItem pickupItem;
	DynamicItem cannotPickupItem;
	DynamicItem lastPickupItem;
	DynamicItem[] pickUpCandidates = new DynamicItem[3];
	float[] pickUpCandidatesDist = new float[3] {float.MaxValue, float.MaxValue, float.MaxValue};
	List<DynamicItem> pickupItems = new List<DynamicItem>(10);
	List<Collider> pickupColliders = new List<Collider>(40);
	
	// Use this for initialization
	void Start () {
		// A second instance logs an error and pauses the editor; the static instance stays the
		// first one.
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.LogError("Two instances of InteractionSystem");
			Debug.Break();
		}
		
		smokeCloud = smokeCloudPrefab;
		
		attackPool = new List<Attack>(10);
		// Deactivating the template makes it count as a free tracker; it is the pool's first
		// entry.
		attackOriginal.gameObject.active = false;
		attackPool.Add(attackOriginal.GetComponent<Attack>());
		
		// Count is 1 here, so the loop adds nothing and the pool grows only through
		// GetNextAttackTracker.
		int poolStart = attackPool.Count;
		for(int i = 1; i < poolStart; ++i)
		{
			attackPool.Add(AddAttackTracker());
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// While an item is held, the search, the tint update and punching are all skipped; only a
		// throw can start.
		if(takenObject != null)
		{
			if(Input.GetButtonDown("Fire1") && MainCharAnimations.CanThrow())
			{
				MainCharAnimations.Instance.StartThrow();
			}
		}
		else
		{
			//normal behavior
			FindPickupItems();
			// The tint changes only when the candidate changes: the old candidate loses it and the
			// new one gains it.
			if(lastPickupItem != pickupItem && takenObject == null)
			{
				if(lastPickupItem != null)
					lastPickupItem.pickupTint = false;
				if(pickupItem != null)
					pickupItem.pickupTint = true;
				lastPickupItem = pickupItem;
			}
			
			if(Input.GetButtonDown("Fire1"))
				PickupClosest();
			
			if(Input.GetButtonDown("Fire2"))
				StartHit();
			
		}
		
		// PickupClosest sets this countdown to 1 s. When it reaches 0 or below, collisions come
		// back on the held item; the initial -3 keeps this block idle until the first pickup.
		if(CarrieditemCollideCountDown > 0)
		{
			CarrieditemCollideCountDown -= Time.deltaTime;
			if(takenObject != null && CarrieditemCollideCountDown <= 0)
			{
				takenObject.rigidbody.detectCollisions = true;
			}
		}
	}
	
	public float CarrieditemCollideCountDown = -3;
	
	public Attack GetNextAttackTracker()
	{
		
		// A tracker is free while its GameObject is inactive. The first free tracker is reused; if
		// every tracker is active, a new clone is added to the pool.
		foreach(Attack attack in attackPool)
		{
			if(!attack.gameObject.active)
			{
				attack.Initialize();
				return attack;
			}
		}
		
		Attack newAttack = AddAttackTracker();
		newAttack.Initialize();
		attackPool.Add(newAttack);
		return newAttack;
	}
	
	Attack AddAttackTracker()
	{
		// Clones share the template's parent and start inactive, so they count as free until they
		// are handed out.
		Transform obj = (Transform)Instantiate(attackOriginal);
		obj.parent = attackOriginal.parent;
		Attack attack = obj.GetComponent<Attack>();
		attack.gameObject.active = false;
		return attack;
	}
	
	void PickupClosest()
	{
		if(!MainCharAnimations.CanPickup() || takenObject != null) return;
		
		if(pickupItem != null)
		{
			takenObject = pickupItem;
			takenObject.pickupTint = false;
			
			// The item is kinematic and ignores collisions while in hand, so physics cannot push
			// it out of the hand until the countdown restores collisions.
			takenObject.rigidbody.isKinematic = true;
			takenObject.rigidbody.detectCollisions = false;
			
			CarrieditemCollideCountDown = 1f;
			
			// With a separate handle, the hierarchy is inverted: the item becomes a child of its
			// handle, and the handle is placed at the hand, so the item follows. LooseItem undoes
			// this. Without a handle, the item itself is parented to the hand at fixed offsets.
			if(pickupItem.pickupHandle != pickupItem.transform)
			{
				pickupItem.pickupHandle.parent = null;
				pickupItem.transform.parent = pickupItem.pickupHandle;
				pickupItem.pickupHandle.position = MainCharAnimations.RightHand.position;
				pickupItem.pickupHandle.parent = MainCharAnimations.RightHand;
				pickupItem.pickupHandle.localPosition += new Vector3(0f,-0.19f,0f);
				pickupItem.pickupHandle.localRotation = Quaternion.Euler(40f, 90f, 179f);
			}
			else
			{
				pickupItem.pickupHandle.parent = MainCharAnimations.RightHand;
				pickupItem.pickupHandle.localPosition = new Vector3(-0.1095407f,-0.08968978f,0.0102614f);
				pickupItem.pickupHandle.localRotation = Quaternion.Euler(27.45801f, 100.9658f, 190.0969f);

			}

			//ignore Player		
			foreach(Collider col in pickupItem.GetComponentsInChildren<Collider>())
			{
				Physics.IgnoreCollision(PlayerControl.PlayerGameObject.collider, col);
			}
			
			
			// The item stays indestructible while held; LooseItem clears the flag.
			takenObject.IsIndestructable = true;
			// Removing the item from the candidate list stops it from being chosen again while it
			// is held.
			RemovePickupItem(pickupItem);
			// Light items use pick-up variant 1, and every other weight group uses 2.
			if(pickupItem.weightGroup == WeightGroup.Light)
			{
				MainCharAnimations.Instance.StartPickUp(1, pickupItem.weightGroup);
			}
			else
			{
				MainCharAnimations.Instance.StartPickUp(2, pickupItem.weightGroup);
			}
			
			// One Throw tracker is registered on the item and frozen while it is carried;
			// LooseItem unfreezes it through the stored atk.
			atk = instance.GetNextAttackTracker();
			atk.attackType = AttackType.Throw;
			
			takenObject.AffectByAttack(atk);
			atk.freezeAttackCount = true;
		}
		else if(cannotPickupItem != null)
		{
			//Failed pickup animation
			if(cannotPickupItem.weightGroup == WeightGroup.Light)
			{
				MainCharAnimations.Instance.StartFailPickUp(1, cannotPickupItem.weightGroup);
			}
			else
			{
				MainCharAnimations.Instance.StartFailPickUp(2, cannotPickupItem.weightGroup);
			}
			
			Debug.Log("Tried to pick up "+cannotPickupItem.gameObject.name+", but it is too heavy!");
			Debug.LogError("FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT! FIXIT!");
		}
	}
	
	public void FindPickupItems()
	{
		for(int i = 0; i < pickUpCandidates.Length; ++i)
		{
			pickUpCandidates[i] = null;
		}
		for(int i = 0; i < pickUpCandidatesDist.Length; ++i)
		{
			pickUpCandidatesDist[i] = float.MaxValue;
		}
		
		// Keeps the nearest item per weight group by squared distance, which ranks the same as
		// true distance without a square root. The weight group value indexes the three-slot
		// arrays, so it must be 0 to 2.
		foreach(DynamicItem item in pickupItems)
		{
			int weightGroupNumber = (int)item.weightGroup;
			
			float distance = (item.transform.position - transform.position).sqrMagnitude;
			
			if(distance < pickUpCandidatesDist[weightGroupNumber])
			{
				pickUpCandidates[weightGroupNumber] = item;
				pickUpCandidatesDist[weightGroupNumber] = distance;
			}
		}
		
		pickupItem = null;
		cannotPickupItem = null;
		
		// Walks from the heaviest group down and takes the first pickable item whose group is at
		// most the adrenaline level. Pickable heavier items passed on the way are written to
		// cannotPickupItem, so the last one written, the lightest too-heavy item, is kept.
		// Example: at level 0 with pickable items in groups 2, 1 and 0, pickupItem is the group 0
		// item and cannotPickupItem is the group 1 item.
		for(int i = pickUpCandidates.Length -1; i >= 0; --i)
		{
			if(pickUpCandidates[i] != null && pickUpCandidates[i].canBePickedUp)
			{
				if((int)pickUpCandidates[i].weightGroup <= (int)ScoreSystem.CurrentAdrenalineLevel)
				{
					pickupItem = pickUpCandidates[i];
					break;
				}
				cannotPickupItem = pickUpCandidates[i];
			}
		}
	}
	
	
	
	public static void RemoveItem(DynamicItem item)
	{
		instance.RemovePickupItem(item);
	}
	public void RemovePickupItem(DynamicItem item)
	{
		pickupItems.Remove(item);
	}
	
	
	void StartHit()
	{
		if(MainCharAnimations.CanPunch())
			MainCharAnimations.Instance.StartPunch();
	}
	
	public static void HitEverything()
	{
		instance.HitEverythingLocal();	
	}
	
	/// <summary>
	/// This expects a held item. It leaves forward at PlayerControl.MovementScale +
	/// throwSpeeds[level]; at level 2 with a scale of 3 that is 3 + 18 = 21.
	/// </summary>
	public static void SendFlying()
	{
		takenObject.AllowFirstCrash = true;
		takenObject.rigidbody.isKinematic = false;
		takenObject.rigidbody.detectCollisions = true;
		takenObject.rigidbody.velocity = instance.transform.forward * (PlayerControl.MovementScale + instance.throwSpeeds[ScoreSystem.RageLevelNumber]);
		LooseItem();
	}
	
	static void LooseItem()
	{
		// Undoes the handle inversion from PickupClosest, making the item the root again and its
		// handle a child.
		if(takenObject.pickupHandle != takenObject.transform)
		{
			takenObject.transform.parent = null;
			takenObject.pickupHandle.parent = takenObject.transform;
		}
		else
			takenObject.transform.parent = null;
		
		takenObject.IsIndestructable = false;
		instance.atk.freezeAttackCount = false;
		takenObject = null;
	}
	
	/// <summary>
	/// Does nothing when nothing is held; otherwise it adds a small push of (forward + 0.5 up) * 2
	/// before releasing.
	/// </summary>
	public static void DropIt()
	{
		if(takenObject != null)
		{
			takenObject.rigidbody.isKinematic = false;
			takenObject.rigidbody.velocity += (instance.transform.forward + instance.transform.up * 0.5f) * 2f;
			takenObject.rigidbody.detectCollisions = true;
			takenObject.transform.parent = null;
			
			LooseItem();
		}
	}
	
	void HitEverythingLocal()
	{
		// One Punch tracker is shared by every item this punch reaches.
		Attack atk = GetNextAttackTracker();
		atk.attackType = AttackType.Punch;
		//hit everything in radius
		
		
		Vector3 basePoint = MainCharAnimations.RightHand.position;
		// The sphere's centre is pushed ahead of the right hand along the player's forward, and
		// its offset and radius come from the current rage level.
		Collider[] hitColliders = Physics.OverlapSphere(basePoint + transform.forward*punchSphereOffset[ScoreSystem.RageLevelNumber], punchRadius[ScoreSystem.RageLevelNumber]);
		
		List<DynamicItem> hitItems = new List<DynamicItem>();
		
		foreach(Collider col in hitColliders)
		{
			// One item can own several colliders, so distinct items are collected first; each item
			// is then hit once.
			DynamicItem item = DynamicItem.FindDynamicItemInParents(col.gameObject);
			
			if(item != null && !hitItems.Contains(item))
			{
				hitItems.Add(item);
			}
		}
		
		int realHitCounter = 0;
		for(int i = hitItems.Count-1; i >= 0; --i)
		{
			DynamicItem item = hitItems[i];
			
			// Dead items take neither force nor damage, and they do not count toward playing the
			// effects.
			if(item.IsDead()) 
				continue;
				
			realHitCounter++;
			
			//Calculate force
			Vector3 pushDirection = item.transform.position - basePoint;
			// Horizontal direction first, then a fixed 0.5 lift. At level 0 with mass 2 this adds
			// 5 horizontally and 2.5 up; an item straight above the hand normalises to zero and
			// gets only the lift.
			pushDirection.y = 0;
			pushDirection.Normalize();
			pushDirection.y = 0.5f;
			item.rigidbody.velocity += pushDirection * PunchForce[ScoreSystem.RageLevelNumber] / item.rigidbody.mass;
		
			
			if(item.TakesDamageFromPunch())
			{
				Vector3 hitPosition = item.rigidbody.ClosestPointOnBounds(basePoint);
				
				Vector3 diff = Vector3.Normalize(basePoint - hitPosition);
				
				Vector3 deathForce = diff * PunchForce[ScoreSystem.RageLevelNumber] / item.rigidbody.mass;
				item.AffectByAttack(atk);
				
				// When TakeDamage returns true, the item's colliders and entry leave the pickup
				// lists, so it can no longer be chosen.
				if(item.TakeDamage(hitPosition, diff, deathForce))
				{
					//remove all colliders
					foreach(Collider col in item.gameObject.GetComponentsInChildren<Collider>())
					{
						pickupColliders.Remove(col);
					}
					RemovePickupItem(item);
				}
			}
			else
			{
				
				item.AffectByAttack(atk);
			}
		}
		
		// Effects and sound play once per punch, and only if at least one living item was hit; one
		// effect copy faces the camera and one has no rotation.
		if(realHitCounter > 0)
		{
			//make that sound!
			Instantiate(hitEffects[ScoreSystem.RageLevelNumber], MainCharAnimations.RightHand.transform.position, Quaternion.LookRotation(Camera.main.transform.forward, Vector3.up));
			Instantiate(hitEffects[ScoreSystem.RageLevelNumber], MainCharAnimations.RightHand.transform.position, Quaternion.identity);

			SoundManager.PlayRandomSound(impactSounds[ScoreSystem.RageLevelNumber], basePoint, null);
		}
	}
	
	public static void MakeSmoke(Vector3 position)
	{
		Instantiate(smokeCloud, position, Quaternion.identity);
	}
	
	void OnTriggerEnter(Collider col)
	{
		DynamicItem item = DynamicItem.FindDynamicItemInParents(col.gameObject);
		
		if(item == null) return;
		
		// Colliders are tracked one by one, while each item is listed once however many of its
		// colliders enter.
		if(!pickupColliders.Contains(col))
			pickupColliders.Add(col);
		
		if(!pickupItems.Contains(item))
		{
			pickupItems.Add(item);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		DynamicItem item = DynamicItem.FindDynamicItemInParents(col.gameObject);
		pickupColliders.Remove(col);
		
		if(item != null)
		{
			// The item stays a candidate while any other of its colliders is still inside; it is
			// removed only when its last collider leaves.
			foreach(Collider tempCol in item.GetComponentsInChildren<Collider>())
			{
				if(pickupColliders.Contains(tempCol))
					return;
			}
			RemovePickupItem(item);
		}
	}
}
