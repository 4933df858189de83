// Stand-in for the Unity engine's Transform: position and rotation in a hierarchy, angles in
// degrees read back in 0-360, rotations composed as the engine does (z, then x, then y).
using System;
using System.Collections.Generic;
using Q = System.Numerics.Quaternion;
using V = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform up;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Q localRotation = Q.Identity;

        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 p = position;
                Q r = Rotation;
                if (up != null) up.children.Remove(this);
                up = value;
                if (up != null) up.children.Add(this);
                position = p;
                Rotation = r;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        Q Rotation
        {
            get { return up == null ? localRotation : up.Rotation * localRotation; }
            set { localRotation = up == null ? value : Q.Inverse(up.Rotation) * value; }
        }

        public Vector3 position
        {
            // No scale enters here, unlike Unity, where a scaled parent stretches its children's
            // local offsets.
            get { return up == null ? localPosition : up.position + Turn(up.Rotation, localPosition); }
            set { localPosition = up == null ? value : Turn(Q.Inverse(up.Rotation), value - up.position); }
        }

        public Vector3 eulerAngles { get { return Euler(Rotation); } set { Rotation = Quaternion(value); } }
        public Vector3 localEulerAngles { get { return Euler(localRotation); } set { localRotation = Quaternion(value); } }
        public Vector3 forward { get { return Turn(Rotation, new Vector3(0, 0, 1)); } }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            if (d.magnitude == 0) return;
            eulerAngles = new Vector3(-MathF.Asin(d.y / d.magnitude) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) { return Turn(Q.Inverse(Rotation), direction); }

        static Vector3 Turn(Q q, Vector3 v)
        {
            V r = V.Transform(new V(v.x, v.y, v.z), q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        static Q Quaternion(Vector3 e)
        {
            return Q.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad);
        }

        static Vector3 Euler(Q q)
        {
            Vector3 f = Turn(q, new Vector3(0, 0, 1)), r = Turn(q, new Vector3(1, 0, 0)), u = Turn(q, new Vector3(0, 1, 0));
            return new Vector3(Angle(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Angle(MathF.Atan2(f.x, f.z)), Angle(MathF.Atan2(r.y, u.y)));
        }

        static float Angle(float radians)
        {
            // Rounding to a thousandth of a degree is this stub's own; Unity returns the unrounded
            // angle.
            return (MathF.Round(radians * Mathf.Rad2Deg, 3) + 360) % 360;
        }
    }
}
