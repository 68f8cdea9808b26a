// Stands in for the host's solid modeller: a solid as convex pieces (prisms and their plane cuts), with volumes and booleans by plane cuts; no geometry kernel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Cad.CyMath.Interface.Math.Geometry;

namespace Cad.CySolid
{
    [Serializable]
    public class Solid : ICloneable, IDisposable, ISerializable
    {
        private const double Eps = 1e-9;

        // Each piece is a convex polyhedron given by its faces, convex polygons turning counter-clockwise seen from outside.
        private List<List<Vector3[]>> pieces = new List<List<Vector3[]>>();

        public Solid() { }

        public Solid(Solid source)
        {
            pieces = source.pieces.Select(p => p.Select(f => (Vector3[])f.Clone()).ToList()).ToList();
            MaterialInfo = source.MaterialInfo;
        }

        protected Solid(SerializationInfo info, StreamingContext context)
        {
            var data = (double[][][])info.GetValue("pieces", typeof(double[][][]));
            pieces = data.Select(p => p.Select(f => Enumerable.Range(0, f.Length / 3).Select(i => new Vector3(f[3 * i], f[3 * i + 1], f[3 * i + 2])).ToArray()).ToList()).ToList();
            MaterialInfo = info.GetValue("material", typeof(object));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("pieces", pieces.Select(p => p.Select(f => f.SelectMany(v => new[] { v.x, v.y, v.z }).ToArray()).ToArray()).ToArray());
            info.AddValue("material", MaterialInfo);
        }

        public object MaterialInfo { get; set; }

        public bool IsEmpty => pieces.Count == 0;

        public bool IsComputable => !IsEmpty;

        public bool IntegrityTest => pieces.All(p => p.Count >= 4);

        public double Volume() => pieces.Sum(PieceVolume);

        public BoundingBox GetBounds() => new BoundingBox(pieces.SelectMany(p => p).SelectMany(f => f));

        // Every face of every piece as a polygon.
        public Poly3ExList FacesPolys()
        {
            var polys = new Poly3ExList();
            foreach (Vector3[] face in pieces.SelectMany(p => p))
            {
                var poly = new Poly3 { Closed = true };
                poly.Points.AddRange(face.Select(v => new Vector3(v)));
                polys.Add(new Poly3Ex(poly));
            }
            return polys;
        }

        // Adds the prism swept by the profile along the direction; a concave profile gives one prism per triangle.
        public void Sweep(Poly3 profile, Vector3 direction, double draftStart = 0, double draftEnd = 0, double twist = 0)
        {
            var points = new List<Vector3>();
            foreach (Vector3 p in profile.Points)
                if (points.Count == 0 || !points[points.Count - 1].NearEqual(p, 1e-9))
                    points.Add(new Vector3(p));
            if (points.Count > 1 && points[0].NearEqual(points[points.Count - 1], 1e-9))
                points.RemoveAt(points.Count - 1);
            Vector3 normal = Normal(points);
            if (points.Count < 3 || normal.Length < Eps || Math.Abs(normal.Normalized().Dot(direction)) < Eps)
                return;
            foreach (List<Vector3> part in ConvexParts(points, normal))
            {
                var piece = new List<Vector3[]> { part.ToArray(), part.Select(v => v + direction).Reverse().ToArray() };
                for (int i = 0; i < part.Count; i++)
                {
                    Vector3 a = part[i], b = part[(i + 1) % part.Count];
                    piece.Add(new[] { a, a + direction, b + direction, b });
                }
                pieces.Add(Orient(piece));
            }
        }

        public void Transform(Matrix4 matrix)
        {
            pieces = pieces.Select(p => Orient(p.Select(f => f.Select(matrix.Transform).ToArray()).ToList())).ToList();
        }

        public void Translate(double dx, double dy, double dz) => Translate(new Vector3(dx, dy, dz));

        public void Translate(Vector3 offset)
        {
            pieces = pieces.Select(p => p.Select(f => f.Select(v => v + offset).ToArray()).ToList()).ToList();
        }

        // Overlapping pieces are kept as they are; only cutting and volume tests read the union.
        public void Union(Solid other)
        {
            pieces.AddRange(new Solid(other).pieces);
        }

        public void SubtractSolid(Solid other)
        {
            if (ReferenceEquals(other, this))
            {
                pieces.Clear();
                return;
            }
            foreach (List<Vector3[]> cutter in other.pieces)
                pieces = pieces.SelectMany(p => Subtract(p, cutter)).ToList();
        }

        // Keeps the part of the solid on the side normal·x <= d.
        internal void ClipByPlane(Vector3 normal, double d)
        {
            pieces = pieces.Select(p => Clip(p, normal, d)).Where(p => p != null).ToList();
        }

        public static Solid Intersection(Solid a, Solid b)
        {
            var result = new Solid { MaterialInfo = a.MaterialInfo };
            foreach (List<Vector3[]> pa in a.pieces)
                foreach (List<Vector3[]> pb in b.pieces)
                {
                    List<Vector3[]> piece = pa;
                    foreach (Vector3[] face in pb)
                    {
                        Vector3 n = Normal(face).Normalized();
                        piece = Clip(piece, n, n.Dot(face[0]));
                        if (piece == null)
                            break;
                    }
                    if (piece != null)
                        result.pieces.Add(piece.Select(f => (Vector3[])f.Clone()).ToList());
                }
            return result;
        }

        public object Clone() => new Solid(this);

        public void Dispose() => pieces.Clear();

