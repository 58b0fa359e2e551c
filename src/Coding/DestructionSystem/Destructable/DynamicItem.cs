/*
 * Gives a physics object hit points, damage models, hit sounds and a pickup tint, and passes
 * attacks between touching objects. An Attack reaches an item through AffectByAttack.
 * OnCollisionEnter copies the other item's attacks and, on a strong enough impact, calls
 * TakeDamage, which credits each affecting attack with points from pointsPerHP. When the last hit
 * point is gone, the item runs its DestroyedEffect components, shows its total points and destroys
 * itself. Shortly after a new attack arrives, OnCollisionStay passes this item's attacks on to the
 * first touching item it reports.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicItem : MonoBehaviour 
{
    // Sound properties
    public SoundGroup firstChrashSound;
    public SoundGroup[] soundGroups;

    public WeightGroup weightGroup;
	
	public Transform collisionQuad;
	
    /// <summary>
    /// Counts hits taken. The item is dead once this equals pointsPerHP.Length, so that array sets
    /// both the hit points and the points per hit.
    /// </summary>
    private int currentDamage = 0;
    /// <summary>
    /// Seconds left before another collision may deal damage. It is set to 0.3 after each damaging
    /// hit.
    /// </summary>
    private float damageCountDown = 0;
    /// <summary>
    /// Counts frames, not seconds. AffectByAttack sets it to 1 and Update decrements it, which
    /// gives OnCollisionStay a short window to spread a new attack.
    /// </summary>
    private int spreadCountDown = 0;
	
	public bool isElectric = false;
	public Transform zapperPrefab;
    public bool IsIndestructable = false;

    public bool pickupTint = false;
    /// <summary>
    /// Holds the tint state last applied to the materials, so Update only rewrites colors when
    /// pickupTint changes.
    /// </summary>
    private bool currentPickupTint = false;

    /// <summary>
    /// While true, the next hit sound uses firstChrashSound once and then clears this flag.
    /// </summary>
    private bool firstCrash;

	public Transform pickupHandle;

    private DestroyedEffect[] destroyEffects;
	
	// Only turn it off if the models have already spawned
	public bool disableDefaultDestroyEffect = false;
	
    public GameObject[] originalModelParts = new GameObject[0];
    public GameObject[] damagedModelParts = new GameObject[0];
	
    private Renderer[] colorChangeRenderers;
    private List<Attack> affectingAttacks = new List<Attack>(3);
	private SphereZapper zapper;
    private Material[] childMaterials;
    private Color[] originalColors;

	/// <summary>
	/// There is one entry per hit point, and hit n credits pointsPerHP[n-1]. With {100, 200, 300},
	/// the first hit gives 100, the second gives 200 and swaps in the damaged model, and the third
	/// gives 300 and destroys the item. With the single default entry, the first hit destroys the
	/// item and the damaged model never shows.
	/// </summary>
	public int[] pointsPerHP = new int[]{600};

    public List<Attack> AffectingAttacks
    {
        get { return affectingAttacks; }
    }
	
	public bool canBePickedUp = true; //individual pickup setting as some items can not be picked up (such as the bell)
    private float soundTimeout = 3.0f;

    // Damage stuff
	
    public bool IsDead()
    {
        return currentDamage >= pointsPerHP.Length;
    }

    public bool TakesDamageFromPunch()
    {
        if(weightGroup == WeightGroup.None
        || weightGroup == WeightGroup.Medium
        || weightGroup == WeightGroup.Heavy)
        {
            return true;
        }

        return false;
    }
	
	public static DynamicItem FindDynamicItemInParents(GameObject go)
    {
        // Walks from the hit object up through its parents, so a collider on a child part still
        // resolves to the item that owns it. Returns null when no ancestor has one.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var result = t.GetComponent<DynamicItem>();

            if (result)
            {
                return result;
            }
        }
        return null;
    }

	// Use this for initialization
	void Start ()
    {
		if(pickupHandle == null)
		{
			pickupHandle = transform;	
		}
		
        // Get effects
        destroyEffects = GetComponents<DestroyedEffect>();
		
        // Starts the body asleep, so it stays at rest until a collision or force wakes it.
        rigidbody.Sleep();

        // Damaged parts stay hidden until TakeDamage swaps them in.
        foreach(GameObject g in damagedModelParts)
        {
            g.SetActiveRecursively(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (soundTimeout > 0)
            soundTimeout -= Time.deltaTime;

        if (damageCountDown > 0)
        {
            damageCountDown -= Time.deltaTime;
        }

        if (spreadCountDown > 0)
        {
            spreadCountDown--;
        }

        if (pickupTint != currentPickupTint)
        {
            // Renderers, materials and original colors are gathered once, on the first tint
            // change, and reused afterwards. Reading renderer.material gives this object its own
            // material instances.
            if (colorChangeRenderers == null)
            {
                colorChangeRenderers = GetComponentsInChildren<Renderer>();
                childMaterials = new Material[colorChangeRenderers.Length];
                originalColors = new Color[colorChangeRenderers.Length];

                for (int i = 0; i < colorChangeRenderers.Length; i++)
                {
                    childMaterials[i] = colorChangeRenderers[i].material;

                    // Only materials with a _Color property are read or written. For the others,
                    // originalColors keeps its default value.
                    if (childMaterials[i].HasProperty("_Color"))
                    {
                        originalColors[i] = childMaterials[i].color;
                    }
                }
            }

            if (pickupTint)
            {
                for (int i = 0; i < childMaterials.Length; i++)
                {
                    if (childMaterials[i].HasProperty("_Color"))
                    {
                        // The tint is added to the stored original color rather than the current
                        // one, so toggling the tint repeatedly does not accumulate.
                        childMaterials[i].color = originalColors[i] + InteractionSystem.PickupTintColor;
                    }
                }
            }
            else
            {
                for (int i = 0; i < childMaterials.Length; i++)
                {
                    if (childMaterials[i].HasProperty("_Color"))
                    {
                        childMaterials[i].color = originalColors[i];
                    }
                }
            }

            currentPickupTint = pickupTint;
        }


	}

    public bool TakeDamage(Vector3 contactPoint, Vector3 normal, Vector3 relativeVelocity)
    {
        if (IsIndestructable)
            return false;

        rigidbody.isKinematic = false;
      
        // First, take damage
        if (currentDamage < pointsPerHP.Length)
        {
            currentDamage++;
            
            // Change renderers
            if (currentDamage == pointsPerHP.Length - 1)
            {
                // The second-to-last hit hides the original renderers and enables the damaged
                // parts, so the final hit destroys an item that already looks damaged.
                foreach (GameObject g in originalModelParts)
                {
                    foreach(Renderer r in g.GetComponentsInChildren<Renderer>())
                    	r.enabled = false;
                }

                foreach(GameObject g in damagedModelParts)
                {
                    g.SetActiveRecursively(true);
                }
            }
        }

        // Is it destroyed?
        if (IsDead())
        {
            // Reward the attack
            foreach (Attack a in affectingAttacks)
                a.IncreaseDestroyed(this, pointsPerHP[currentDamage - 1]);
            
            if (!disableDefaultDestroyEffect)
            {
                InteractionSystem.MakeSmoke(this.transform.position);
            }
            
            InteractionSystem.RemoveItem(this);

            // The popup shows the sum of all entries, not the points of the last hit. With {100,
            // 200, 300} it shows 600.
            float totalpoints = 0;

            foreach (int points in pointsPerHP)
                totalpoints += points;

            // Takes the point on the item's bounds closest to a position far above it, which
            // places the popup at the top of the item.
            ScorePopupSpawner.PlaceAndShow(rigidbody.ClosestPointOnBounds(transform.position + Vector3.up * 100), gameObject.name, totalpoints.ToString());

            gameObject.active = false;

            // Try to attach a new Zapper again
            if (isElectric)
            {
                // An attached zapper is detached. If there is none, a new unattached zapper is
                // spawned at the contact point.
                if (zapper != null)
                    zapper.Detach();
                else
                    SpawnZapper(contactPoint, false);
            }

            // Impact new stuff
            foreach (DestroyedEffect e in destroyEffects)
                e.OnDestroyed(contactPoint, normal, relativeVelocity);
            
            // The destroy effects are called before this line. Unity removes the object only at
            // the end of the frame.
            Destroy(gameObject);
			return true;
        }
        else if (!IsIndestructable)
        {
            // Reward for the attacks
            foreach (Attack a in affectingAttacks)
            {
                // currentDamage is at least 1 here, so the index is in range.
                a.IncreaseDamaged(pointsPerHP[currentDamage - 1]);
            }
			
			// Try to attach a new Zapper again
            if (isElectric && zapper == null)
                SpawnZapper(contactPoint, true);
			

        }
		
		return false;
    }
	
	private void SpawnZapper(Vector3 position, bool attach)
	{
		Transform zapperTransform = (Transform)Instantiate(zapperPrefab, position, Quaternion.identity);
		zapper = zapperTransform.GetComponent<SphereZapper>();
		// An attached zapper becomes a child and knows this item. An unattached one, spawned on
		// destruction, stays in the world.
		if (attach)
		{
			zapperTransform.parent = transform;
			zapper.attachedItem = this;
		}
	}
	
	public void DetachZapper()
	{
		// Clearing the reference lets the next surviving hit spawn a new zapper.
		zapper = null;
	}

    public bool AllowFirstCrash
    {
        get { return firstCrash; }
        set { firstCrash = value; }
    }

    public void PlayHitSound()
    {
        if(firstCrash && firstChrashSound != null)
        {
            SoundManager.PlayRandomSound(firstChrashSound, transform.position, null);
            firstCrash = false;
        }
        else
        {
            if (soundGroups.Length == 0)
                return;

            SoundManager.PlayRandomSound(soundGroups, transform.position, null);
        }
    }

    public bool AffectByAttack(Attack attack)
    {
        // Inactive items and duplicate attacks are refused. The return value tells whether the
        // attack was new.
        if (!affectingAttacks.Contains(attack) && gameObject.active)
        {
            affectingAttacks.Add(attack);
			// Registers in both directions, so the attack can tell this item to unregister when it
			// ends.
			attack.AddAffectedItem(this);
            
            spreadCountDown = 1;
            return true;
        }
        return false;
    }

    public void UnregisterAttack(Attack attack)
    {
        affectingAttacks.Remove(attack);
    }
    
    void OnCollisionEnter(Collision col)
    {
        if(soundTimeout <= 0)
        {
            // Sound plays only if the item is moving or spinning, and at most once per 0.5
            // seconds.
            if(rigidbody.velocity.sqrMagnitude + rigidbody.angularVelocity.sqrMagnitude > 0.1f)
            {
                if(col.gameObject.GetComponent<CharacterController>() == null)
                {
                    PlayHitSound();
                    soundTimeout = 0.5f;
                }
            }
        }

        DynamicItem dynItem = FindDynamicItemInParents(col.gameObject);
        // Impacts against objects that are not items use a fixed environment mass.
        float mass = ScoreSystem.EnvironmentWeightWhenCalculatingDamage;

        if (dynItem)
        {
            mass = dynItem.rigidbody.mass;

            // Mark the object as under attack again, but don't start a countdown
            foreach (Attack a in dynItem.AffectingAttacks)
            {
                // Spreads the other item's attacks to this one without setting damageCountDown.
                AffectByAttack(a);
            }

            if (firstCrash && weightGroup == WeightGroup.Heavy && dynItem.weightGroup == WeightGroup.Heavy)
            {
                dynItem.AllowFirstCrash = true;
            }
        }

        if (affectingAttacks.Count > 0 && damageCountDown <= 0)
        {   // Damage!
            // Only items with at least one attack can take damage. The impact is multiplied by the
            // combined mass: an impactForceSum magnitude of 2 with masses 3 and 5 gives 16, which
            // must exceed ScoreSystem.DamageThreshold.
            if((col.impactForceSum.magnitude * (rigidbody.mass + mass)) > ScoreSystem.DamageThreshold)
            {
                TakeDamage(col.contacts[0].point, col.contacts[0].normal, col.relativeVelocity);
                damageCountDown = 0.3f;
            }
        }

        if (collisionQuad != null)
        { 
			// The spawned quad sits at the other object's position, with its forward axis pointing
			// from the player toward that object.
			Instantiate(collisionQuad,col.transform.position,Quaternion.LookRotation(col.transform.position - PlayerControl.PlayerGameObject.transform.position));
        }
    }

    void OnCollisionStay(Collision col)
    {
        // Move on from this object, you've been here long enough...
        if (spreadCountDown > 0 && affectingAttacks.Count > 0)
        {
            DynamicItem dynItem = FindDynamicItemInParents(col.gameObject);
            
            if (dynItem != null)
            {
                foreach (Attack a in affectingAttacks)
                    dynItem.AffectByAttack(a);
            }

            // Reset after spreading once, so the attacks are passed on only until the next frame's
            // decrement would have ended the window anyway.
            spreadCountDown = 0;
        }
    }
}
