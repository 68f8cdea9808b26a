// Stands in for the host's math library: 2D polygon with holes (first contour outside, the others holes).
using System;
using System.Linq;
using Cad.CyMath.Collections;

namespace Cad.CyMath.Geo2D
{
    [Serializable]
    public class Poly2Ex
    {
        public Poly2List Contours { get; } = new Poly2List();
        [field: NonSerialized]
        public object Tag { get; set; }

        public Poly2Ex() { }
        public Poly2Ex(Poly2 p) { Contours.Add(new Poly2(p)); }
        public Poly2Ex(Poly2Ex p) { Contours.AddRange(p.Contours.Select(c => new Poly2(c))); Tag = p.Tag; }

        public Poly2 this[int index] => Contours[index];

        public int ContourCount => Contours.Count;

        public void AddContour(Poly2 p) => Contours.Add(p);

        // Outer area less the holes.
        public double Area => Contours.Count == 0 ? 0 : Contours[0].Area - Contours.Skip(1).Sum(c => c.Area);

        public void Translate(double dx, double dy) { foreach (Poly2 c in Contours) c.Translate(dx, dy); }
        public void Translate(Vector2 v) => Translate(v.x, v.y);

        public void Scale(double sx, double sy) { foreach (Poly2 c in Contours) c.Scale(sx, sy); }
    }
}
