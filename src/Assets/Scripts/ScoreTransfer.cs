/*
 * Holds the final score and destroyed count, reachable through a static instance.
 */
using UnityEngine;

public class ScoreTransfer : MonoBehaviour 
{
	public int totalScore;
	public int totalDestroyed;

	public static ScoreTransfer instance;

	// Use this for initialization
	void Start () 
	{
		instance = this;
	}
}
