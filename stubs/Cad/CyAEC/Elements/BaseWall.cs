// Stands in for the host's straight wall: centre line, height, thickness, layers, faces cut by roofs, openings and the walls it meets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.Layer;
using Cad.CyAEC.Elements.Roof;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CySolid;

namespace Cad.CyAEC.Elements
{
    [Flags]
    public enum WallType { Standard = 0, Exterior = 1, Interior = 2, Parapet = 4, BasementWall = 8, OpeningFrame = 16, Stud = 32 }

    // Faces of a wall in the order of WallSides: the two long faces, the ends, top and bottom.
    public enum WallFaceLocation { Straight, End, Reverse, Start, Top, Bottom }

    public class WallSide
    {
        private readonly bool outside;

        public WallSide(WallFaceLocation location, bool outside, Line2 firstSegment)
        {
            Location = location;
            this.outside = outside;
            FirstSegment = firstSegment;
        }

        public WallFaceLocation Location { get; }

        // The side's edge in the top view (none for top and bottom) and its direction.
        public Line2 FirstSegment { get; }

        public Vector2 Direction => FirstSegment == null ? new Vector2() : new Vector2(new Line3(FirstSegment).GetDirection(true));

        public bool IsOutside() => outside;
    }

    [Serializable]
    public class BaseLayer
    {
        [NonSerialized] internal BaseLayoutProperties Owner;
        private double width;

        public BaseLayer(string name, double width, bool loadBearing = false)
        {
            Name = name;
            this.width = width;
            LoadBearing = loadBearing;
        }

        public string Name { get; set; }

        public bool LoadBearing { get; set; }

        public double Width
        {
            get { return width; }
            set
            {
                width = value;
                Owner?.OnThicknessChanged();
            }
        }
    }

    [Serializable]
    public class BaseWall : BaseObject
    {
        private Line3 centerLine;
        private List<IntersectionWall> intersections = new List<IntersectionWall>();
        private Solid hullSolid = new Solid();

        public BaseWall(Line3 centerLine, BaseWallProperties props, BaseLayoutProperties layoutProps) : base((Document)null)
        {
            this.centerLine = new Line3(centerLine);
            Properties.Add(props);
            Properties.Add(layoutProps);
            OnReconstructSolidGeometry();
        }

        protected BaseWall(BaseWall source) : base(source)
        {
            centerLine = new Line3(source.centerLine);
            LayoutLocation = source.LayoutLocation;
            IsDormerWall = source.IsDormerWall;
            hullSolid = new Solid(source.hullSolid);
        }

        protected BaseWall(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            centerLine = (Line3)info.GetValue("centerLine", typeof(Line3));
            LayoutLocation = (WallFaceLocation)info.GetInt32("LayoutLocation");
            IsDormerWall = info.GetBoolean("IsDormerWall");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("centerLine", centerLine);
            info.AddValue("LayoutLocation", (int)LayoutLocation);
            info.AddValue("IsDormerWall", IsDormerWall);
        }

        public override object Clone() => new BaseWall(this) { objectGuid = Guid.NewGuid() };

        public BaseWallProperties Props => Properties.GetTypedObject(typeof(BaseWallProperties)) as BaseWallProperties;

        public BaseLayoutProperties LayoutProps => Properties.GetTypedObject(typeof(BaseLayoutProperties)) as BaseLayoutProperties;

        // The line between the wall's ends in the middle of its thickness, at the height of its bottom.
        public Line3 CenterLine
        {
            get { return centerLine; }
            set { centerLine = new Line3(value); }
        }

        public double Height => Props.Height;

        public double Thickness => Props.Thickness;

        public double LowerLevel => centerLine.p1.z;

        public double Level => LowerLevel;

        public double UpperLevel => LowerLevel + Height;

        public Vector3 Direction => centerLine.GetDirection();

        // The face from which the layers are counted; it is the outside face.
        public WallFaceLocation LayoutLocation { get; set; } = WallFaceLocation.Straight;

        public bool IsDormerWall { get; set; }

        // The walls this wall meets, kept up to date by the document.
        public List<IntersectionWall> intersectedWalls => intersections;

