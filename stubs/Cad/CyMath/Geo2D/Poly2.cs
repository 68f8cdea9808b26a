// Stands in for the host's math library: 2D polygon (closed contour or open polyline).
using System;
using System.Linq;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;

namespace Cad.CyMath.Geo2D
{
    [Serializable]
    public class Poly2
    {
        private Util.WindingRule winding = Util.WindingRule.NonZero;

        public Vector2List Points { get; } = new Vector2List();
        public bool Closed { get; set; }
        [field: NonSerialized]
        public object Tag { get; set; }

        public Poly2() { }
        public Poly2(Poly2 p) { CopyValuesFrom(p); }

        // Projection of a 3D polygon along the given axis.
        public Poly2(Poly3 p, Util.AxisType dropAxis)
        {
            foreach (Vector3 v in p.Points)
                Points.Add(dropAxis == Util.AxisType.Z ? new Vector2(v.x, v.y) : dropAxis == Util.AxisType.Y ? new Vector2(v.x, v.z) : new Vector2(v.y, v.z));
            Closed = p.Closed;
        }

        public int PointCount => Points.Count;

        public bool IsValid => Points.Count >= 3 && Area > 1e-12;

        // Area enclosed by the points, positive for counter-clockwise order.
        public double SignedArea
        {
            get
            {
                double a = 0;
                for (int i = 0; i < Points.Count; i++)
                {
                    Vector2 p = Points[i], q = Points[(i + 1) % Points.Count];
                    a += p.x * q.y - q.x * p.y;
                }
                return a / 2;
            }
        }

        public double Area => Math.Abs(SignedArea);

        public Util.WindingRule Winding
        {
            get => winding;
            set
            {
                winding = value;
                if ((value == Util.WindingRule.Clockwise && SignedArea > 0) || (value == Util.WindingRule.Exterior && SignedArea < 0)) Revert();
            }
        }

        public void CopyValuesFrom(Poly2 p)
        {
            Points.Clear();
            Points.AddRange(p.Points.Select(v => new Vector2(v)));
            Closed = p.Closed;
            winding = p.winding;
            Tag = p.Tag;
        }

        public void AddPoint(Vector2 p) => Points.Add(new Vector2(p));

        public void Revert() => Points.Reverse();

        public BBox2 GetBBox() => new BBox2(Points);

        public Vector2 GetPointMin(Util.AxisType axis) => new Vector2(axis == Util.AxisType.X ? Points.OrderBy(p => p.x).First() : Points.OrderBy(p => p.y).First());
        public Vector2 GetPointMax(Util.AxisType axis) => new Vector2(axis == Util.AxisType.X ? Points.OrderByDescending(p => p.x).First() : Points.OrderByDescending(p => p.y).First());

        // Edge from point index to the next point, wrapping round to the first point.
        public Line2 GetEdge(int index, bool wrap = true) => new Line2(Points[index], Points[wrap ? (index + 1) % Points.Count : Math.Min(index + 1, Points.Count - 1)]);

        public void Translate(double dx, double dy) { foreach (Vector2 p in Points) { p.x += dx; p.y += dy; } }
        public void Translate(Vector2 v) => Translate(v.x, v.y);

        public void Scale(double sx, double sy) { foreach (Vector2 p in Points) { p.x *= sx; p.y *= sy; } }

        public void Rotate(Vector2 center, double angle) { foreach (Vector2 p in Points) p.Rotate(center, angle); }

        public void RemoveDuplicates()
        {
            for (int i = Points.Count - 1; i > 0; i--)
                if (Points[i].NearEqual(Points[i - 1])) Points.RemoveAt(i);
            if (Closed && Points.Count > 1 && Points[0].NearEqual(Points[Points.Count - 1])) Points.RemoveAt(Points.Count - 1);
        }

        // Removes points lying on the straight line between their neighbours.
        public void RemoveUnnecessaryPoints()
        {
            RemoveDuplicates();
            bool removed = true;
            while (removed && Points.Count > 3)
            {
                removed = false;
                for (int i = 0; i < Points.Count; i++)
                {
                    if (!Closed && (i == 0 || i == Points.Count - 1)) continue;
                    Vector2 a = Points[(i + Points.Count - 1) % Points.Count], b = Points[i], c = Points[(i + 1) % Points.Count];
                    if (Math.Abs(new Line2(a, c).GetDistanceTo(b)) < Util.Epsilon && (b - a).x * (c - b).x + (b - a).y * (c - b).y >= 0)
                    {
                        Points.RemoveAt(i);
                        removed = true;
                        break;
                    }
                }
            }
        }

        // Moves the edge from point index to the next point parallel by distance (to its right hand side), keeping the
        // directions of the neighbouring edges.
        public void MoveEdgeParallel(int index, double distance)
        {
            int n = Points.Count, i0 = index % n, i1 = (index + 1) % n;
            Line2 moved = GetEdge(i0).CreateParallel(distance);
            Line2 prev = GetEdge((i0 + n - 1) % n), next = GetEdge(i1);
            Vector2 a = prev.Intersection(moved).Intersection2 ?? moved.p1, b = next.Intersection(moved).Intersection2 ?? moved.p2;
            Points[i0].CopyValuesFrom(a);
            Points[i1].CopyValuesFrom(b);
        }

        // Offsets the closed contour outwards by distance (inwards if negative); throws if nothing is left.
        public void Inflate(double distance)
        {
            var result = Poly2Clipper.Offset(this, distance);
            if (result.Count == 0) throw new InvalidOperationException("The polygon vanishes when inflated.");
            Points.Clear();
            Points.AddRange(result.OrderByDescending(p => p.Area).First().Points);
            Closed = true;
        }

        // Point inside the contour; points on an edge count when includeBorder is set, points on a corner when includeCorners is set.
        public bool IsPointInside(Vector2 point, bool includeBorder, bool includeCorners)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                if (Points[i].NearEqual(point)) return includeCorners;
                Line2 e = GetEdge(i);
                Vector2 f = e.PerpendicularPoint(point);
                if (point.GetDistanceTo(f) < Util.Epsilon && f.GetDistanceTo(e.p1) + f.GetDistanceTo(e.p2) <= e.Length + Util.Epsilon) return includeBorder;
            }
            bool inside = false;
            for (int i = 0, j = Points.Count - 1; i < Points.Count; j = i++)
            {
                Vector2 a = Points[i], b = Points[j];
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }

        public bool IsAnyPointInside(Poly2 other) => other.Points.Any(p => IsPointInside(p, false, false));

        // True when an edge of this polygon crosses an edge of the other one.
        public bool IsIntersecting(Poly2 other)
        {
            for (int i = 0; i < Points.Count; i++)
                for (int j = 0; j < other.Points.Count; j++)
                    if (GetEdge(i).Intersection(other.GetEdge(j)).IsIntersecting) return true;
            return false;
        }
    }
}
