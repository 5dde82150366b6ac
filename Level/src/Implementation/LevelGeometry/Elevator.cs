/*
 * Moves the object back and forth through a list of positions. Each iTween move runs at a set
 * speed and ease and then calls TargetReached by message name. TargetReached waits a fixed time,
 * steps the target index up or down, and starts the next move. The index runs to the end of the
 * list, turns, runs back to the start and turns again.
 */
using System.Collections;
using UnityEngine;

namespace Level.Implementation.LevelGeometry
{
    public class Elevator : MonoBehaviour
    {
        [SerializeField] protected float                       CfgElevatorSpeed = 1.0f;
        [SerializeField] protected iTween.EaseType             CfgAnimationEaseType;
        [SerializeField] protected float                       CfgWaitTimeAtEachTargetPosition = 1.0f;
        [SerializeField] protected Vector3[]                   CfgTargetPositions;
        private bool                                           _countingTargetIndexUp = true;
        private int                                            _currentTargetIndex;
        private Hashtable                                      _ht_iTweenMoveElevatorToTargetPosition;

        private void MoveToNextPosition()
        {
            // Only the position changes between moves; speed, ease and the completion callback
            // stay as they were set in Start.
            _ht_iTweenMoveElevatorToTargetPosition["position"] = CfgTargetPositions[_currentTargetIndex];
            iTween.MoveTo(gameObject, _ht_iTweenMoveElevatorToTargetPosition);
        }

        private void Start()
        {
            _currentTargetIndex = 0;

            _ht_iTweenMoveElevatorToTargetPosition =
                new Hashtable
                {
                    ["speed"]          = CfgElevatorSpeed,
                    ["easetype"]       = CfgAnimationEaseType,
                    ["oncompletetarget"] = gameObject,
                    ["oncomplete"]     = "TargetReached"
                };

            MoveToNextPosition();
        }

        private void TargetReached()
        {
            StartCoroutine(WaitAndMoveToNextTarget());
        }

        private IEnumerator WaitAndMoveToNextTarget()
        {
            yield return new WaitForSeconds(CfgWaitTimeAtEachTargetPosition);

            // Ping-pong stepping: with three positions the targets go 0, 1, 2, 1, 0, 1, 2 and so
            // on, because reaching either end flips the direction and steps one back inward.
            if (_countingTargetIndexUp)
            {
                if (_currentTargetIndex + 1 < CfgTargetPositions.Length)
                {
                    _currentTargetIndex++;
                }
                else
                {
                    _countingTargetIndexUp = false;
                    _currentTargetIndex--;
                }
            }
            else
            {
                if (_currentTargetIndex - 1 >= 0)
                {
                    _currentTargetIndex--;
                }
                else
                {
                    _countingTargetIndexUp = true;
                    _currentTargetIndex++;
                }
            }
            MoveToNextPosition();
        }
    }
}
