// Stands in for the host's math library: plane through a point with a normal.
using System;

namespace Cad.CyMath
{
    [Serializable]
    public class Plane
    {
        public Vector3 Origin { get; set; }
        public Vector3 Normal { get; set; }

        public Plane(Vector3 origin, Vector3 normal) { Origin = new Vector3(origin); Normal = normal.Normalized(); }
        public Plane(Plane p) : this(p.Origin, p.Normal) { }

        public void Invert() => Normal = -Normal;

        // 1 on the side the normal points to, -1 on the other side, 0 on the plane.
        public int IsPointOnPlane(Vector3 p)
        {
            double d = (p - Origin).Dot(Normal);
            return d > Util.Epsilon ? 1 : d < -Util.Epsilon ? -1 : 0;
        }

        // Matrix taking plane coordinates (the plane is their XY plane, x horizontal where possible) to world coordinates.
        public Matrix4 CreateMatrix()
        {
            Vector3 n = Normal;
            Vector3 x = (Vector3.unitZ * n).Normalized();
            if (x.Length < 0.5) x = Vector3.unitX;
            Vector3 y = n * x;
            var m = new Matrix4();
            m[0, 0] = x.x; m[1, 0] = x.y; m[2, 0] = x.z;
            m[0, 1] = y.x; m[1, 1] = y.y; m[2, 1] = y.z;
            m[0, 2] = n.x; m[1, 2] = n.y; m[2, 2] = n.z;
            m.Origin = Origin;
            return m;
        }

        // Matrix taking world coordinates into the plane's coordinates.
        public Matrix4 CreateInverseMatrix() => CreateMatrix().Inverse();
    }
}
