using UnityEngine;

namespace ControlsLogic.Implementation.Controls.Camera
{
    /// <summary>
    /// Sits on the game camera: follows Target at an offset, looks at it, each with its own delay,
    /// and adds a random shake while one runs.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        #region Variables and Properties

        public Vector3 DistanceToTarget;
        public float FollowDelay;
        public float LookAtDelay;

        private Vector3 _followPosition;
        private Vector3 _shakeAmount;
        private float _shakeEndTime;

        public Transform Target { get; set; }

        #endregion

        #region Methods

        public void Shake(Vector3 amount, float duration)
        {
            _shakeAmount = amount;
            _shakeEndTime = Time.time + duration;
        }

        private void Awake()
        {
            _followPosition = transform.position;
        }

        /// <summary>
        /// A delay of zero or less follows (or turns) at once; otherwise each frame closes
        /// deltaTime / delay of the remaining way.
        /// </summary>
        private void LateUpdate()
        {
            if (Target)
            {
                var wantedPosition = Target.position + DistanceToTarget;
                _followPosition = FollowDelay > 0
                    ? Vector3.Lerp(_followPosition, wantedPosition, Time.deltaTime / FollowDelay)
                    : wantedPosition;

                var wantedRotation = Quaternion.LookRotation(Target.position - _followPosition);
                transform.rotation = LookAtDelay > 0
                    ? Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime / LookAtDelay)
                    : wantedRotation;
            }

            var shake = Vector3.zero;
            if (Time.time < _shakeEndTime)
            {
                shake = new Vector3(Random.Range(-_shakeAmount.x, _shakeAmount.x),
                                    Random.Range(-_shakeAmount.y, _shakeAmount.y),
                                    Random.Range(-_shakeAmount.z, _shakeAmount.z));
            }
            transform.position = _followPosition + shake;
        }

        #endregion
    }
}
