/*
 * Draws several jittering beams from this object to an end point, with a flickering point light
 * near the beam's middle and an optional spark emitter at the end. Start fixes the vertex count
 * from the starting distance and maxSegmentDist, builds one child LineRenderer per beam in local
 * space, and creates the light and the sparks. FixedUpdate then re-aims the object at the end
 * point, following endpointTrackObject when one is set. It also stretches the segments to the new
 * length and randomizes the interior vertices sideways on each step.
 */
using UnityEngine;

public class Zapper : MonoBehaviour {
	
	private LineRenderer [] 	beams;
	private Light 				pointLight;
	
	//Beam config
	public int					numberOfBeams;
	public Material material;
	public float beamWidth;
	public float jitter;
	
	//Position
	public Vector3 endPoint;
	public float maxSegmentDist;
	private int	  vertexCount;
	
	public Color lightColor;
	
	public Transform sparkEmitterPrefab;
	
	private float segmentLength;
	private float beamLength;
	
	public GameObject endpointTrackObject;
	
	private Transform sparkEmitter;
	
	void Start () 
	{
		if(endpointTrackObject != null)
		{
			endPoint = endpointTrackObject.transform.position;
		}
		
		Vector3 delta = endPoint-this.transform.position;
		beamLength = delta.magnitude;
		this.transform.rotation = Quaternion.LookRotation(delta);
		
		// Segments are at most maxSegmentDist long: a length of 10 with maxSegmentDist 3 gives 4
		// segments of 2.5 each, and 5 vertices.
		int numSegments = Mathf.CeilToInt(beamLength/maxSegmentDist);
		vertexCount = numSegments + 1;
		
		segmentLength = beamLength/numSegments;
		
		beams = new LineRenderer[numberOfBeams];
		
		for(int i = 0; i < numberOfBeams; i++)
		{
			// Create the line on the emitter
	        GameObject newLine = new GameObject("Beam"+i);
	        newLine.transform.parent = this.transform;
			newLine.transform.localPosition = Vector3.zero;
			newLine.transform.localRotation = Quaternion.identity;
  
	        // Setup the line
	        LineRenderer lr =(LineRenderer) newLine.AddComponent(typeof(LineRenderer));
	        // Because the line is in local space, its vertices lie along local forward, and the
	        // rotation toward the end point turns them to face it.
	        lr.useWorldSpace = false;
	        lr.SetWidth(beamWidth, beamWidth);
	        lr.materials = new Material[] { material };
	        lr.SetVertexCount(vertexCount);
	 
	        // Place all vertices of the beam along its length
	        for(int j = 0; j < vertexCount; j++)
	        {
				lr.SetPosition(j, Vector3.forward*j*segmentLength);
	        }
			beams[i] = lr;
		}
		GameObject lightObject = new GameObject("ZapperLight");
		pointLight = (Light) lightObject.AddComponent(typeof(Light));
		pointLight.attenuate = true;
		pointLight.color = lightColor;
		pointLight.transform.parent = this.transform;
		// The light sits halfway along the beam, raised two units above it.
		pointLight.transform.localPosition = Vector3.forward*(beamLength/2.0f) + (Vector3.up*2.0f);
		
		if(sparkEmitterPrefab != null)
		{
			sparkEmitter = (Transform) GameObject.Instantiate(sparkEmitterPrefab, this.transform.position + this.transform.forward*(beamLength), Quaternion.FromToRotation(Vector3.forward, -this.transform.forward));
			sparkEmitter.parent = this.transform;
		}
	}
	
	void FixedUpdate () 
	{
		if(endpointTrackObject != null)
		{
			endPoint = endpointTrackObject.transform.position;
		}
		
		Vector3 delta = endPoint-this.transform.position;
		beamLength = delta.magnitude;
		// The vertex count stays as it was set in Start, so segments stretch or shrink instead of
		// being added when the distance changes.
		segmentLength = beamLength / (vertexCount-1);
		this.transform.rotation = Quaternion.LookRotation(delta);
		
		foreach(LineRenderer beam in beams)
		{
			// Vertex 0 stays at the origin and the last vertex is reset straight on the axis, so
			// only interior vertices jitter and the beam stays pinned at both ends.
			for(int j = 1; j < vertexCount-1; j++)
	        {
				Vector3 pos = new Vector3(Random.Range(-jitter, jitter), Random.Range(-jitter, jitter), j*segmentLength);
				beam.SetPosition(j, pos);
	        }
			beam.SetPosition(vertexCount-1, Vector3.forward*segmentLength*(vertexCount-1));
		}
		pointLight.transform.localPosition = Vector3.forward*(beamLength/2.0f) + (Vector3.up*2.0f);
		pointLight.intensity = Random.Range(0.2f, 2.0f);
		
		if(sparkEmitter != null)
		{
			sparkEmitter.position = endPoint;
			sparkEmitter.rotation = Quaternion.LookRotation(-delta);
		}
		
	}
}
