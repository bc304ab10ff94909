/*
 * Moves a CharacterController along world z from the vertical input axis each frame and passes the
 * same signed speed to the Animator's Speed parameter.
 */
using UnityEngine;


[AddComponentMenu("Scripts/Framework/Animation Test")]
public class AnimationTest : MonoBehaviour
{
	private Animator animator;
	
	void Start()
	{
		animator = GetComponent<Animator>();
	}

	void Update()
	{
		float move = Input.GetAxis("Vertical") * 2.0f;
		// Left Shift triples speed, so full forward input gives 2 × 3 = 6 units per second.
		if(Input.GetKey(KeyCode.LeftShift))
			move *= 3.0f;
		GetComponent<CharacterController>().Move(new Vector3(0, 0, move * Time.deltaTime));
		animator.SetFloat("Speed", move);
	}
}
