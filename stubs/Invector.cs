// Stand-in for Invector, a third-party character and AI library that can't be had here: only the
// members that the scripts use, as plain values.
using System.Collections.Generic;
using UnityEngine;

namespace Invector
{
    public class vThirdPersonMotor : MonoBehaviour
    {
        public float currentHealth = 100f;
    }

    public class v3rdPersonCamera : MonoBehaviour
    {
    }

    public class v_AIMotor : MonoBehaviour
    {
        public float minDetectDistance;
        public float maxDetectDistance;
        public float distanceToLostTarget;
    }
}

public class v_AISphereSensor : MonoBehaviour
{
    public List<Transform> targetsInArea = new List<Transform>();
}
