/*
 * Enemy states; None, listed first, is the default zero value.
 */
using UnityEngine;

	public enum EnemyState
	{
		None,
		Edle,
		Moving
	}
