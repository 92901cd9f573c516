// Stands in for the Unity Standard Assets' FollowTarget: keeps its object at the target's position plus an offset.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset;

        void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
