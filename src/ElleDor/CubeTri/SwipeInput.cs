using System;
using UnityEngine;

namespace ElleDor.CubeTri
{
    /// <summary>
    /// Swipe detection from pointer press and release
    /// </summary>
    public class SwipeInput : MonoBehaviour
    {
        public static SwipeInput swipeInput;
        /// <summary>
        /// Each swipe as right (1,0,0), left (-1,0,0), up (0,0,1) or down (0,0,-1).
        /// </summary>
        public event Action<Vector3> OnSwipe;
        // shorter drags are taps
        public float minSwipeDistance = 50f;
        private Vector3 pressPosition;

        void Awake()
        {
            swipeInput = this;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                pressPosition = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                Vector3 drag = Input.mousePosition - pressPosition;
                if (drag.magnitude >= minSwipeDistance && OnSwipe != null)
                {
                    // screen x to x, screen y to z, after the larger movement
                    if (Math.Abs(drag.x) > Math.Abs(drag.y))
                    {
                        OnSwipe(new Vector3(Math.Sign(drag.x), 0f, 0f));
                    }
                    else
                    {
                        OnSwipe(new Vector3(0f, 0f, Math.Sign(drag.y)));
                    }
                }
            }
        }
    }
}
