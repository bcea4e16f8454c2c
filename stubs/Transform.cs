// Stand-in for the game engine's Transform, written from src/'s callers and
// ../shared/engine-standin.md; it is not the engine's code. Children follow their parent's
// position and rotation; scale only adds up into lossyScale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Keeps the local pose (the host builds levels this way).
        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Unity's parent setter keeps the world position and rotation instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // The world position ignores every parent's scale, which Unity applies.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        public Transform Find(string path)
        {
            var found = this;
            foreach (var childName in path.Split('/'))
                if ((found = found.children.FirstOrDefault(c => c.name == childName)) == null)
                    return null;
            return found;
        }
        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space space) =>
            position += space == Space.World ? translation : rotation * translation;

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space space)
        {
            var turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (space == Space.Self) localRotation = localRotation * turn;
            else rotation = turn * rotation;
        }
    }
}
