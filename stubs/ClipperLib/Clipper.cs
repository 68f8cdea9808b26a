// Stands in for the Clipper polygon library: integer polygon clipping handed on to the Clipper2 package.
using System.Collections.Generic;
using System.Linq;
using C2 = Clipper2Lib;

namespace ClipperLib
{
    public struct IntPoint
    {
        public long X, Y;

        public IntPoint(long x, long y) { X = x; Y = y; }
        // Fractions are cut off.
        public IntPoint(double x, double y) { X = (long)x; Y = (long)y; }
    }

    public class Clipper
    {
        private readonly C2.Paths64 subjects = new C2.Paths64(), clips = new C2.Paths64(), openSubjects = new C2.Paths64();

        public bool AddPath(List<IntPoint> path, PolyType polyType, bool closed)
        {
            // An open clip path is accepted here and stored with the clips, whereas Clipper throws
            // for an open path that is not a subject.
            if (path.Count < (closed ? 3 : 2)) return false;
            var p = new C2.Path64(path.Select(pt => new C2.Point64(pt.X, pt.Y)));
            (polyType == PolyType.ptClip ? clips : closed ? subjects : openSubjects).Add(p);
            return true;
        }

        public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType fillType = PolyFillType.pftEvenOdd)
        {
            var c = new C2.Clipper64();
            c.AddSubject(subjects);
            c.AddOpenSubject(openSubjects);
            c.AddClip(clips);
            var closedPaths = new C2.Paths64();
            var openPaths = new C2.Paths64();
            // Both enums keep the same order; Clipper2 puts NoClip first.
            bool ok = c.Execute((C2.ClipType)((int)clipType + 1), (C2.FillRule)(int)fillType, closedPaths, openPaths);
            solution.Clear();
            // Open results are appended to the closed ones, whereas Clipper throws when open paths
            // are executed into a plain path list.
            solution.AddRange(closedPaths.Concat(openPaths).Select(p => p.Select(pt => new IntPoint(pt.X, pt.Y)).ToList()));
            return ok;
        }
    }
}
