// Stands in for the host's math library: 3D line segment.
using System;
using Cad.CyMath.Geo2D;

namespace Cad.CyMath.Geo3D
{
    [Serializable]
    public class Line3
    {
        public Vector3 p1 = new Vector3(), p2 = new Vector3();

        public Line3() { }
        public Line3(Vector3 p1, Vector3 p2) { this.p1 = new Vector3(p1); this.p2 = new Vector3(p2); }
        public Line3(Line3 l) : this(l.p1, l.p2) { }
        public Line3(Line2 l) : this(new Vector3(l.p1), new Vector3(l.p2)) { }
        public Line3(Vector3 start, Vector3 direction, double length) : this(start, start + direction.Normalized() * length) { }

        public double Length => p1.GetDistanceTo(p2);

        // Direction angle in the XY plane.
        public double Angle => Math.Atan2(p2.y - p1.y, p2.x - p1.x);

        // Rise over the run in the XY plane; vertical lines give double.MaxValue.
        public double Slope
        {
            get
            {
                double run = Math.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y));
                return run < 1e-12 ? double.MaxValue : (p2.z - p1.z) / run;
            }
        }

        public Vector3 GetDirection(bool normalized = false) => normalized ? (p2 - p1).Normalized() : p2 - p1;

        public Vector3 CreateCollinearPoint(double distance) => p1 + GetDirection(true) * distance;

        // Lengthens the line by start before p1 and by end after p2 (negative values shorten it).
        public void Extend(double start, double end)
        {
            Vector3 d = GetDirection(true);
            Vector3 n1 = p1 - d * start, n2 = p2 + d * end;
            p1.CopyValuesFrom(n1);
            p2.CopyValuesFrom(n2);
        }

        public void SwapPoints() { Vector3 t = p1; p1 = p2; p2 = t; }

        public void CopyValuesFrom(Line3 l) { p1.CopyValuesFrom(l.p1); p2.CopyValuesFrom(l.p2); }

        public void Translate(double dx, double dy, double dz) => Translate(new Vector3(dx, dy, dz));
        public void Translate(Vector3 v) { p1.CopyValuesFrom(p1 + v); p2.CopyValuesFrom(p2 + v); }

        public void Rotate(Vector3 center, Vector3 axis, double angle) { p1.Rotate(center, axis, angle); p2.Rotate(center, axis, angle); }

        public void Transform(Matrix4 m) { p1.Transform(m); p2.Transform(m); }

        public bool OnLineSegment(Vector3 p) => p.OnLineSegment(p1, p2);

        public bool IsParallelTo(Line3 l) => (GetDirection(true) * l.GetDirection(true)).Length < Util.Epsilon;

        // Signed angle between the line and a coordinate plane.
        public double GetAngleTo(PlaneType plane)
        {
            Vector3 d = GetDirection(true);
            return Math.Asin(Math.Max(-1, Math.Min(1, plane == PlaneType.plXY ? d.z : d.y)));
        }

        // Distance of the point to the line in the XY plane, positive on the right hand side.
        public double GetDistanceTo(Vector3 p) => new Line2(this).GetDistanceTo(new Vector2(p));

        // Parallel line in the XY plane, moved to the right hand side by a positive distance.
        public Line3 CreateParallel(double distance) => CreateParallel(distance, new Plane(Vector3.zeroVector, Vector3.unitZ));

        // Parallel line in the given plane, moved to the right hand side (seen against the plane normal) by a positive distance.
        public Line3 CreateParallel(double distance, Plane plane)
        {
            Vector3 offset = (GetDirection(true) * plane.Normal).Normalized() * distance;
            return new Line3(p1 + offset, p2 + offset);
        }

        public Line3 CreateParallelEx(double distance, Plane plane) => CreateParallel(distance, plane);

        // Meeting point of the endless lines. Lines that pass each other meet at the point of the other line nearest this one.
        public IntersectionResult IntersectionNew(Line3 l) => Intersect(l, false);

        // Like IntersectionNew, but IsIntersecting only when the point lies within both segments.
        public IntersectionResult Intersection(Line3 l) => Intersect(l, true);

        private IntersectionResult Intersect(Line3 l, bool segments)
        {
            Vector3 d1 = p2 - p1, d2 = l.p2 - l.p1, r = p1 - l.p1;
            double a = d1.Dot(d1), b = d1.Dot(d2), c = d2.Dot(d2), d = d1.Dot(r), e = d2.Dot(r), den = a * c - b * b;
            var result = new IntersectionResult();
            if (a < 1e-24 || c < 1e-24 || den <= 1e-12 * a * c) return result;
            double s = (b * e - c * d) / den, t = (a * e - b * d) / den;
            result.Intersection3 = l.p1 + d2 * t;
            result.Intersection2 = new Vector2(result.Intersection3);
            double tol = Util.Epsilon;
            result.IsIntersecting = !segments || (s * Math.Sqrt(a) >= -tol && (s - 1) * Math.Sqrt(a) <= tol && t * Math.Sqrt(c) >= -tol && (t - 1) * Math.Sqrt(c) <= tol);
            return result;
        }
    }
}
