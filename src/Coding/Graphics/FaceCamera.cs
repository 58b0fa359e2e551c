/*
 * Copies the main camera's rotation on start and every frame, so the object always faces the view.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour 
{
    void Start()
    {
        if (Camera.main != null)
        {
            transform.rotation = Camera.main.transform.rotation;
        }
    }

	// Update is called once per frame
	void Update () 
    {
        transform.rotation = Camera.main.transform.rotation;
	}
}
