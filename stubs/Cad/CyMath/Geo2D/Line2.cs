// Stands in for the host's math library: 2D line segment.
using System;
using Cad.CyMath.Geo3D;

namespace Cad.CyMath.Geo2D
{
    [Serializable]
    public class Line2
    {
        public Vector2 p1 = new Vector2(), p2 = new Vector2();

        public Line2() { }
        public Line2(Vector2 p1, Vector2 p2) { this.p1 = new Vector2(p1); this.p2 = new Vector2(p2); }
        public Line2(Line2 l) : this(l.p1, l.p2) { }
        public Line2(Line3 l) : this(new Vector2(l.p1), new Vector2(l.p2)) { }

        public double Length => p1.GetDistanceTo(p2);

        public double Angle => Math.Atan2(p2.y - p1.y, p2.x - p1.x);

        // Rise over run; vertical lines give double.MaxValue.
        public double Slope => Math.Abs(p2.x - p1.x) < 1e-12 ? double.MaxValue : (p2.y - p1.y) / (p2.x - p1.x);

        public Vector2 GetDirection(bool normalized = false) => normalized ? (p2 - p1).Normalized() : p2 - p1;

        // Point at the fraction t of the way from p1 to p2.
        public Vector2 CreateCollinearPointEx(double t) => p1 + (p2 - p1) * t;

        public void Extend(double start, double end)
        {
            Vector2 d = GetDirection(true);
            Vector2 n1 = p1 - d * start, n2 = p2 + d * end;
            p1.CopyValuesFrom(n1);
            p2.CopyValuesFrom(n2);
        }

        public void SwapPoints() { Vector2 t = p1; p1 = p2; p2 = t; }


        public void Translate(Vector2 v) { p1.CopyValuesFrom(p1 + v); p2.CopyValuesFrom(p2 + v); }

        public void Rotate(Vector2 center, double angle) { p1.Rotate(center, angle); p2.Rotate(center, angle); }

        // Foot of the perpendicular from the point onto the endless line.
        public Vector2 PerpendicularPoint(Vector2 p)
        {
            Vector2 d = p2 - p1;
            double l2 = d.x * d.x + d.y * d.y;
            if (l2 < 1e-24) return new Vector2(p1);
            double t = ((p.x - p1.x) * d.x + (p.y - p1.y) * d.y) / l2;
            return p1 + d * t;
        }

        // Distance of the point to the endless line, positive on the right hand side.
        public double GetDistanceTo(Vector2 p)
        {
            double l = Length;
            return l < 1e-12 ? p.GetDistanceTo(p1) : -Cross(p) / l;
        }

        public Util.VectorSide GetLocation(Vector2 p)
        {
            double c = Cross(p) / Math.Max(Length, 1e-12);
            return c > Util.Epsilon ? Util.VectorSide.LeftHandSide : c < -Util.Epsilon ? Util.VectorSide.RightHandSide : Util.VectorSide.OnLine;
        }

        private double Cross(Vector2 p) => (p2.x - p1.x) * (p.y - p1.y) - (p2.y - p1.y) * (p.x - p1.x);

        // Parallel line moved to the right hand side by a positive distance.
        public Line2 CreateParallel(double distance)
        {
            Vector2 d = GetDirection(true), offset = new Vector2(d.y, -d.x) * distance;
            return new Line2(p1 + offset, p2 + offset);
        }

        // Meeting point of the endless lines; IsIntersecting only when it lies within both segments.
        public IntersectionResult Intersection(Line2 l)
        {
            Vector2 d1 = p2 - p1, d2 = l.p2 - l.p1;
            double den = d1.x * d2.y - d1.y * d2.x;
            var result = new IntersectionResult();
            if (Math.Abs(den) <= 1e-12 * d1.Length * d2.Length || d1.Length < 1e-12 || d2.Length < 1e-12) return result;
            double s = ((l.p1.x - p1.x) * d2.y - (l.p1.y - p1.y) * d2.x) / den;
            double t = ((l.p1.x - p1.x) * d1.y - (l.p1.y - p1.y) * d1.x) / den;
            result.Intersection2 = p1 + d1 * s;
            result.Intersection3 = new Vector3(result.Intersection2);
            double tol = Util.Epsilon;
            result.IsIntersecting = s * d1.Length >= -tol && (s - 1) * d1.Length <= tol && t * d2.Length >= -tol && (t - 1) * d2.Length <= tol;
            return result;
        }
    }
}
