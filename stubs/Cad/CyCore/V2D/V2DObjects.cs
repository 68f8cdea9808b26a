// Stands in for the host's 2D display objects (polygons and lines with line and fill properties) drawn by 2D views.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cad.CyCore.Grids;
using Cad.CyCore.Hatchures;
using Cad.CyMath;
using Cad.CyMath.Geo2D;

namespace Cad.CyCore.V2D
{
    [Flags]
    public enum V2DObjectBehaviorFlags
    {
        HasFill = 1,
        HasBorder = 2,
        Border = 4,
        Hit = 8,
        AllowMouseSelection = 16,
        ObjectSelectionOnLineStroke = 32,
        ObjectStrokeOnMaxZoom = 64,
        AutoClosePolygon = 128
    }

    public abstract class V2DObject
    {
        protected V2DObject(LineProperties lineProps, V2DObjectBehaviorFlags flags)
        {
            LineProps = lineProps ?? new LineProperties();
            Flags = flags;
        }

        public LineProperties LineProps { get; set; }
        public V2DObjectBehaviorFlags Flags { get; set; }
        public object Tag { get; set; }

        public abstract IEnumerable<Vector2> Points { get; }

        public abstract void Draw(Graphics graphics, Func<Vector2, PointF> toDevice, bool highlighted);

        public abstract bool HitTest(Vector2 point, double tolerance);
    }

    public class V2DPolygon : V2DObject
    {
        public V2DPolygon(Poly2 poly, HatchFillProperties fill, LineProperties lineProps, V2DObjectBehaviorFlags flags)
            : this(new Poly2Ex(), fill, lineProps, flags)
        {
            Poly.AddContour(poly);
        }

        public V2DPolygon(Poly2Ex poly, HatchFillProperties fill, LineProperties lineProps, V2DObjectBehaviorFlags flags)
            : base(lineProps, flags)
        {
            Poly = poly;
            Fill = fill ?? new HatchFillProperties();
        }

        public Poly2Ex Poly { get; }
        public HatchFillProperties Fill { get; set; }

        public override IEnumerable<Vector2> Points => Poly.Contours.SelectMany(c => c.Points);

        public override void Draw(Graphics graphics, Func<Vector2, PointF> toDevice, bool highlighted)
        {
            foreach (Poly2 contour in Poly.Contours.Where(c => c.PointCount > 1))
            {
                PointF[] points = contour.Points.Select(toDevice).ToArray();
                using (Brush brush = Fill.CreateBrush(highlighted ? Color.Orange : (Color?)null))
                    if (brush != null && points.Length > 2)
                        graphics.FillPolygon(brush, points);
                using (Pen pen = LineProps.CreatePen(highlighted ? Color.Red : (Color?)null))
                    graphics.DrawPolygon(pen, points);
            }
        }

        public override bool HitTest(Vector2 point, double tolerance) =>
            Poly.ContourCount > 0 && Poly[0].PointCount > 2 && Poly[0].IsPointInside(point, true, true)
            && !Poly.Contours.Skip(1).Any(hole => hole.PointCount > 2 && hole.IsPointInside(point, false, false));
    }

    public class V2DLine : V2DObject
    {
        public V2DLine(Line2 line, LineProperties lineProps, V2DObjectBehaviorFlags flags) : base(lineProps, flags)
        {
            Line = line;
        }

        public Line2 Line { get; }

        public override IEnumerable<Vector2> Points => new[] { Line.p1, Line.p2 };

        public override void Draw(Graphics graphics, Func<Vector2, PointF> toDevice, bool highlighted)
        {
            using (Pen pen = LineProps.CreatePen(highlighted ? Color.Red : (Color?)null))
                graphics.DrawLine(pen, toDevice(Line.p1), toDevice(Line.p2));
        }

        public override bool HitTest(Vector2 point, double tolerance) => SegmentDistance(point, Line.p1, Line.p2) <= tolerance;

        public static double SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 d = b - a;
            double l2 = d.x * d.x + d.y * d.y;
            double t = l2 < 1e-24 ? 0 : Math.Max(0, Math.Min(1, ((p.x - a.x) * d.x + (p.y - a.y) * d.y) / l2));
            return p.GetDistanceTo(a + d * t);
        }
    }
}
