/*
 * Creates score popups by cloning a deactivated template, and each clone activates itself in
 * PlayIt. The static PlaceAndShow overloads go through the instance set in Start, so Start must
 * have run before they are called.
 */
using UnityEngine;

public class ScorePopupSpawner : MonoBehaviour {
	public Transform popupOriginal;
	public static ScorePopupSpawner instance;
	
	// Use this for initialization
	void Start () {
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.Log("Two instances of ScorePopupSpawner detected");
		}
		
		// The template is inactive, so it never shows itself, and its clones start inactive until
		// PlayIt runs.
		popupOriginal.gameObject.active = false;
	}
	
	public static void PlaceAndShow(DynamicItem targetItem, string text)
	{
		Transform inst = (Transform)Instantiate(instance.popupOriginal);
		
		inst.GetComponent<ScorePopup>().PlayIt(targetItem, text);
	}
	
	public static void PlaceAndShow(Vector3 position, string itemName, string totalPoints)
	{
		Transform inst = (Transform)Instantiate(instance.popupOriginal);
		// Detaching the clone leaves it at the given world position instead of under the
		// template's parent.
		inst.parent = null;
		inst.GetComponent<ScorePopup>().PlayIt(position, itemName, totalPoints);
	}
}
