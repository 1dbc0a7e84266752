// Stand-in for EVP, a third-party vehicle camera that can't be had here: only the settings that the
// scripts set, kept as plain values; it moves no camera.
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
        public Transform targetFixedPosition;
        public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();

        public class SmoothFollowSettings
        {
            public float distance;
            public float height;
            public float viewHeightRatio;
            public float rotationDamping;
            public bool followVelocity;
        }
    }
}
