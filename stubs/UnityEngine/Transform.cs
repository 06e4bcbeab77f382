// Stands in for Unity's engine, which is not on this machine: the transform hierarchy, with world
// values computed through the parents by System.Numerics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// Keeps the local position, rotation and scale, as Unity's SetParent(parent, false) does.
        /// </summary>
        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        /// <summary>
        /// Follows a path of child names such as "A/B/C"; null when a name is missing.
        /// </summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var name in path.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == name);
                if (found == null) return null;
            }
            return found;
        }

        private N.Matrix4x4 localToWorld =>
            N.Matrix4x4.CreateScale(localScale) * N.Matrix4x4.CreateFromQuaternion(localRotation) * N.Matrix4x4.CreateTranslation(localPosition)
            * (parent == null ? N.Matrix4x4.Identity : parent.localToWorld);

        public Vector3 position => localToWorld.Translation;

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            N.Matrix4x4.Invert(localToWorld, out var worldToLocal);
            return N.Vector3.TransformNormal(vector, worldToLocal);
        }
    }
}
