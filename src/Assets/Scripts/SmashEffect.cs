/*
 * Builds a unit quad at runtime and plays it as a camera-facing pulse. Each pass grows the scale
 * from startingScale to endingScale at scaleSpeed per second, then restarts, and after repeats
 * passes the renderer is hidden. PlayIt resets the sequence, and Update turns the quad to match
 * the camera's rotation on every frame of play.
 */
using UnityEngine;

public class SmashEffect : MonoBehaviour {

    public bool playAtStart = false;
    public float startingScale = 0.1f;
    public float endingScale = 4;
    public float scaleSpeed = 5;
    public int repeats = 3;
    private float currentScale = 0;
    private bool isPlaying = false;
    private int currentRepeats = 0;
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Camera facingCam;

	// Use this for initialization
	void Start () 
    {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();

        // The quad is 1 × 1 and centred on the origin, so the uniform scale equals its width in
        // local units.
        Mesh mesh = new Mesh();
        meshFilter.mesh = mesh;
        mesh.vertices = new Vector3[4] 
        {
            new Vector3(-0.5f,0.5f,0.0f),
            new Vector3(0.5f,0.5f,0.0f),
            new Vector3(0.5f,-0.5f,0.0f),
            new Vector3(-0.5f,-0.5f,0.0f)
        };
        mesh.uv = new Vector2[4]
        {
            new Vector2(0,0),
            new Vector2(1,0),
            new Vector2(1,1),
            new Vector2(0,1)
        };
        // Two triangles, 0-1-2 and 2-3-0, cover the quad.
        mesh.triangles = new int[6]
        {
            0,
	        1,
	        2,

	        2,
	        3,
	        0
        };
        mesh.normals = new Vector3[4]
        {
            new Vector3(0,-1,0),
            new Vector3(0,-1,0),
            new Vector3(0,-1,0),
            new Vector3(0,-1,0)
        };

        currentScale = startingScale;
        transform.localScale = Vector3.one*currentScale;

        // Falls back to any camera in the scene when there is no main camera.
        facingCam = Camera.main ?? FindObjectOfType(typeof(Camera)) as Camera;

        if (playAtStart)
            PlayIt();
	}

    /// <summary>
    /// Calling this mid-play restarts from the first pass.
    /// </summary>
    public void PlayIt()
    {
        isPlaying = true;
        currentScale = startingScale;
        meshRenderer.enabled = true;
        currentRepeats = 0;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (isPlaying)
        {
            transform.rotation = facingCam.transform.rotation;
            // With the defaults, each pass takes (4 - 0.1) / 5 ≈ 0.78 s, so three passes last
            // about 2.3 s.
            if (currentScale < endingScale)
            {
                currentScale += scaleSpeed * Time.deltaTime;
            }
            else
            {
                currentRepeats++;
                // A repeats value of 0 or 1 ends after the first pass.
                if (currentRepeats>=repeats)
                {
                    isPlaying = false;
                    meshRenderer.enabled = false;
                }
                currentScale = startingScale;
            }

            transform.localScale = Vector3.one*currentScale;
        }	
	}
}
