/*
 * Plays the explosion state each time the object is enabled, and OnAnimationDone stops the
 * animator and deactivates the object.
 */
using UnityEngine;

public class ExplodeAnimationController : MonoBehaviour {
	Animator animator;
	// Use this for initialization
	void Awake()
	{
		animator = GetComponent<Animator>();
	}
	void OnEnable()
	{
		animator.Play("Animation");
	}

	public void OnAnimationDone(){
		animator.Stop();
		gameObject.SetActive(false);
	}
}
