// Stands in for the host's snapping: the mouse point moves onto a nearby outline corner, and the snap found is kept for the tool.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

namespace Cad.CyCore
{
    public class SnapData
    {
        public enum SnapType { EndPoint }

        public SnapData(SnapType type, Vector3 point, Line3 snapLine, BaseObject baseObject)
        {
            Type = type;
            Point = point;
            SnapLine = snapLine;
            BaseObject = baseObject;
        }

        public SnapType Type { get; }
        // WC of the snapped point.
        public Vector3 Point { get; }
        // The outline edge at the snapped corner, in view manager coordinates.
        public Line3 SnapLine { get; }
        public BaseObject BaseObject { get; }
    }

    public class SnapInfo
    {
        public List<object> IgnoreObjects { get; } = new List<object>();

        public List<SnapData> SnapDataList { get; } = new List<SnapData>();

        public int Tolerance { get; } = 8;

        public SnapData GetSnapData(SnapData.SnapType type) => SnapDataList.FirstOrDefault(d => d.Type == type);

        // The WC under the mouse, moved onto the nearest outline corner within Tolerance pixels.
        public Vector3 Snap(IViewMapGeo viewMap, Point location)
        {
            SnapDataList.Clear();
            Vector3 point = viewMap.DCtoWC(location);
            if (!(viewMap.ViewMan is ViewMan2D viewMan))
                return point;
            Vector2 mouse = new Vector2(viewMan.WCtoViewManC(point));
            double best = Tolerance;
            SnapData found = null;
            foreach (KeyValuePair<BaseObject, List<V2DObject>> pair in viewMan.ObjectV2DDictionary)
            {
                if (IgnoreObjects.Contains(pair.Key.GetVisualizationObject()))
                    continue;
                foreach (Poly2 contour in pair.Value.OfType<V2DPolygon>().SelectMany(p => p.Poly.Contours).Where(c => c.PointCount > 1))
                    for (int i = 0; i < contour.PointCount; i++)
                    {
                        Vector2 corner = contour.Points[i];
                        Point dc = viewMap.WCtoDC(viewMan.ViewManCtoWC(corner));
                        double distance = System.Math.Sqrt((dc.X - location.X) * (dc.X - location.X) + (dc.Y - location.Y) * (dc.Y - location.Y));
                        if (distance > best)
                            continue;
                        best = distance;
                        Vector2 previous = contour.Points[(i + contour.PointCount - 1) % contour.PointCount];
                        Vector2 next = contour.Points[(i + 1) % contour.PointCount];
                        Vector2 other = V2DLine.SegmentDistance(mouse, previous, corner) < V2DLine.SegmentDistance(mouse, corner, next) ? previous : next;
                        found = new SnapData(SnapData.SnapType.EndPoint, viewMan.ViewManCtoWC(corner), new Line3(new Vector3(corner), new Vector3(other)), pair.Key);
                    }
            }
            if (found == null)
                return point;
            SnapDataList.Add(found);
            return new Vector3(found.Point);
        }
    }
}
