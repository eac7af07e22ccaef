/*
 * Caches the Animator hash IDs for the direction, speed and jump parameters in Awake so that other
 * components can set those parameters by ID.
 */
using UnityEngine;

public class AnimHashIDs : MonoBehaviour 
{
	public int directionFloat;
	public int speedFloat;
	public int isJumpingBool;
	
	void Awake()
	{
		directionFloat = Animator.StringToHash("direction");
		speedFloat = Animator.StringToHash("speed");
		isJumpingBool = Animator.StringToHash("IsJumping");
		
	}
}
