using UnityEngine;

public class TrailAttachTest : MonoBehaviour {
	public GameObject testSphere;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Space attaches only while the trail is inactive; B detaches in any state.
		if (Input.GetKeyDown(KeyCode.Space) && !testSphere.GetComponent<TrailHandler>().IsActive()) {
			testSphere.GetComponent<TrailHandler>().Attach(gameObject);
		}
		if(Input.GetKeyDown (KeyCode.B) ) {
			testSphere.GetComponent<TrailHandler>().DeAttach();
		}
	}
}
