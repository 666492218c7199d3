// Stand-in for Unity's Transform: the hierarchy and its math through the parents' position,
// rotation and scale, Translate (local or world) and local Rotate, and lookups of children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] private Vector3 localPos;
        [NonSerialized] private Quaternion localRot = Quaternion.identity;
        [NonSerialized] private Vector3 localScl = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentTransform is null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform is null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // Multiplies the parents' scales axis by axis and ignores rotation; Unity derives
            // lossyScale from the world matrix, so under a rotated, unevenly scaled parent it
            // gives other values.
            get { return parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Transform root
        {
            get { return parentTransform is null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale, as Unity does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            parentTransform = newParent;
            if (!(newParent is null))
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 parentScale = newParent is null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            Engine.HierarchyChanged(gameObject, wasActive);
        }

        internal void Detach()
        {
            if (!(parentTransform is null))
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0 ? a : a / b;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTransform is null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(localRot) * (inParent - localPos);
            return new Vector3(Divide(unrotated.x, localScl.x), Divide(unrotated.y, localScl.y), Divide(unrotated.z, localScl.z));
        }

        /// <summary>
        /// Moves along the object's own axes (unscaled), as Unity's Space.Self.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        /// <summary>
        /// Moves along the world axes: Space.World, the one space the scripts pass.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += translation;
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A child by name, or a path of names separated by '/'.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.Find(c => c.name == part);
                if (current is null)
                {
                    return null;
                }
            }
            return current;
        }

        internal bool MatchesPath(string path)
        {
            string[] parts = path.Split('/');
            Transform current = this;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (current is null || current.name != parts[i])
                {
                    return false;
                }
                current = current.parentTransform;
            }
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public enum Space
    {
        World = 0,
    }
}
