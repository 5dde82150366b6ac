/*
 * Holds inspector-set configuration on a Unity component: the control scheme, camera offset and
 * delays, the camera and player prefabs, the player layer and tag, and the respawn delay.
 */
using UnityEngine;

namespace UnityAdapter.Args
{
    public class ApplicationCoreConfig : MonoBehaviour
    {
        public ControlMethod CfgControlMethod;

        public Vector3 CfgCameraDistanceToPlayer;
        public float CfgCameraFollowDelay;
        public float CfgCameraLookAtDelay;
        public GameObject CfgCameraPrefab;

        public int CfgPlayerLayer;

        public Transform CfgPlayerCharacterPrefab;
        public float CfgPlayerRespawnDelay;

        public string CfgPlayerTag;

        /// <summary>
        /// Explicit values keep each member's number fixed.
        /// </summary>
        public enum ControlMethod
        {
            KeyboardMouse = 0,
            Controller = 1
        }
    }
}