        // Straight runs along the centre line on its left, Reverse back on its right.
        public List<WallSide> WallSides
        {
            get
            {
                Vector3 n = LeftNormal * (Thickness / 2);
                Vector2 l1 = new Vector2(centerLine.p1 + n), l2 = new Vector2(centerLine.p2 + n), r1 = new Vector2(centerLine.p1 - n), r2 = new Vector2(centerLine.p2 - n);
                var segments = new[] { new Line2(l1, l2), new Line2(r2, l2), new Line2(r2, r1), new Line2(l1, r1), null, null };
                return Enum.GetValues(typeof(WallFaceLocation)).Cast<WallFaceLocation>()
                    .Select(l => new WallSide(l, l == LayoutLocation, segments[(int)l])).ToList();
            }
        }

        // The long side the user picked to look at the wall from, if any.
        public Line2 SelectedSegment { get; }

        // The wall's box before roofs cut it.
        public Solid HullSolid => hullSolid;

        // Outline of the wall in the top view.
        public Poly2 InnerPoly => PlanOutline();

        public Poly2 TopViewEdgesIntersected => PlanOutline();

        private Vector3 LeftNormal
        {
            get
            {
                Vector3 d = new Vector3(centerLine.p2.x - centerLine.p1.x, centerLine.p2.y - centerLine.p1.y, 0).Normalized();
                return new Vector3(-d.y, d.x, 0);
            }
        }

        private Poly2 PlanOutline()
        {
            Vector3 n = LeftNormal * (Thickness / 2);
            var poly = new Poly2 { Closed = true };
            foreach (Vector3 p in new[] { centerLine.p1 - n, centerLine.p2 - n, centerLine.p2 + n, centerLine.p1 + n })
                poly.Points.Add(new Vector2(p.x, p.y));
            return poly;
        }

        // Box of the given thickness between two offsets from the centre line (left positive), over the wall's height.
        private Solid Slab(double leftOffset, double rightOffset)
        {
            Vector3 n = LeftNormal;
            var profile = new Poly3 { Closed = true };
            profile.Points.AddRange(new[] { centerLine.p1 + n * rightOffset, centerLine.p2 + n * rightOffset, centerLine.p2 + n * leftOffset, centerLine.p1 + n * leftOffset });
            var solid = new Solid();
            solid.Sweep(profile, new Vector3(0, 0, Height));
            return solid;
        }

        // The roofs of the wall's building.
        private IEnumerable<BaseRoof> Roofs() => Document == null ? Enumerable.Empty<BaseRoof>()
            : AECManager.GetEnvironment(Document).GetObjects(ObjectSearchScope.Building, this, typeof(BaseRoof), false).OfType<BaseRoof>();

        // Cuts the solid by every roof of the wall's building.
        private void ClipByRoofs(Solid solid)
        {
            foreach (BaseRoof roof in Roofs())
            {
                Solid cutter = roof.GetRoofSolid(eRoofSolidTyp.Clipping, 0.0, true);
                if (cutter != null)
                    solid.SubtractSolid(cutter);
            }
        }

        protected override Solid BuildSolid(bool hull)
        {
            Solid solid = Slab(Thickness / 2, -Thickness / 2);
            if (!hull)
                ClipByRoofs(solid);
            return solid;
        }

        public override void OnReconstructSolidGeometry()
        {
            hullSolid = BuildSolid(true);
            base.OnReconstructSolidGeometry();
            anchorPoints.Clear();
            foreach (Poly3Ex face in Solids.SelectMany(s => s.FacesPolys()))
                foreach (Vector3 p in face[0].Points)
                    if (!anchorPoints.Any(a => a.NearEqual(p)))
                        anchorPoints.Add(p);
            // Once roofs have cut the wall, what the plug-ins added to it follows the cut.
            if (Roofs().Any())
                foreach (IAdditionalWallProperty property in Properties.OfType<IAdditionalWallProperty>().ToList())
                    property.AfterWallClipped();
        }