        // The parts of piece a outside the convex piece b: for each face of b the part beyond it and inside the faces before.
        private static IEnumerable<List<Vector3[]>> Subtract(List<Vector3[]> a, List<Vector3[]> b)
        {
            var result = new List<List<Vector3[]>>();
            List<Vector3[]> rest = a;
            foreach (Vector3[] face in b)
            {
                Vector3 n = Normal(face).Normalized();
                double d = n.Dot(face[0]);
                List<Vector3[]> outside = Clip(rest, -n, -d);
                if (outside != null)
                    result.Add(outside);
                rest = Clip(rest, n, d);
                if (rest == null)
                    break;
            }
            return result;
        }

        // The part of a convex piece on the side n·x <= d, closed by a cap face; null when nothing is left.
        private static List<Vector3[]> Clip(List<Vector3[]> piece, Vector3 n, double d)
        {
            List<double> all = piece.SelectMany(f => f).Select(v => n.Dot(v) - d).ToList();
            if (all.All(x => x <= Eps))
                return piece;
            if (all.All(x => x >= -Eps))
                return null;
            var faces = new List<Vector3[]>();
            var cut = new List<Vector3>();
            bool faceOnPlane = false;
            foreach (Vector3[] face in piece)
            {
                var output = new List<Vector3>();
                for (int i = 0; i < face.Length; i++)
                {
                    Vector3 a = face[i], b = face[(i + 1) % face.Length];
                    double da = n.Dot(a) - d, db = n.Dot(b) - d;
                    if (da <= Eps)
                    {
                        output.Add(a);
                        if (da >= -Eps)
                            cut.Add(a);
                    }
                    if ((da < -Eps && db > Eps) || (da > Eps && db < -Eps))
                    {
                        Vector3 p = a + (b - a) * (da / (da - db));
                        output.Add(p);
                        cut.Add(p);
                    }
                }
                if (output.Count >= 3 && Normal(output).Length > Eps)
                {
                    faces.Add(output.ToArray());
                    faceOnPlane |= output.All(v => Math.Abs(n.Dot(v) - d) <= Eps);
                }
            }
            if (!faceOnPlane)
            {
                List<Vector3> cap = OrderAround(Distinct(cut), n);
                if (cap.Count >= 3)
                    faces.Add(cap.ToArray());
            }
            if (faces.Count < 4 || PieceVolume(faces) < 1e-12)
                return null;
            return faces;
        }

        private static List<Vector3> Distinct(List<Vector3> points)
        {
            var result = new List<Vector3>();
            foreach (Vector3 p in points)
                if (!result.Any(q => q.NearEqual(p, 1e-8)))
                    result.Add(p);
            return result;
        }

        // Points of a plane in counter-clockwise order seen from the side the normal points to.
        private static List<Vector3> OrderAround(List<Vector3> points, Vector3 normal)
        {
            if (points.Count < 3)
                return points;
            Vector3 c = points.Aggregate(new Vector3(), (s, p) => s + p) / points.Count;
            Vector3 u = (points.OrderByDescending(p => p.GetDistanceTo(c)).First() - c).Normalized();
            Vector3 v = normal * u;
            return points.OrderBy(p => Math.Atan2((p - c).Dot(v), (p - c).Dot(u))).ToList();
        }

        // Turns every face so that its normal points away from the middle of the piece.
        private static List<Vector3[]> Orient(List<Vector3[]> piece)
        {
            List<Vector3> all = piece.SelectMany(f => f).ToList();
            Vector3 c = all.Aggregate(new Vector3(), (s, p) => s + p) / all.Count;
            return piece.Select(f =>
            {
                Vector3 fc = f.Aggregate(new Vector3(), (s, p) => s + p) / f.Length;
                return Normal(f).Dot(fc - c) < 0 ? f.Reverse().ToArray() : f;
            }).ToList();
        }

        private static double PieceVolume(List<Vector3[]> piece)
        {
            double volume = 0;
            foreach (Vector3[] f in piece)
                for (int i = 1; i + 1 < f.Length; i++)
                    volume += f[0].Dot(f[i] * f[i + 1]) / 6.0;
            return volume;
        }

        // Newell normal; its length is twice the area.
        private static Vector3 Normal(IEnumerable<Vector3> points)
        {
            var poly = new Poly3();
            poly.Points.AddRange(points);
            return poly.GetNormal();
        }

        // A convex polygon as it is, a concave one cut into triangles by ear clipping.
        private static List<List<Vector3>> ConvexParts(List<Vector3> points, Vector3 normal)
        {
            bool IsConvexCorner(Vector3 a, Vector3 b, Vector3 c) => ((b - a) * (c - b)).Dot(normal) > 0;
            int count = points.Count;
            bool Straight(int i) => ((points[i] - points[(i + count - 1) % count]) * (points[(i + 1) % count] - points[i])).Length < Eps;
            if (Enumerable.Range(0, count).All(i => Straight(i) || IsConvexCorner(points[(i + count - 1) % count], points[i], points[(i + 1) % count])))
                return new List<List<Vector3>> { points };
            var result = new List<List<Vector3>>();
            var rest = new List<Vector3>(points);
            while (rest.Count > 3)
            {
                int n = rest.Count, ear = -1;
                for (int i = 0; i < n && ear < 0; i++)
                {
                    Vector3 a = rest[(i + n - 1) % n], b = rest[i], c = rest[(i + 1) % n];
                    if (IsConvexCorner(a, b, c) && !rest.Any(p => p != a && p != b && p != c && IsConvexCorner(a, b, p) && IsConvexCorner(b, c, p) && IsConvexCorner(c, a, p)))
                        ear = i;
                }
                if (ear < 0)
                    ear = 0;
                result.Add(new List<Vector3> { rest[(ear + rest.Count - 1) % rest.Count], rest[ear], rest[(ear + 1) % rest.Count] });
                rest.RemoveAt(ear);
            }
            result.Add(rest);
            return result.Where(t => Normal(t).Length > Eps).ToList();
        }
    }
}
