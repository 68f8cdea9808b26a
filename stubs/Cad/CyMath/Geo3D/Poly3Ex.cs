// Stands in for the host's math library: 3D polygon with holes (first contour outside, the others holes).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cad.CyMath.Geo3D
{
    [Serializable]
    public class Poly3Ex
    {
        public List<Poly3> Contours { get; } = new List<Poly3>();

        public Poly3Ex(Poly3 p) { Contours.Add(new Poly3(p)); }
        public Poly3Ex(Poly3Ex p) { Contours.AddRange(p.Contours.Select(c => new Poly3(c))); }

        public Poly3 this[int index] => Contours[index];

        public int ContourCount => Contours.Count;

        // Outer area less the holes.
        public double Area => Contours.Count == 0 ? 0 : Contours[0].Area - Contours.Skip(1).Sum(c => c.Area);


        public void Translate(Vector3 v) { foreach (Poly3 c in Contours) c.Translate(v); }
        public void Rotate(Vector3 center, Vector3 axis, double angle) { foreach (Poly3 c in Contours) c.Rotate(center, axis, angle); }
        public void Transform(Matrix4 m) { foreach (Poly3 c in Contours) c.Transform(m); }
    }
}
