/*
 * Shows floating text above a tracked item or above a fixed point. PlayIt sets the text and the
 * target and starts the animation. Update then turns the text toward the camera and repositions it
 * each frame, and destroys the object once the animation stops.
 */
using UnityEngine;

public class ScorePopup : MonoBehaviour {
	private DynamicItem trackObject;
	public float additionalHeight;
	public float additionalScale;
	public float distanceAboveObject = 0.65f;
	
	Vector3 lockedPosition = Vector3.zero;
	
	// Update is called once per frame
	void Update () {
		if(animation.isPlaying) {
			SetPosition();
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void SetPosition()
	{
		transform.rotation = Camera.main.transform.rotation;	
		if(trackObject != null)
		{
			// The bounds point nearest a spot 100 units above the item's centre is near the top of
			// its bounds, so the text clears the item whatever its height.
			Vector3 closestPosition = trackObject.rigidbody.ClosestPointOnBounds(trackObject.transform.position + Vector3.up*100);
			transform.position = closestPosition + Vector3.up*(distanceAboveObject+additionalHeight);
			// The base scale is 0.2, so an additionalScale of 0.5 gives 1.5 * 0.2 = 0.3.
			transform.localScale = Vector3.one*(1+additionalScale)*0.2f;
		}
		else
		{
			transform.position = lockedPosition + Vector3.up*(distanceAboveObject+additionalHeight);
			transform.localScale = Vector3.one*(1 + additionalScale)*0.2f;
		}
	}
	
	public void PlayIt(DynamicItem trackItem, string text)
	{
		gameObject.active = true;
		trackObject = trackItem;
		// Parenting makes the popup a child of the item, so destroying the item takes the popup
		// with it.
		transform.parent = trackObject.transform;
		
		GetComponent<TextMesh>().text = NameLister.Translate(text);
		
		animation.Play();
		
		SetPosition();
	}
	
	public void PlayIt(Vector3 position, string text, string points)
	{
		gameObject.active = true;
		lockedPosition = position;
		
		// Only the label is translated; the points go on a second line as given.
		GetComponent<TextMesh>().text = NameLister.Translate(text) + "\n" + points;
		animation.Play();
		
		SetPosition();
	}
}
