/*
 * Each physics step, turns this object to face LookAtTarget when one is assigned.
 */
using UnityEngine;

public class ArrowTargetScript : MonoBehaviour
{
	public Transform LookAtTarget;

	private void FixedUpdate()
	{
		if (LookAtTarget)
		{
			transform.LookAt(LookAtTarget);
		}
	}
}
