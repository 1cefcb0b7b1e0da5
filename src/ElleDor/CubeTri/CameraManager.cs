using UnityEngine;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Main camera behavior
    /// follows the running player, back to its start on replay
    /// </summary>
    public class CameraManager : ManagerBase
    {
        // start position and field of view
        private Vector3 startPosition;
        private float startFieldOfView;
        // offset to the player while following
        private Vector3 offset;
        private bool following;

        void Start()
        {
            startPosition = transform.position;
            startFieldOfView = GetComponent<Camera>().fieldOfView;
        }

        void LateUpdate()
        {
            if (following)
            {
                transform.position = playerManager.transform.position + offset;
            }
        }

        /// <summary>
        /// keep the actual offset to the player from now on
        /// </summary>
        public void followPlayer()
        {
            offset = transform.position - playerManager.transform.position;
            following = true;
        }

        /// <summary>
        /// stop following, set start position and field of view
        /// </summary>
        public void resetCamera()
        {
            following = false;
            transform.position = startPosition;
            GetComponent<Camera>().fieldOfView = startFieldOfView;
        }
    }
}
