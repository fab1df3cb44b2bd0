/*
 * Component with only an empty public constructor and no other members.
 */
using UnityEngine;

public class PhysicsPlayerTester : MonoBehaviour {

	public PhysicsPlayerTester () {}
}
