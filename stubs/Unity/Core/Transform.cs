// Stand-in for the Unity engine (UnityEngine): Transform (world position/rotation, simple parenting without parent rotation or scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores world position and rotation; moving a transform shifts its children by the same
    /// offset.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Vector3 pos = Vector3.zero;
        internal Quaternion rot = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => pos;
            set { var d = value - pos; Move(d); }
        }
        void Move(Vector3 d)
        {
            pos = pos + d;
            foreach (var c in children) c.Move(d);
        }
        public Vector3 localPosition
        {
            get => parentT == null ? pos : pos - parentT.pos;
            set => position = parentT == null ? value : parentT.pos + value;
        }
        /// <summary>
        /// Unlike Unity, turning a parent leaves its children's rotation and position unchanged.
        /// </summary>
        public Quaternion rotation { get => rot; set => rot = value; }
        public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Vector3 forward { get => rot * Vector3.forward; set => rot = Quaternion.LookRotation(value); }

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentT) return;
            var local = localPosition;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (!worldPositionStays) localPosition = local;
            if (gameObject.IsLive) gameObject.RefreshTree();
        }

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }
}
