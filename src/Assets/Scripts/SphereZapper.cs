/*
 * A zapping sphere that draws jittery lightning beams from its centre and latches onto the main
 * character on contact. Start builds one endpoint object and one local-space LineRenderer per
 * beam. FixedUpdate then re-randomizes the inner spheres, moves the endpoints and rebuilds each
 * beam's vertices every step. Trigger callbacks stay inert until dontZapYetCountdown runs out.
 * Once MainCharAnimations.Zap accepts the sphere, its zapTarget becomes trackObject, all beams
 * converge on it and the object is destroyed after failsafeTime; without a target the sphere
 * removes itself when lifeTime passes zero.
 */
using UnityEngine;

public class SphereZapper : MonoBehaviour {
    private LineRenderer[] beams;
    private GameObject[] endPoints;

    public int numberOfBeams = 2;

    public Material material;
    public Color lightColor;

    public float beamWidth = 0.05f;
    public float jitter = 0.3f;
    public float maxSegmentDist = 1.0f;
    /// <summary>
    /// Five vertices give four segments per beam; FixedUpdate writes only indices 1 to 4, never
    /// index 0.
    /// </summary>
    private int vertexCount = 5;

    public float secondBeamLength = 7.5f;
    public float beamLength = 5f;
    public float beamChangeDirectionChance = 0.1f;
	
    public Transform sparkEmitterPrefab;
    private Transform sparkEmitter;
    private float segmentLength;
    public float lifeTime = 10;
    /// <summary>
    /// Seconds between a successful zap and the scheduled Destroy of this object.
    /// </summary>
    private float failsafeTime = 10;
    
    private Transform trackObject;
    public DynamicItem attachedItem;
    
    public Transform innerSphere;
    public Transform innerSphere2;
    public Transform innerSphere3;
    
    /// <summary>
    /// While positive, triggers are ignored and beams use beamLength; on reaching zero beamLength
    /// switches to secondBeamLength and innerSphere3 appears.
    /// </summary>
    public float dontZapYetCountdown = 1.0f;
    private void Start() {
        beams = new LineRenderer[numberOfBeams];
        endPoints = new GameObject[numberOfBeams];
        for (int a = 0; a < numberOfBeams; ++a)
        {
            endPoints[a] = new GameObject();
            endPoints[a].transform.parent = transform;
            // Each endpoint starts at a random spot within a ball of radius beamLength around the
            // sphere.
            endPoints[a].transform.localPosition = Random.insideUnitSphere * beamLength;
        }

        for (int i = 0; i < numberOfBeams; i++)
        {
            var beam = new GameObject("Beam" + i);
            beam.transform.parent = transform;
            beam.transform.localPosition = Vector3.zero;
            beam.transform.localRotation = Quaternion.identity;
            LineRenderer lineRenderer = beam.AddComponent(typeof(LineRenderer)) as LineRenderer;
            // Positions set in FixedUpdate are local to the beam, which sits at this object's
            // origin with identity rotation.
            lineRenderer.useWorldSpace = false;
            lineRenderer.SetWidth(beamWidth, beamWidth);
            lineRenderer.materials = new Material[] { material };
            lineRenderer.SetVertexCount(vertexCount);
            beams[i] = lineRenderer;
        }
		
		innerSphere3.gameObject.active = false;

		if (sparkEmitterPrefab != null)
		{
			sparkEmitter = (Transform)Instantiate(sparkEmitterPrefab, transform.position, Quaternion.FromToRotation(Vector3.forward, -transform.forward));
			sparkEmitter.parent = transform;
		}
    }

	private void FixedUpdate () {
        if (dontZapYetCountdown > 0) {
            dontZapYetCountdown -= Time.deltaTime;
            if (dontZapYetCountdown <= 0) {
                beamLength = secondBeamLength;
                innerSphere3.gameObject.active = true;
            }
        }
			
		// Fresh random scales and rotations each step make the three inner spheres flicker at
		// different sizes.
		innerSphere.localScale = Vector3.one * Random.Range(.15f, .25f);
		innerSphere.localRotation = Quaternion.AngleAxis(Random.Range(0, 360), Random.insideUnitSphere);
        innerSphere2.localScale = Vector3.one * Random.Range(.7f, .8f);
		innerSphere2.localRotation = Quaternion.AngleAxis(Random.Range(0, 360), Random.insideUnitSphere);
        innerSphere3.localScale = Vector3.one * Random.Range(1.1f, 1.2f);
		innerSphere3.localRotation = Quaternion.AngleAxis(Random.Range(0, 360), Random.insideUnitSphere);
		
        for(var i = 0; i < numberOfBeams; ++i) {
            if (trackObject != null) {
                transform.LookAt(trackObject.transform.position);
                endPoints[i].transform.position = trackObject.transform.position;
            } else if (Random.value <= beamChangeDirectionChance) {
                endPoints[i].transform.localPosition = Random.insideUnitSphere * beamLength;
            }
		
            var endPos = endPoints[i].transform.position;
            var direction = endPos - transform.position;
            // With the endpoint 5 units away, segmentLength is 5 / 4 = 1.25, so vertex j lies near
            // z = 1.25 j, each axis jittered by up to ±jitter (0.3 by default) before endRotation
            // turns it.
            segmentLength = direction.magnitude / (vertexCount - 1);

            var endRotation = Quaternion.FromToRotation(transform.forward, direction);
            for (int j = 1; j < vertexCount; ++j)
            {
                var endPoint = new Vector3(
                    Random.Range(-jitter, jitter), 
                    Random.Range(-jitter, jitter), 
                    j * segmentLength + Random.Range(-jitter, jitter));
			
                var pos = endRotation * endPoint;
                beams[i].SetPosition(j, pos);
            }	
        }
		
		lifeTime -= Time.deltaTime;
		// Once a target is tracked, lifeTime no longer removes the sphere; the Destroy scheduled
		// at zap time ends it instead.
		if (lifeTime < 0 && trackObject == null )
		{
			Remove();
		}
	}
	
	public void Detach()
	{
        attachedItem = null;
        this.transform.parent = null;
	}
	
	public void Remove()
	{
        // The item is told first so it drops its link before this object is destroyed.
        if (this.attachedItem != null)
        {
            this.attachedItem.DetachZapper();
        }
        if (this.gameObject != null )
        {
            Destroy(this.gameObject);
        }
        
	}
	
	void OnTriggerEnter(Collider other) {
		if (dontZapYetCountdown > 0) {
			return;
		}
		var mainChar = other.gameObject.GetComponent<MainCharAnimations>();
		if (mainChar != null) {
			if (mainChar.Zap(this)) {
				trackObject = mainChar.zapTarget;
				// After a successful zap the sphere is destroyed failsafeTime seconds later,
				// whatever else happens.
				Destroy(this.gameObject, failsafeTime);
			}
		}
    }
	
	void OnTriggerStay(Collider other) {
		// Covers a character already inside the trigger when the countdown ends, since
		// OnTriggerEnter does not fire again; skipped once a target is held so Zap is not called
		// every step.
		if (trackObject == null && dontZapYetCountdown <= 0) {
			var mainChar = other.gameObject.GetComponent<MainCharAnimations>();
			if (mainChar != null)
			{
				if (mainChar.Zap(this)) {
					trackObject = mainChar.zapTarget;
					Destroy(this.gameObject, failsafeTime);
				}
			}
		}
	}
}