        // Polygons of a face (index into WallSides) after the roofs cut it. For the long faces, layerIndex moves the face
        // inwards past that many layers; withOpenings adds the openings as holes.
        public Poly3ExList GetWallSideFacePolys(int sideIndex, int layerIndex = 0, bool withOpenings = false)
        {
            var location = (WallFaceLocation)sideIndex;
            Vector3 outward;
            Solid solid;
            if (location == WallFaceLocation.Straight || location == WallFaceLocation.Reverse)
            {
                double sign = location == WallFaceLocation.Straight ? 1 : -1;
                List<BaseLayer> layers = LayoutProps?.Layers.ToList() ?? new List<BaseLayer>();
                if (location != LayoutLocation)
                    layers.Reverse();
                double offset = Thickness / 2 - layers.Take(Math.Max(0, layerIndex)).Sum(l => l.Width);
                outward = LeftNormal * sign;
                solid = Slab(sign * offset, sign * (offset - 0.001));
                ClipByRoofs(solid);
            }
            else
            {
                Vector3 d = centerLine.GetDirection(true);
                outward = location == WallFaceLocation.End ? d : location == WallFaceLocation.Start ? -d
                    : location == WallFaceLocation.Top ? Vector3.unitZ : Vector3.negativeUnitZ;
                solid = Solids.Count > 0 ? new Solid(Solids[0]) : new Solid();
            }
            var polys = new Poly3ExList(solid.FacesPolys().Where(f => f[0].GetNormal().Normalized().NearEqual(outward, 1e-6)));
            if (withOpenings && polys.Count > 0)
                foreach (BaseOpening opening in Children.OfType<BaseOpening>())
                {
                    Poly3 hole = opening.GetOpeningPoly3(BaseOpening.OpeningContourType.Gross);
                    hole.Transform(opening.Transformation.Matrix);
                    Vector3 shift = outward * outward.Dot(polys[0][0].Points[0] - hole.Points[0]);
                    hole.Translate(shift);
                    polys[0].Contours.Add(hole);
                }
            return polys;
        }

        // Records where each other wall meets this one: at this wall's start (Left) or end (Right), with its end against this
        // wall's length (Inferior), or crossing it (Middle).
        internal void UpdateIntersections(IEnumerable<BaseWall> walls)
        {
            intersections.Clear();
            var a = new Line2(centerLine);
            foreach (BaseWall other in walls)
            {
                if (other == this || other.UpperLevel <= LowerLevel + 1e-6 || other.LowerLevel >= UpperLevel - 1e-6)
                    continue;
                var b = new Line2(other.centerLine);
                Vector2 da = a.p2 - a.p1, db = b.p2 - b.p1;
                if (Math.Abs(da.x * db.y - da.y * db.x) < 0.02 * da.Length * db.Length)
                    continue;
                double tolerance = (Thickness + other.Thickness) / 2 + 1e-3;
                IntersectionLocation? location = null;
                if (DistanceToSegment(a.p1, b) <= tolerance)
                    location = IntersectionLocation.Left;
                else if (DistanceToSegment(a.p2, b) <= tolerance)
                    location = IntersectionLocation.Right;
                else if (DistanceToSegment(b.p1, a) <= tolerance || DistanceToSegment(b.p2, a) <= tolerance)
                    location = IntersectionLocation.Inferior;
                else
                {
                    double den = da.x * db.y - da.y * db.x;
                    Vector2 r = b.p1 - a.p1;
                    double s = (r.x * db.y - r.y * db.x) / den, t = (r.x * da.y - r.y * da.x) / den;
                    if (s > 0 && s < 1 && t > 0 && t < 1)
                        location = IntersectionLocation.Middle;
                }
                if (location != null)
                    intersections.Add(new IntersectionWall(other.ObjectGuid, location.Value));
            }
        }

        private static double DistanceToSegment(Vector2 p, Line2 line)
        {
            Vector2 d = line.p2 - line.p1, r = p - line.p1;
            double length2 = d.x * d.x + d.y * d.y;
            double t = length2 < 1e-12 ? 0 : Math.Max(0, Math.Min(1, (r.x * d.x + r.y * d.y) / length2));
            double dx = r.x - d.x * t, dy = r.y - d.y * t;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}

namespace Cad.CyAEC.Elements.Wall
{
    public enum IntersectionLocation { Left, Right, Middle, Inferior, Both }

    [Serializable]
    public class IntersectionWall
    {
        public IntersectionWall(Guid wallGuid, IntersectionLocation location)
        {
            WallGuid = wallGuid;
            Location = location;
        }

        public Guid WallGuid { get; }

        public IntersectionLocation Location { get; }
    }
}
