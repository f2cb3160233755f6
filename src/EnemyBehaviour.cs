/*
 * Base component for enemies. Its serializable EnemyInfo stores direction, state and the detection
 * switch, and fans changes out to callbacks. Controllers call these methods while the animation,
 * audio and signal components subscribe, so their reactions flow through these guarded calls.
 */
using System;
using UnityEngine;

public class EnemyBehaviour : MonoBehaviour {
    [Serializable]
    public class EnemyInfo
    {
        public Direction direction;
        public EnemyState state;
        public Action onAttack;
        public Action<EnemyState> onStateChanged;
        public Action<Direction> onDirectionChanged;
        public Action onDetect;
        public Action onMiss;
        /// <summary>
        /// Read by BadHeadController and EnemySignal; Detect does not check it.
        /// </summary>
        public bool detection = true;
        /// <summary>
        /// Starts false and is flipped by Detect and Miss, so their callbacks alternate: Detect,
        /// Detect, Miss fires onDetect once and onMiss once.
        /// </summary>
        public bool detected { get; private set; }

        public void Detect(bool forcibly = false)
        {
            if (detected && !forcibly)
            {
                return;
            }
            detected = true;
            if (onDetect != null)
            {
                onDetect();
            }
        }
        public void Miss(bool forcibly = false)
        {
            if (!detected && !forcibly)
            {
                return;
            }
            detected = false;
            if (onMiss != null)
            {
                onMiss();
            }
        }

        /// <summary>
        /// ChangeState and ChangeDirection fire their callbacks only on a real change, unless
        /// forcibly is true.
        /// </summary>
        public void ChangeState(EnemyState enemyState, bool forcibly = false)
        {
            if (state == enemyState && !forcibly)
            {
                return;
            }
            state = enemyState;
            if (onStateChanged != null)
            {
                onStateChanged(enemyState);
            }
        }
        public void ChangeDirection(Direction direct, bool forcibly = false)
        {
            if (direction == direct && !forcibly)
            {
                return;
            }
            direction = direct;
            if (onDirectionChanged != null)
            {
                onDirectionChanged(direct);
            }
        }

        public void Attack()
        {
            if (onAttack != null)
            {
                onAttack();
            }
        }
    }

    public EnemyInfo info;
}
