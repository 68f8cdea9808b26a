// Stands in for the host's math library: 3D polygon (closed contour or open polyline).
using System;
using System.Linq;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;

namespace Cad.CyMath.Geo3D
{
    /// <summary>
    /// Keeps a 3D polygon as a list of points, a closed flag and a winding tag. GetNormal sums
    /// Newell terms over every edge, wrapping round to the first point, and Area, IsValid, the
    /// polygon plane and the Winding setter all build on that normal. The setter reverses the
    /// points only for Clockwise or Exterior, judged by the sign of the normal's largest component.
    /// The edge, extreme point and clean-up methods all work on the same point list.
    /// </summary>
    [Serializable]
    public class Poly3
    {
        private Util.WindingRule winding = Util.WindingRule.NonZero;

        public Vector3List Points { get; } = new Vector3List();
        public bool Closed { get; set; }

        public Poly3() { }
        public Poly3(Poly3 p) { CopyValuesFrom(p); }

        // The 2D polygon in the XY plane.
        public Poly3(Poly2 p)
        {
            Points.AddRange(p.Points.Select(v => new Vector3(v)));
            Closed = p.Closed;
        }

        // Rectangle of width (x) and depth (y) centred on the z axis at height z.
        public static Poly3 CreateShapeRectangular(double width, double depth, double z)
        {
            var p = new Poly3 { Closed = true };
            p.Points.AddRange(new[] { new Vector3(-width / 2, -depth / 2, z), new Vector3(width / 2, -depth / 2, z), new Vector3(width / 2, depth / 2, z), new Vector3(-width / 2, depth / 2, z) });
            return p;
        }

        public int PointCount => Points.Count;

        // Normal by Newell's method; its length is twice the area.
        public Vector3 GetNormal()
        {
            var n = new Vector3();
            for (int i = 0; i < Points.Count; i++)
            {
                Vector3 a = Points[i], b = Points[(i + 1) % Points.Count];
                n.x += (a.y - b.y) * (a.z + b.z);
                n.y += (a.z - b.z) * (a.x + b.x);
                n.z += (a.x - b.x) * (a.y + b.y);
            }
            return n;
        }

        public double Area => GetNormal().Length / 2;

        public bool IsValid => Points.Count >= 3 && Area > 1e-12;

        // Clockwise and Exterior (counter-clockwise) are seen from the positive side of the coordinate axis the polygon
        // faces most.
        public Util.WindingRule Winding
        {
            get => winding;
            set
            {
                winding = value;
                Vector3 n = GetNormal();
                double s = Math.Abs(n.z) >= Math.Abs(n.x) && Math.Abs(n.z) >= Math.Abs(n.y) ? n.z : Math.Abs(n.y) >= Math.Abs(n.x) ? n.y : n.x;
                if ((value == Util.WindingRule.Clockwise && s > 0) || (value == Util.WindingRule.Exterior && s < 0)) Points.Reverse();
            }
        }

        public void CopyValuesFrom(Poly3 p)
        {
            Points.Clear();
            Points.AddRange(p.Points.Select(v => new Vector3(v)));
            Closed = p.Closed;
            winding = p.winding;
        }

        public Plane3 GetPolygonPlane() => new Plane3(Points.Count > 0 ? Points[0] : Vector3.zeroVector, GetNormal());

        public BBox3 GetBBox() => new BBox3(Points);

        public Vector3 GetPointMin(Util.AxisType axis) => new Vector3(Points.OrderBy(p => Coordinate(p, axis)).First());
        public Vector3 GetPointMax(Util.AxisType axis) => new Vector3(Points.OrderByDescending(p => Coordinate(p, axis)).First());

        private static double Coordinate(Vector3 p, Util.AxisType axis) => axis == Util.AxisType.X ? p.x : axis == Util.AxisType.Y ? p.y : p.z;

        // Edges between following points, closing back to the first point when the polygon is closed.
        public Line3List GetEdges()
        {
            var edges = new Line3List();
            int count = Closed ? Points.Count : Points.Count - 1;
            for (int i = 0; i < count; i++) edges.Add(new Line3(Points[i], Points[(i + 1) % Points.Count]));
            return edges;
        }

        public Line3 GetLongestEdge() => GetEdges().OrderByDescending(e => e.Length).FirstOrDefault();

        public void Translate(double dx, double dy, double dz) => Translate(new Vector3(dx, dy, dz));
        public void Translate(Vector3 v) { foreach (Vector3 p in Points) p.CopyValuesFrom(p + v); }

        public void Rotate(Vector3 center, Vector3 axis, double angle) { foreach (Vector3 p in Points) p.Rotate(center, axis, angle); }

        public void Transform(Matrix4 m) { foreach (Vector3 p in Points) p.Transform(m); }

        public void RemoveDuplicates()
        {
            for (int i = Points.Count - 1; i > 0; i--)
                if (Points[i].NearEqual(Points[i - 1])) Points.RemoveAt(i);
            if (Points.Count > 1 && Points[0].NearEqual(Points[Points.Count - 1])) Points.RemoveAt(Points.Count - 1);
        }

        // Removes points lying on the straight line between their neighbours.
        public void RemoveUnnecessaryPoints()
        {
            RemoveDuplicates();
            for (int i = 0; i < Points.Count && Points.Count > 3; i++)
            {
                Vector3 a = Points[(i + Points.Count - 1) % Points.Count], b = Points[i], c = Points[(i + 1) % Points.Count];
                if (b.OnLineSegment(a, c) && ((c - a) * (b - a)).Length <= Util.Epsilon * (c - a).Length) Points.RemoveAt(i--);
            }
        }
    }
}
