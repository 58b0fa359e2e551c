using UnityEngine;

public class DestroyOnAnimationEnd : MonoBehaviour
{
	public Animation anim;

	// Use this for initialization
	void Start () {
		anim.Play();
		// Destroyed after 5 s at the latest, even if the animation is still playing.
		Destroy(this.gameObject, 5f);
	
	}
	
	// Update is called once per frame
	void Update () { 
		if(!anim.isPlaying)
			Destroy(this.gameObject);
	}
}
