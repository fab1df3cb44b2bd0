/*
 * Each frame copies the Horizontal and Vertical input axes and the Fire1 press into same-named
 * Animator parameters, using the Animator found on this object in Start.
 */
using UnityEngine;

public class PlayerCharacterController : MonoBehaviour {

	Animator animator;
	Rigidbody m_Rigidbody;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		m_Rigidbody = GetComponent<Rigidbody>();
		
	}
	
	void Update () {
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");
		bool fire = Input.GetButtonDown("Fire1");

		animator.SetFloat("Vertical", v);
		animator.SetFloat("Horizontal", h);
		// GetButtonDown is true only on the frame of the press, so Fire stays true for one frame.
		animator.SetBool("Fire", fire);
		

	}

	void UpdateAnimator()
	{
		float h = Input.GetAxis("Horizontal");
		float v = Input.GetAxis("Vertical");

		animator.SetFloat("Vertical", v);
		animator.SetFloat("Horizontal", h);
	}
}
