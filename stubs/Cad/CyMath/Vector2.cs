// Stands in for the host's math library: 2D vector.
using System;

namespace Cad.CyMath
{
    [Serializable]
    public class Vector2
    {
        public double x, y;

        public Vector2() { }
        public Vector2(double x, double y) { this.x = x; this.y = y; }
        public Vector2(Vector2 v) { x = v.x; y = v.y; }
        public Vector2(Vector3 v) { x = v.x; y = v.y; }

        public static Vector2 zeroVector => new Vector2(0, 0);

        public double Length => Math.Sqrt(x * x + y * y);

        public Vector2 Normalized()
        {
            double l = Length;
            return l < 1e-12 ? new Vector2(this) : new Vector2(x / l, y / l);
        }

        public double GetDistanceTo(Vector2 v) => (this - v).Length;

        public bool NearEqual(Vector2 v, double tolerance = Util.Epsilon) => Math.Abs(x - v.x) <= tolerance && Math.Abs(y - v.y) <= tolerance;

        // A direction counts as negative when it points to -x, or straight to -y.
        public bool IsNegative() => x < -Util.Epsilon || (Math.Abs(x) <= Util.Epsilon && y < -Util.Epsilon);

        public void CopyValuesFrom(Vector2 v) { x = v.x; y = v.y; }

        // As in the host, a positive angle turns clockwise.
        public void Rotate(Vector2 center, double angle)
        {
            double c = Math.Cos(angle), s = -Math.Sin(angle), dx = x - center.x, dy = y - center.y;
            x = center.x + c * dx - s * dy;
            y = center.y + s * dx + c * dy;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, double f) => new Vector2(a.x * f, a.y * f);
        public static Vector2 operator /(Vector2 a, double f) => new Vector2(a.x / f, a.y / f);

        public static bool operator ==(Vector2 a, Vector2 b) => ReferenceEquals(a, b) || (!(a is null) && !(b is null) && a.NearEqual(b, 1e-9));
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector2 v && this == v;
        public override int GetHashCode() => 0;
    }
}
