/*
 * Keeps a fixed pool of power-ups, the scene's initial one plus clones parented to the spawner,
 * all inactive at start. SpawnPowerUps goes through the last spawner to start and fires each
 * requested power-up from the first inactive entry. When the pool is used up, the remaining
 * requests do nothing. Each newly fired power-up ignores collisions with those already active.
 */
using UnityEngine;


public class PowerUpSpawner : MonoBehaviour {

    private PowerUp[] powerUpPool;
    private int sizeOfPowerupPool = 30;
    public PowerUp initialPowerUp;
    public float spawningSpeed = 40f;
    public bool debug = false;
    // Half the power-up's height, taken while it is active: an inactive collider has empty bounds
    private float halfHeight;

    static PowerUpSpawner instance;

    void Start()
    {
        instance = this;
        powerUpPool = new PowerUp[sizeOfPowerupPool];
        powerUpPool[0] = initialPowerUp;
        halfHeight = initialPowerUp.collider.bounds.extents.y;
        initialPowerUp.gameObject.SetActiveRecursively(false);

        for (int i = 1; i < powerUpPool.Length; i++)
        {
            powerUpPool[i] = (PowerUp)Instantiate(initialPowerUp);
            powerUpPool[i].gameObject.SetActiveRecursively(false);
            powerUpPool[i].transform.parent = transform;
        }
    }

    void Update ()
    {
    }

    #region static

    public static void SpawnPowerUps(int amount, Vector3 fromPosition)
    {
        for (int i = 0; i < amount; i++)
        {
            instance.SpawnOne(fromPosition);
        }
    }

    #endregion static

    #region private


    void SpawnOne(Vector3 where)
    {
        //Find a free one and fire it
        PowerUp selected = null;
        foreach (PowerUp pup in powerUpPool)
        {
            if (!pup.gameObject.active)
            {
                selected = pup;
                break;
            }
        }

        if (selected != null)
        {
            // Raised by 1.1 half-heights, so a half-height of 0.5 gives 0.55.
            Vector3 spawnPoint = where + halfHeight * Vector3.up * 1.1f;
            Vector3 direction = Random.insideUnitSphere;
            direction.y = 0;
            direction.Normalize();

            // The horizontal part has length 1 to 3 and the vertical part 6, all scaled by
            // spawningSpeed. With the default 40, that is 40 to 120 sideways and 240 up.
            direction *= Random.Range(1f, 3f);
            direction.y = 6f;

            selected.Fire(
                spawnPoint,
                direction * spawningSpeed);

            //turn off all collisions with active ones
            foreach (PowerUp pup in powerUpPool)
            {
                // The selected power-up is already active after Fire, so the self check keeps it
                // from being paired with itself.
                if (pup.gameObject.active && selected != pup)
                {
                    Physics.IgnoreCollision(selected.collider, pup.collider, true);
                }
            }
        }

    }
    #endregion
}
