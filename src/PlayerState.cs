/*
 * Player movement states; None, listed first, is the default zero value.
 */
using UnityEngine;

	public enum PlayerState
	{
		None,
		Standing,
		Running,
		Falling,
		Jumping,
		WallJumping,
		Sliding,
		SecondJumping
	}
