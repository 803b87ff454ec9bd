/*
 * Defines the direction and state enums and a base enemy component. Its serializable EnemyInfo
 * holds the enemy's facing, state and detection flag, and announces changes through delegate
 * fields. Controllers call its methods, while animation and audio components subscribe to its
 * delegates.
 */
using System;
using UnityEngine;

public enum Direction {None, Left, Right}
public enum EnemyState {Sleeping, Approach, Patroling, Dead }

public class EnemyBehaviour : MonoBehaviour
{
    public EnemyInfo info;

    [Serializable]
    public class EnemyInfo {
        public Direction direction;
        public EnemyState state;
        public bool detected { get; private set; }
        public bool detection = true;

        public Action onAttack;
        public Action<EnemyState> onStateChanged;
        public Action<Direction> onDirectionChanged;
        public Action onDetect;
        public Action onMiss;

        /// <summary>
        /// Fires onDetect only on a transition, so two Detect calls invoke it once. Passing
        /// forcibly re-fires it even when already detected, and Miss mirrors this rule.
        /// </summary>
        public void Detect(bool forcibly = false)
        {
            if(detected && !forcibly) {
                return;
            }
            detected = true;
            if (onDetect != null) {
                onDetect.Invoke();
            }
        }

        public void Miss(bool forcibly = false)
        {
            if (!detected && !forcibly) {
                return;
            }
            detected = false;
            if (onMiss != null) {
                onMiss.Invoke();
            }
        }

        /// <summary>
        /// ChangeState and ChangeDirection follow the same rule: a value equal to the current one
        /// is ignored unless forcibly is set.
        /// </summary>
        public void ChangeState(EnemyState enemyState, bool forcibly = false)
        {
            if(state == enemyState && !forcibly) {
                return;
            }
            state = enemyState;
            if(onStateChanged != null) {
                onStateChanged.Invoke(enemyState);
            }
        }

        public void ChangeDirection(Direction direct, bool forcibly = false)
        {
            if(direction == direct && !forcibly) {
                return;
            }
            direction = direct;
            if (onDirectionChanged != null) {
                onDirectionChanged.Invoke(direct);
            }
        }

        /// <summary>
        /// Attack keeps no state, so every call fires onAttack.
        /// </summary>
        public void Attack()
        {
            if(onAttack != null) {
                onAttack.Invoke();
            }
        }
    }
}
