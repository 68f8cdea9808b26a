// Stands in for the host's math library: boolean operations on 2D polygons, handed on to the Clipper2 package.
using System.Collections.Generic;
using System.Linq;
using Cad.CyMath.Collections;
using Clipper2Lib;

namespace Cad.CyMath.Geo2D
{
    public static class Poly2Clipper
    {
        public enum OperationType { Intersection, Difference }

        private const int Precision = 6;
        private const double Scale = 1e6;

        // The clip polygons are grown by tolerance first, so a difference keeps that distance to them.
        public static Poly2List Clip(OperationType operation, Poly2 subject, Poly2 clip, double tolerance = 0) => Clip(operation, Paths(subject), Paths(clip), tolerance);
        public static Poly2List Clip(OperationType operation, Poly2Ex subject, Poly2List clip, double tolerance = 0) => Clip(operation, Paths(subject), Paths(clip), tolerance);

        public static Poly2List UnifyPolygons(Poly2List polygons) => ToList(Clipper.Union(Paths(polygons), FillRule.NonZero));

        // Offset of a closed polygon with mitred corners; outwards for a positive distance.
        public static Poly2List Offset(Poly2 polygon, double distance)
        {
            var scaled = new Paths64(Paths(polygon).Select(p => new Path64(p.Select(v => new Point64(v.x * Scale, v.y * Scale)))));
            Paths64 result = Clipper.InflatePaths(scaled, distance * Scale, JoinType.Miter, EndType.Polygon);
            return ToList(new PathsD(result.Select(p => new PathD(p.Select(v => new PointD(v.X / Scale, v.Y / Scale))))));
        }

        private static Poly2List Clip(OperationType operation, PathsD subject, PathsD clip, double tolerance)
        {
            if (tolerance > 0)
                clip = Clipper.Union(new PathsD(clip.SelectMany(p => Offset(ToPoly(p), tolerance)).SelectMany(c => Paths(c))), FillRule.NonZero);
            ClipType type = operation == OperationType.Intersection ? ClipType.Intersection : ClipType.Difference;
            return ToList(Clipper.BooleanOp(type, subject, clip, FillRule.NonZero, Precision));
        }

        // Contours with outer contours counter-clockwise and holes clockwise, as the non-zero fill rule needs.
        private static PathsD Paths(Poly2 p) => new PathsD { Path(p, true) };
        private static PathsD Paths(Poly2Ex p) => new PathsD(p.Contours.Select((c, i) => Path(c, i == 0)));
        private static PathsD Paths(Poly2List list) => new PathsD(list.Select(c => Path(c, true)));

        private static PathD Path(Poly2 p, bool outer)
        {
            var path = new PathD(p.Points.Select(v => new PointD(v.x, v.y)));
            return Clipper.IsPositive(path) == outer ? path : Clipper.ReversePath(path);
        }

        private static Poly2 ToPoly(PathD path)
        {
            var poly = new Poly2 { Closed = true };
            poly.Points.AddRange(path.Select(v => new Vector2(v.x, v.y)));
            return poly;
        }

        private static Poly2List ToList(IEnumerable<PathD> paths) => new Poly2List(paths.Where(p => p.Count >= 3).Select(ToPoly));
    }
}
