/*
 * Serializable groups of rigidbody and joint parameters edited in the inspector, where Min and
 * Range attributes bound the numeric fields as they are entered.
 */
using UnityEngine;
using System;

namespace PrinoDex.QuickRopes
{ 
    [Serializable]
    public struct RigidbodySettings
    {
        /// <summary>
        /// Mass has to stay above zero, so the inspector floor is 0.001 rather than 0.
        /// </summary>
        [Min(0.001f)]
        public float mass;
        [Min(0f)]
        public float drag;
        [Min(0f)]
        public float angularDrag;
        public bool useGravity;
        public bool isKinematic;
        public RigidbodyInterpolation interpolate;
        public CollisionDetectionMode collisionDetection;
        [SerializeField]
        public RigidbodyConstraints constraints;
        /// <summary>
        /// Inspector slider limited to 6 through 100.
        /// </summary>
        [Range(6, 100)]
        public int solverCount;
    }

    [Serializable]
    public struct JointSettings
    {
        [SerializeField]
        [Min(0.001f)]
        public float breakForce;
        [SerializeField]
        [Min(0.001f)]
        public float breakTorque;
        [SerializeField]
        [Range(0, 180)]
        public float twistLimit;
        [SerializeField]
        [Range(0, 180)]
        public float swingLimit;
        [SerializeField]
        [Min(0f)]
        public float spring;
        [SerializeField]
        [Min(0f)]
        public float damper;
    }
}
