// Stands in for the host's math library: typed lists of vectors, lines, polygons and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

namespace Cad.CyMath.Collections
{
    [Serializable]
    public class Vector2List : List<Vector2>
    {
    }

    [Serializable]
    public class Vector3List : List<Vector3>
    {
        public Vector3List() { }
        public Vector3List(int capacity) : base(capacity) { }
    }

    [Serializable]
    public class Line2List : List<Line2>
    {
    }

    [Serializable]
    public class Line3List : List<Line3>
    {
        public Line3List() { }
        public Line3List(IEnumerable<Line3> items) : base(items) { }

        public Line3List Copy() => new Line3List(this.Select(l => new Line3(l)));

        public void Transform(Matrix4 m) { foreach (Line3 l in this) l.Transform(m); }
    }

    [Serializable]
    public class Poly2List : List<Poly2>
    {
        public Poly2List() { }
        public Poly2List(IEnumerable<Poly2> items) : base(items) { }

        public BBox2 GetBBox() => new BBox2(this.SelectMany(p => p.Points));
    }

    [Serializable]
    public class Poly2ExList : List<Poly2Ex>
    {
        public double Area => this.Sum(p => p.Area);

        public void Translate(Vector2 v) { foreach (Poly2Ex p in this) p.Translate(v); }
    }

    [Serializable]
    public class Poly3ExList : List<Poly3Ex>
    {
        public Poly3ExList() { }
        public Poly3ExList(IEnumerable<Poly3Ex> items) : base(items) { }

        public double Area => this.Sum(p => p.Area);

        public BBox3 GetBBox() => new BBox3(this.SelectMany(p => p.Contours).SelectMany(c => c.Points));

        public void Translate(Vector3 v) { foreach (Poly3Ex p in this) p.Translate(v); }
        public void Rotate(Vector3 center, Vector3 axis, double angle) { foreach (Poly3Ex p in this) p.Rotate(center, axis, angle); }

        // The polygons whose outer contour faces the given direction.
        public Poly3ExList GetPolys(Vector3 normal) => new Poly3ExList(this.Where(p => p.ContourCount > 0 && p[0].GetNormal().Normalized().NearEqual(normal.Normalized())));

        public Poly3Ex GetLargestPoly() => this.OrderByDescending(p => p.Area).FirstOrDefault();
    }

    [Serializable]
    public class Transform3DList : List<Transform3D>
    {
        public Transform3DList() { }
        public Transform3DList(int capacity) : base(capacity) { }
        public Transform3DList(IEnumerable<Transform3D> items) : base(items) { }
    }
}
