// Stands in for the host's math library: axis aligned boxes and a rectangle.
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyMath.Interface.Math.Geometry;

namespace Cad.CyMath.Interface.Math.Geometry
{
    [Serializable]
    public class BoundingBox
    {
        public Vector3 min = new Vector3(), max = new Vector3();

        // Box around the points; no points give an empty box at the origin.
        public BoundingBox(IEnumerable<Vector3> points)
        {
            var list = points.ToList();
            if (list.Count == 0) return;
            min = new Vector3(list.Min(p => p.x), list.Min(p => p.y), list.Min(p => p.z));
            max = new Vector3(list.Max(p => p.x), list.Max(p => p.y), list.Max(p => p.z));
        }
    }
}

namespace Cad.CyMath
{
    [Serializable]
    public class BBox3 : BoundingBox
    {
        public BBox3(IEnumerable<Vector3> points) : base(points) { }

        public double Height => max.z - min.z;
    }

    [Serializable]
    public class BBox2
    {
        public Vector2 min = new Vector2(), max = new Vector2();

        public BBox2(IEnumerable<Vector2> points)
        {
            var list = points.ToList();
            if (list.Count == 0) return;
            min = new Vector2(list.Min(p => p.x), list.Min(p => p.y));
            max = new Vector2(list.Max(p => p.x), list.Max(p => p.y));
        }

        public double Width => max.x - min.x;
        public double Height => max.y - min.y;

        public Poly2 CreatePolygon()
        {
            var p = new Poly2 { Closed = true };
            p.Points.AddRange(new[] { new Vector2(min.x, min.y), new Vector2(max.x, min.y), new Vector2(max.x, max.y), new Vector2(min.x, max.y) });
            return p;
        }
    }

    // Rectangle in the XY plane from its lower left corner.
    [Serializable]
    public class Rect3
    {
        public Vector3 Origin { get; }
        public double Width { get; }
        public double Height { get; }

        public Rect3(Vector3 origin, double width, double height) { Origin = new Vector3(origin); Width = width; Height = height; }

        public Poly3 CreatePolygon()
        {
            var p = new Poly3 { Closed = true };
            p.Points.AddRange(new[] { Origin, Origin + new Vector3(Width, 0, 0), Origin + new Vector3(Width, Height, 0), Origin + new Vector3(0, Height, 0) });
            return p;
        }

        public BBox3 GetBBox() => CreatePolygon().GetBBox();
    }
}
