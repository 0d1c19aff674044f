// Stand-in of the Unity engine: Transform (parent and children, local and world position, rotation
// and scale; world = the parent's world applied to the local values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Vector3 position
        {
            get { return parentT is null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? lr : parentT.rotation * lr; }
            set { lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Get-only in this stub, as are right and forward; in Unity, up, right and forward can
        /// also be set, which turns the transform.
        /// </summary>
        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>The product of the local scales up to the root (rotation ignored).</summary>
        internal Vector3 LossyScale
        {
            get
            {
                Vector3 s = ls;
                for (Transform p = parentT; !(p is null); p = p.parentT)
                {
                    s = Vector3.Scale(s, p.ls);
                }
                return s;
            }
        }

        internal Transform Root
        {
            get
            {
                Transform t = this;
                while (!(t.parentT is null))
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        /// <summary>
        /// Internal in this stub; Unity's TransformPoint is public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = lr * Vector3.Scale(p, ls) + lp;
            return parentT is null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentT is null ? position : parentT.InverseTransformPoint(position);
            Vector3 d = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(d.x, ls.x), Div(d.y, ls.y), Div(d.z, ls.z));
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        /// <summary>Setting the parent keeps the world position, rotation and scale (as Unity's setter does).</summary>
        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            for (Transform a = p; !(a is null); a = a.parentT)
            {
                if (ReferenceEquals(a, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its children.");
                    return;
                }
            }
            bool wasActive = go.activeInHierarchy && go.InScene;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 wsc = LossyScale;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p is null ? Vector3.one : p.LossyScale;
                ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
            }
            bool nowActive = go.activeInHierarchy && go.InScene;
            if (!wasActive && nowActive)
            {
                Engine.Activate(go);
            }
            else if (wasActive && !nowActive)
            {
                Engine.Deactivate(go);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The child with this name (a/b: child b of child a), or null.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
