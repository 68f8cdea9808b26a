// Stands in for the host's roof: a footprint whose edges rise at their pitch (a right angle makes a gable end), e.g. a gable roof.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Roof;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CySolid;
using FenviVan.BatiAEC.Elements.Roof;

namespace Cad.CyAEC.Elements
{
    // The roof surfaces; x and y in the plan, z above the level of the roof's story.
    public class RoofShape
    {
        public List<Poly3> Sections { get; } = new List<Poly3>();

        public Vector3 Min { get; internal set; } = new Vector3();

        public Vector3 Max { get; internal set; } = new Vector3();
    }

    [Serializable]
    public class RoofProperties : AECProperties
    {
        public RoofProperties() : base(typeof(BaseRoof), 0) { }

        public RoofProperties(RoofProperties source) : base(source)
        {
            DefaultCrease = new CreaseProperties(source.DefaultCrease);
        }

        public RoofProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            DefaultCrease = (CreaseProperties)info.GetValue("DefaultCrease", typeof(CreaseProperties));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("DefaultCrease", DefaultCrease);
        }

        public CreaseProperties DefaultCrease { get; private set; } = new CreaseProperties();

        public override object Clone() => new RoofProperties(this);
    }

    [Serializable]
    public class BaseRoof : BaseRoofShape
    {
        private readonly List<Vector2> footprint;
        private readonly List<double> pitches;
        [NonSerialized] private RoofShape roof = new RoofShape();

        // Footprint corners counter-clockwise in the plan, eave height above the story level, pitch of each edge from
        // footprint[i] to footprint[i + 1] in radians.
        public BaseRoof(IEnumerable<Vector2> footprint, double eaveHeight, IEnumerable<double> pitches) : base((Document)null)
        {
            this.footprint = footprint.Select(p => new Vector2(p)).ToList();
            this.pitches = pitches.ToList();
            EaveHeight = eaveHeight;
            var props = new RoofProperties();
            props.DefaultCrease.Data.Pitch = this.pitches.Where(p => p < Math.PI / 2 - 1e-9).DefaultIfEmpty(0).First();
            Properties.Add(props);
            for (int i = 0; i < this.footprint.Count; i++)
            {
                var section = new BaseRoofSection(new Line3(new Vector3(this.footprint[i], eaveHeight), new Vector3(this.footprint[(i + 1) % this.footprint.Count], eaveHeight)));
                section.AddChildElement(new BaseRoofCrease(this.pitches[i]), false);
                AddChildElement(section, false);
            }
        }

        protected BaseRoof(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            var f = (double[])info.GetValue("footprint", typeof(double[]));
            footprint = Enumerable.Range(0, f.Length / 2).Select(i => new Vector2(f[2 * i], f[2 * i + 1])).ToList();
            pitches = ((double[])info.GetValue("pitches", typeof(double[]))).ToList();
            EaveHeight = info.GetDouble("EaveHeight");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("footprint", footprint.SelectMany(p => new[] { p.x, p.y }).ToArray());
            info.AddValue("pitches", pitches.ToArray());
            info.AddValue("EaveHeight", EaveHeight);
        }

        public override object Clone() => new BaseRoof(footprint, EaveHeight, pitches) { Foil = Foil };

        public double EaveHeight { get; }

        public RoofProperties RoofProps => Properties.GetTypedObject(typeof(RoofProperties)) as RoofProperties;

        public RoofShape Roof => roof ?? (roof = new RoofShape());

        // Height of the level the roof stands on.
        public double GetLevelZ() => ParentStory?.Level ?? 0.0;

        // The planes of the sloped edges as z = Height + Slope · (p - Start) · Inward, heights above the level.
        private IEnumerable<(Vector2 Start, Vector2 Inward, double Slope)> Planes()
        {
            for (int i = 0; i < footprint.Count; i++)
            {
                if (pitches[i] >= Math.PI / 2 - 1e-9)
                    continue;
                Vector2 a = footprint[i], b = footprint[(i + 1) % footprint.Count];
                double length = Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
                yield return (a, new Vector2(-(b.y - a.y) / length, (b.x - a.x) / length), Math.Tan(pitches[i]));
            }
        }

        private double SurfaceHeight(Vector2 p) => Planes().Select(pl => EaveHeight + pl.Slope * ((p.x - pl.Start.x) * pl.Inward.x + (p.y - pl.Start.y) * pl.Inward.y)).DefaultIfEmpty(EaveHeight).Min();

        // Each sloped edge gives the part of the footprint where its plane is the lowest, lifted onto the plane.
        public void RebuildSurfaces()
        {
            roof = new RoofShape();
            var planes = Planes().ToList();
            foreach (var plane in planes)
            {
                List<Vector2> region = footprint.Select(p => new Vector2(p)).ToList();
                foreach (var other in planes.Where(o => !o.Equals(plane)))
                {
                    // plane(p) <= other(p) is linear in p: a·p <= c.
                    double ax = plane.Slope * plane.Inward.x - other.Slope * other.Inward.x;
                    double ay = plane.Slope * plane.Inward.y - other.Slope * other.Inward.y;
                    double c = plane.Slope * (plane.Start.x * plane.Inward.x + plane.Start.y * plane.Inward.y) - other.Slope * (other.Start.x * other.Inward.x + other.Start.y * other.Inward.y);
                    region = ClipHalfPlane(region, ax, ay, c);
                }
                if (region.Count < 3)
                    continue;
                var surface = new Poly3 { Closed = true };
                surface.Points.AddRange(region.Select(p => new Vector3(p, SurfaceHeight(p))));
                roof.Sections.Add(surface);
            }
            roof.Min = new Vector3(footprint.Min(p => p.x), footprint.Min(p => p.y), EaveHeight);
            roof.Max = new Vector3(footprint.Max(p => p.x), footprint.Max(p => p.y), footprint.Concat(roof.Sections.SelectMany(s => s.Points).Select(v => new Vector2(v.x, v.y))).Max(SurfaceHeight));
        }

        private static List<Vector2> ClipHalfPlane(List<Vector2> polygon, double ax, double ay, double c)
        {
            var result = new List<Vector2>();
            for (int i = 0; i < polygon.Count; i++)
            {
                Vector2 p = polygon[i], q = polygon[(i + 1) % polygon.Count];
                double dp = ax * p.x + ay * p.y - c, dq = ax * q.x + ay * q.y - c;
                if (dp <= 1e-12)
                    result.Add(p);
                if ((dp < -1e-12 && dq > 1e-12) || (dp > 1e-12 && dq < -1e-12))
                    result.Add(new Vector2(p.x + (q.x - p.x) * dp / (dp - dq), p.y + (q.y - p.y) * dp / (dp - dq)));
            }
            return result;
        }

        // As a clipping solid: the space above the roof surface over the footprint, lowered by the thickness; otherwise
        // the roof body between the eaves and the surface raised by the thickness. Heights are absolute.
        public Solid GetRoofSolid(eRoofSolidTyp solidType, double thickness, bool clippingSolid)
        {
            if (footprint.Count < 3)
                return null;
            if (roof == null || roof.Sections.Count == 0)
                RebuildSurfaces();
            double level = GetLevelZ(), bottom = level + EaveHeight - 1.0, top = level + roof.Max.z + 100.0;
            var profile = new Poly3 { Closed = true };
            profile.Points.AddRange(footprint.Select(p => new Vector3(p, bottom)));
            var prism = new Solid();
            prism.Sweep(profile, new Vector3(0, 0, top - bottom));
            var planes = Planes().ToList();
            if (planes.Count == 0)
                planes.Add((footprint[0], new Vector2(0, 0), 0.0));
            var solid = new Solid();
            foreach (var plane in planes)
            {
                // z = level + eave + k·(p - a)·n, moved along z by the thickness measured across the plane.
                double offset = thickness * Math.Sqrt(1 + plane.Slope * plane.Slope);
                var normal = new Vector3(plane.Slope * plane.Inward.x, plane.Slope * plane.Inward.y, -1);
                double d = plane.Slope * (plane.Start.x * plane.Inward.x + plane.Start.y * plane.Inward.y) - level - EaveHeight;
                if (clippingSolid)
                {
                    var piece = new Solid(prism);
                    piece.ClipByPlane(normal, d + offset);
                    solid.Union(piece);
                }
                else
                    prism.ClipByPlane(-normal, -d + offset);
            }
            if (!clippingSolid)
            {
                prism.ClipByPlane(Vector3.negativeUnitZ, -(level + EaveHeight));
                solid = prism;
            }
            solid.MaterialInfo = RoofProps?.Material;
            return solid;
        }
    }
}
