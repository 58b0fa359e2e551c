/*
 * Keeps this object on top of an attached object every frame, and after detaching keeps IsActive
 * true until the TrailRenderer's trail time has passed, so the remaining trail can fade out.
 */
using UnityEngine;

public class TrailHandler : MonoBehaviour {
	private GameObject  obj;
	private bool		isCoolingDown = false;
	private float 		cooldownTimer = 0;
	
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update ()
	{
		if(obj != null)
		{
			this.transform.position = obj.transform.position;
		}
		
		if(isCoolingDown)
		{
			cooldownTimer += Time.deltaTime;
			// Cooling down ends only once the elapsed time exceeds the trail's lifetime, which
			// lets the last segments disappear before the handler reports itself inactive.
			if(cooldownTimer > GetComponent<TrailRenderer>().time)
			{
				isCoolingDown = false;	
			}
		}
	}
	
	public bool IsActive()
	{
		if(obj != null)
		{
			return true;	
		}
		return isCoolingDown;
	}
	
	public void Attach(GameObject obj)
	{
		this.obj = obj;
		this.transform.position = this.obj.transform.position;
	}
	
	public void DeAttach()
	{
		isCoolingDown = true;
		cooldownTimer = 0;	
		obj = null;
	}
	
	public void Reset()
	{
		
	}
}
