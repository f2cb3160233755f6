/*
 * Holds the player's input, movement and state data, and raises callbacks when the state or facing
 * direction changes.
 */
using UnityEngine;
using System;

public class PlayerBehaviour : MonoBehaviour
{
	[Serializable]
	public class PlayerInfo
	{
		public int lowLevelInput;
		public Vector2 velocity;
		public bool down;
		public bool left;
		public bool right;
		public int direction;
		public PlayerState state;
		public Action<PlayerState, PlayerState> onStateChanged;
		public Action<int> onDirectionChanged;

		public void ChangeState(PlayerState nextState, bool forcibly = false)
		{
			var prevState = state;
			// Setting forcibly re-sends onStateChanged even when the state is unchanged, with prev
			// and next equal.
			if(state == nextState && !forcibly)
			{
				return;
			}
			state = nextState;

			if(onStateChanged != null)
			{
				onStateChanged(prevState, nextState);
			}
		}

		public void ChangeDirection(int direct, bool forcibly = false)
		{
			if(direction == direct && !forcibly)
			{
				return;
			}
			// A direction of 0 is ignored even when forcibly is set, so this call never stores 0.
			if(direct == 0)
			{
				return;
			}
			direction = direct;

			if(onDirectionChanged != null)
			{
				onDirectionChanged(direct);
			}
		}
	}

	public PlayerInfo info;
}
