/*
 * A spinning pickup that Fire places and pushes with a force. It refuses pick-ups for ignoreTime
 * seconds and deactivates after its lifetime or when collected, and deactivated ones count as free
 * in the spawner's pool.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
	public GameObject model;
    public float spinningSpeed = 360f;
    public float adrenalineValue = 15f;
    public float ignoreTime = 0.5f; //after firing it
    private float ignoreCountdown = 0.5f;
    public float lifeTimeInSeconds = 60f;
    private float lifeCountdown = 60f;
	
	// Update is called once per frame
	void Update ()
	{
        model.transform.Rotate(Vector3.up, spinningSpeed * Time.deltaTime);

        if (ignoreCountdown > 0)
        {
            ignoreCountdown -= Time.deltaTime;
        }

        if (lifeCountdown > 0)
        {
            lifeCountdown -= Time.deltaTime;
        }
        else
        {
            // An inactive object gets no Update calls, so the countdown waits until Fire resets
            // it.
            gameObject.SetActiveRecursively(false);
        }
	}

    public void Fire(Vector3 position, Vector3 velocity)
    {
        transform.position = position;
        gameObject.SetActiveRecursively(true);
        ignoreCountdown = ignoreTime;
        lifeCountdown = lifeTimeInSeconds;
        rigidbody.AddForce(velocity);
    }

    public bool TryPickUp()
    {
        if (ignoreCountdown > 0)
        {
            return false;
        }
        else
        {
            // Adds adrenaline to the score.
            ScoreSystem.AddAdrenaline(adrenalineValue);
            gameObject.SetActiveRecursively(false);
            return true;
        }
    }
}
