// Stands in for the host's math library: 3D vector.
using System;

namespace Cad.CyMath
{
    [Serializable]
    public class Vector3
    {
        public double x, y, z;

        public Vector3() { }
        public Vector3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(Vector3 v) { x = v.x; y = v.y; z = v.z; }
        public Vector3(Vector2 v, double z = 0) { x = v.x; y = v.y; this.z = z; }

        public static Vector3 zeroVector => new Vector3(0, 0, 0);
        public static Vector3 unitX => new Vector3(1, 0, 0);
        public static Vector3 unitY => new Vector3(0, 1, 0);
        public static Vector3 unitZ => new Vector3(0, 0, 1);
        public static Vector3 negativeUnitZ => new Vector3(0, 0, -1);

        public double Length => Math.Sqrt(x * x + y * y + z * z);

        public Vector3 Normalized()
        {
            double l = Length;
            return l < 1e-12 ? new Vector3(this) : new Vector3(x / l, y / l, z / l);
        }

        public double Dot(Vector3 v) => x * v.x + y * v.y + z * v.z;

        public double GetDistanceTo(Vector3 v) => (this - v).Length;

        public Vector3 MidPoint(Vector3 v) => new Vector3((x + v.x) / 2, (y + v.y) / 2, (z + v.z) / 2);

        public bool NearEqual(Vector3 v, double tolerance = Util.Epsilon) => Math.Abs(x - v.x) <= tolerance && Math.Abs(y - v.y) <= tolerance && Math.Abs(z - v.z) <= tolerance;

        public bool IsNearEqual(Vector3 v) => NearEqual(v);

        public void CopyValuesFrom(Vector3 v) { x = v.x; y = v.y; z = v.z; }

        // Whether the point lies within the segment's span: its foot on the line falls between a and b, however far from it.
        public bool OnLineSegment(Vector3 a, Vector3 b, double tolerance = Util.Epsilon)
        {
            Vector3 d = b - a;
            double l2 = d.Dot(d);
            if (l2 < 1e-24) return NearEqual(a, tolerance);
            double t = (this - a).Dot(d) / l2;
            return t >= -tolerance && t <= 1 + tolerance;
        }

        // Turns the point about the axis through center by angle (right hand rule).
        // As in the host, a positive angle turns clockwise looking down the axis.
        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            Vector3 k = axis.Normalized(), v = this - center;
            double c = Math.Cos(angle), s = -Math.Sin(angle);
            Vector3 r = v * c + (k * v) * s + k * (k.Dot(v) * (1 - c));
            CopyValuesFrom(center + r);
        }

        public void Transform(Matrix4 m) => CopyValuesFrom(m.Transform(this));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, double f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, double f) => new Vector3(a.x / f, a.y / f, a.z / f);
        // Cross product.
        public static Vector3 operator *(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static bool operator ==(Vector3 a, Vector3 b) => ReferenceEquals(a, b) || (!(a is null) && !(b is null) && a.NearEqual(b, 1e-9));
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector3 v && this == v;
        public override int GetHashCode() => 0;
    }
}
