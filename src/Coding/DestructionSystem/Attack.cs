/*
 * Collects the damage and destruction credited to one attack into one scored event. Items join
 * through AddAffectedItem and report hits through IncreaseDamaged and IncreaseDestroyed, which add
 * points and restart the short timer. Once both timeouts reach zero, Update commits the totals to
 * ScoreSystem, makes each registered item drop the attack and deactivates the object. Initialize
 * resets counters, timers and the item list so the object can be reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class Attack : MonoBehaviour {

    public bool freezeAttackCount = false;
    public AttackType attackType;

    private int objectsDamaged;
    private int objectsDestroyed;
    private int points;

    public float initialAttackTimeout = 2.0f;
    public float additionalAttackTimeout = 0.5f;
    
    private float startTimeout;
    private float timeOut;

    private List<DynamicItem> registeredItems = new List<DynamicItem>(50);

    public List<DynamicItem> RegisteredItems
    {
        get { return registeredItems; }
    }
	
    void Start() {
	}

    public void Initialize()
    {
        gameObject.active = true;
        
        objectsDamaged = 0;
        objectsDestroyed = 0;
        points = 0;

        startTimeout = initialAttackTimeout;
        timeOut = additionalAttackTimeout;

        registeredItems.Clear();
    }

    public void RestartTimer()
    {
        timeOut = additionalAttackTimeout;
    }

    public void AddAffectedItem(DynamicItem item)
    {
        if (!registeredItems.Contains(item))
            registeredItems.Add(item);
    }

    public void IncreaseDamaged(int points)
    {
        ScoreSystem.OnObjectDamaged(points, attackType);

        objectsDamaged++;
        // Damage points are scaled by the bonus multiplier and truncated for this attack's total,
        // while ScoreSystem.OnObjectDamaged above receives the unscaled value.
        this.points += (int)(points * ScoreSystem.BonusScoreOnDamageMultiplier);
        
        RestartTimer();
    }

    public void IncreaseDestroyed(DynamicItem item, int points)
    {
        ScoreSystem.OnObjectDestroyed(points, attackType);

        registeredItems.Remove(item);

        objectsDestroyed++;
        this.points += points;

        RestartTimer();
    }

	void Update ()
    {
        if (freezeAttackCount)
            return;

        startTimeout = Mathf.Max(0, startTimeout - Time.deltaTime);
        timeOut = Mathf.Max(0, timeOut -  Time.deltaTime);

        // Both timers must reach zero. With the defaults an attack lasts at least 2 seconds, and
        // any hit after that extends it until 0.5 seconds pass with no new hit.
        if (startTimeout <= 0 && timeOut <= 0)
        {
            // Give points
            ScoreSystem.CommitAttack(objectsDamaged, objectsDestroyed, points);

            // Tell items to let go of this attack
            foreach (DynamicItem item in registeredItems)
            {
                item.UnregisterAttack(this);
            }
            
            // Deactivate this attack
            gameObject.active = false;
        }
	}
}
