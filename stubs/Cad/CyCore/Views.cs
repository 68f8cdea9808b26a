// Stands in for the host's views: view managers (top view, 2D, section, front view) that project the document's objects to outlines, and the view maps that show them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyCore.Sections;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CySolid;

namespace Cad.CyCore
{
    public interface IView
    {
        Document Document { get; }
        BFoil ActiveFoil { get; }
        ViewMapGeo ViewMap { get; }
    }

    public interface IViewMapGeo
    {
        IView View { get; }
        Control ViewForm { get; }
        ViewMan ViewMan { get; }
        Point WCtoDC(Vector3 point);
        Vector3 DCtoWC(Point point);
    }

    public class ViewVisibilities
    {
        public List<Type> ExcludedBaseObjectTypes { get; } = new List<Type>();

        public bool IsVisible(BaseObject obj) => !ExcludedBaseObjectTypes.Contains(obj.GetType());
    }

    public abstract class ViewMan
    {
        protected ViewMan(Document document) { Document = document; }

        public Document Document { get; }
        public string Name { get; set; }
        public ViewVisibilities ViewVisibilities { get; } = new ViewVisibilities();
        public List<ViewMapGeo> ViewMaps { get; } = new List<ViewMapGeo>();
        public ViewMapGeo this[int index] => ViewMaps[index];
        public ViewMapGeo ViewMap => ViewMaps.FirstOrDefault();

        public virtual Vector3 WCtoViewManC(Vector3 point) => new Vector3(point);

        public virtual Vector3 ViewManCtoWC(Vector3 point) => new Vector3(point);

        public void UpdateAllViews(ViewUpdateReason reason, ViewMapGeo viewMap = null)
        {
            foreach (ViewMapGeo map in ViewMaps)
                map.ViewForm?.Invalidate();
        }

        public virtual void Draw(Graphics graphics, ViewMapGeo viewMap) { }

        public virtual BBox2 GetExtents() => null;
    }

    // A plane view: WC are turned into view manager coordinates (x right, y up, z towards the back) by one matrix.
    public class ViewMan2D : ViewMan
    {
        private Matrix4 transform, inverse;

        public ViewMan2D(Document document, Matrix4 transform) : base(document) { Transform = transform; }

        public Matrix4 Transform
        {
            get { return transform; }
            protected set { transform = value; inverse = value.Inverse(); }
        }

        public Plane ViewPlane => new Plane(ViewManCtoWC(new Vector3()), inverse.TransformVector(Vector3.unitZ));

        // Outline (convex hull in view manager coordinates) of every shown object; rebuilt on each drawing.
        public Dictionary<BaseObject, List<V2DObject>> ObjectV2DDictionary { get; } = new Dictionary<BaseObject, List<V2DObject>>();

        // Projected face edges of every shown object, drawn as its outline.
        protected Dictionary<BaseObject, List<Poly2>> faceOutlines = new Dictionary<BaseObject, List<Poly2>>();

        public override Vector3 WCtoViewManC(Vector3 point) => transform.Transform(point);

        public override Vector3 ViewManCtoWC(Vector3 point) => inverse.Transform(point);

        public Vector3 ViewManCtoWC(Vector2 point) => ViewManCtoWC(new Vector3(point));

        public Poly3 WCtoViewManC(Poly3 poly)
        {
            Poly3 result = new Poly3(poly);
            result.Transform(transform);
            return result;
        }

        public Poly3 ViewManCtoWC(Poly2 poly)
        {
            Poly3 result = new Poly3 { Closed = poly.Closed };
            foreach (Vector2 p in poly.Points)
                result.Points.Add(ViewManCtoWC(p));
            return result;
        }

        // Whether an object with these projected points (z = depth) belongs into this view.
        protected virtual bool IsInView(List<Vector3> projected) => true;

        public void Rebuild()
        {
            ObjectV2DDictionary.Clear();
            faceOutlines.Clear();
            if (Document == null)
                return;
            foreach (BaseObject obj in Document.AllObjects())
            {
                if (!ViewVisibilities.IsVisible(obj))
                    continue;
                List<Poly2> faces = new List<Poly2>();
                List<Vector3> projected = new List<Vector3>();
                foreach (Poly3 contour in GetFaces(obj))
                {
                    Poly2 poly = new Poly2 { Closed = true };
                    foreach (Vector3 p in contour.Points)
                    {
                        Vector3 v = WCtoViewManC(p);
                        projected.Add(v);
                        poly.Points.Add(new Vector2(v.x, v.y));
                    }
                    faces.Add(poly);
                }
                if (projected.Count < 3 || !IsInView(projected))
                    continue;
                faceOutlines[obj] = faces;
                Poly2 hull = ConvexHull(projected.Select(p => new Vector2(p.x, p.y)));
                ObjectV2DDictionary[obj] = new List<V2DObject> { new V2DPolygon(hull, null, null, V2DObjectBehaviorFlags.Hit) { Tag = obj } };
            }
        }

        // The faces of the object's solids in WC; an opening, which has none, is a box through its wall.
        private static IEnumerable<Poly3> GetFaces(BaseObject obj)
        {
            if (obj is BaseOpening opening && opening.Parent is BaseWall wall)
            {
                Matrix4 frame = opening.Transformation.Matrix;
                Poly3 front = opening.GetOpeningPoly3(BaseOpening.OpeningContourType.Gross), back = new Poly3(front);
                front.Translate(0, wall.Thickness / 2, 0);
                back.Translate(0, -wall.Thickness / 2, 0);
                front.Transform(frame);
                back.Transform(frame);
                yield return front;
                yield return back;
                for (int i = 0; i < front.PointCount; i++)
                {
                    int j = (i + 1) % front.PointCount;
                    Poly3 side = new Poly3 { Closed = true };
                    side.Points.AddRange(new[] { front.Points[i], front.Points[j], back.Points[j], back.Points[i] });
                    yield return side;
                }
                yield break;
            }
            foreach (Solid solid in obj.Solids)
                foreach (Poly3Ex face in solid.FacesPolys())
                    foreach (Poly3 contour in face.Contours)
                        yield return contour;
        }

        public override void Draw(Graphics graphics, ViewMapGeo viewMap)
        {
            Rebuild();
            BaseObject highlighted = (Document?.ToolStack.ActiveTool as ToolChooseObject)?.CurrentObject;
            foreach (KeyValuePair<BaseObject, List<Poly2>> pair in faceOutlines)
                using (Pen pen = new Pen(pair.Key == highlighted ? Color.Red : ColorOf(pair.Key), pair.Key == highlighted ? 2 : 1))
                    foreach (Poly2 face in pair.Value.Where(f => f.PointCount > 1))
                        graphics.DrawPolygon(pen, face.Points.Select(viewMap.ToDevice).ToArray());
        }

        private static Color ColorOf(BaseObject obj) =>
            obj is BaseOpening ? Color.Blue : obj.GetType().Namespace?.Contains("TimberConstruction") == true ? Color.SaddleBrown : Color.Black;

        public override BBox2 GetExtents()
        {
            Rebuild();
            List<Vector2> points = faceOutlines.Values.SelectMany(f => f).SelectMany(p => p.Points).ToList();
            return points.Count == 0 ? null : new BBox2(points);
        }

        // Objects whose outline contains the point (view manager coordinates), smallest first.
        public List<BaseObject> HitTest(Vector2 point)
        {
            return ObjectV2DDictionary.Where(pair => pair.Value.Any(o => o.HitTest(point, 0)))
                .OrderBy(pair => pair.Value.OfType<V2DPolygon>().Sum(p => p.Poly.Area)).Select(pair => pair.Key).ToList();
        }

        public static Poly2 ConvexHull(IEnumerable<Vector2> points)
        {
            List<Vector2> pts = points.OrderBy(p => p.x).ThenBy(p => p.y).ToList();
            List<Vector2> hull = new List<Vector2>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (Vector2 p in pass == 0 ? pts : Enumerable.Reverse(pts))
                {
                    while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 1e-12)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(p);
                }
                hull.RemoveAt(hull.Count - 1);
            }
            Poly2 poly = new Poly2 { Closed = true };
            foreach (Vector2 p in hull)
                poly.AddPoint(p);
            return poly;
        }

        private static double Cross(Vector2 o, Vector2 a, Vector2 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
    }

    // The plan, seen from above.
    public class ViewManTopView : ViewMan2D
    {
        public ViewManTopView(Document document) : base(document, new Matrix4()) { Name = "Top view"; }
    }

    // A front view of a wall or of the document.
    public class ViewManFrontView : ViewMan2D
    {
        public ViewManFrontView(Document document, Matrix4 transform) : base(document, transform) { }
    }

    // A vertical section: looks from the picked side through the section line, showing what lies up to Depth behind it.
    public class ViewManSection : ViewMan2D
    {
        public ViewManSection(Document document, BSection section) : base(document, section.CreateViewMatrix())
        {
            Section = section;
            Name = section.Name;
        }

        public BSection Section { get; }

        protected override bool IsInView(List<Vector3> projected)
        {
            double length = Section.Line.Length;
            return projected.Max(p => p.z) >= -Util.Epsilon && projected.Min(p => p.z) <= Section.Depth
                && projected.Max(p => p.x) >= -Util.Epsilon && projected.Min(p => p.x) <= length;
        }
    }

    // Shows one view manager in a view: zoom and pan, WC <-> device coordinates, mouse input handed to the active tool.
    public class ViewMapGeo : IViewMapGeo
    {
        private double scale = 50;
        private Vector2 center = new Vector2();

        public ViewMapGeo(IView view, ViewMan viewMan)
        {
            View = view;
            ViewMan = viewMan;
            viewMan.ViewMaps.Add(this);
        }

        public IView View { get; }
        public ViewMan ViewMan { get; }
        public Control ViewForm => View as Control;
        public Vector3 CursorPoint { get; private set; }

        public PointF ToDevice(Vector2 p)
        {
            Size size = ViewForm?.ClientSize ?? new Size(400, 300);
            return new PointF((float)(size.Width / 2 + (p.x - center.x) * scale), (float)(size.Height / 2 - (p.y - center.y) * scale));
        }

        public Vector2 FromDevice(Point p)
        {
            Size size = ViewForm?.ClientSize ?? new Size(400, 300);
            return new Vector2(center.x + (p.X - size.Width / 2) / scale, center.y - (p.Y - size.Height / 2) / scale);
        }

        public Point WCtoDC(Vector3 point) => Point.Round(ToDevice(new Vector2(ViewMan.WCtoViewManC(point))));

        public Vector3 DCtoWC(Point point) => ViewMan.ViewManCtoWC(new Vector3(FromDevice(point)));

        public double PixelSize => 1 / scale;

        protected virtual BBox2 GetExtents() => ViewMan.GetExtents();

        public void ShowAll()
        {
            BBox2 box = GetExtents();
            Size size = ViewForm?.ClientSize ?? new Size(400, 300);
            if (box != null && size.Width > 20 && size.Height > 20)
            {
                center = new Vector2((box.min.x + box.max.x) / 2, (box.min.y + box.max.y) / 2);
                scale = Math.Min((size.Width - 20) / Math.Max(box.Width, 0.1), (size.Height - 20) / Math.Max(box.Height, 0.1));
            }
            ViewForm?.Invalidate();
        }

        public void Zoom(Point at, double factor)
        {
            Vector2 before = FromDevice(at);
            scale *= factor;
            Vector2 after = FromDevice(at);
            center = center + before - after;
            ViewForm?.Invalidate();
        }

        public void Pan(int dx, int dy)
        {
            center = center + new Vector2(-dx / scale, dy / scale);
            ViewForm?.Invalidate();
        }

        protected Tool ActiveTool => View?.Document?.ToolStack.ActiveTool;

        public virtual void Paint(Graphics graphics)
        {
            ViewMan.Draw(graphics, this);
            if (ActiveTool != null && CursorPoint != null)
                ActiveTool.Cursor?.Draw(graphics, this, ActiveTool.CurrentPoint);
        }

        public virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            CursorPoint = DCtoWC(e.Location);
            // Snapped before the tool hears of the move, so the tool reads the snap under the mouse.
            ActiveTool?.SnapInfo.Snap(this, e.Location);
            ActiveTool?.OnMouseMove(sender, e, this);
            ViewForm?.Invalidate();
        }

        public virtual void OnMouseDown(object sender, MouseEventArgs e)
        {
            CursorPoint = DCtoWC(e.Location);
            ActiveTool?.OnMouseDown(sender, e, this);
            ViewForm?.Invalidate();
        }

        public virtual void OnMouseUp(object sender, MouseEventArgs e, ContextMenu contextMenu)
        {
            if (e.Button == MouseButtons.Right && contextMenu != null && ViewForm != null)
                contextMenu.Show(ViewForm, e.Location);
        }

        public virtual void OnMouseEnter(object sender, EventArgs e) => ActiveTool?.OnMouseEnter(sender, e, this);

        public virtual void OnMouseLeave(object sender, EventArgs e)
        {
            CursorPoint = null;
            ViewForm?.Invalidate();
        }
    }

    // The control showing one view map; the host's main window and the front view previews use it.
    public class ViewForm : UserControl, IView
    {
        private Point lastPanPoint;

        public ViewForm()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        private Document document;

        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null)
                    document.ViewsUpdateRequested -= DocumentViewsUpdateRequested;
                document = value;
                if (document != null)
                    document.ViewsUpdateRequested += DocumentViewsUpdateRequested;
            }
        }

        public BFoil ActiveFoil { get; set; }
        public ViewMapGeo ViewMap { get; set; }
        public string ViewName { get; set; }

        // Makes a view showing the view manager, adds the view manager to the document and tells the host a view was created.
        public static ViewForm Create(Document document, BFoil foil, ViewMan viewMan)
        {
            ViewForm view = new ViewForm { Document = document, ActiveFoil = foil, ViewName = viewMan.Name, Dock = DockStyle.Fill };
            view.ViewMap = new ViewMapGeo(view, viewMan);
            if (!document.ViewManContainer.Contains(viewMan))
                document.ViewManContainer.Add(viewMan);
            document.Views.Add(view);
            Application.DocManager.OnViewCreated(view);
            return view;
        }

        private void DocumentViewsUpdateRequested(object sender, EventArgs e) => Invalidate();

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ViewMap?.Paint(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (Document != null)
                Application.DocManager.ActiveView = this;
            lastPanPoint = e.Location;
            if (e.Button != MouseButtons.Middle)
                ViewMap?.OnMouseDown(this, e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                ViewMap?.Pan(e.X - lastPanPoint.X, e.Y - lastPanPoint.Y);
                lastPanPoint = e.Location;
            }
            else
                ViewMap?.OnMouseMove(this, e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            ViewMap?.OnMouseUp(this, e, Document?.ToolStack.ActiveTool == null ? ContextMenu : null);
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            ViewMap?.Zoom(e.Location, e.Delta > 0 ? 1.25 : 0.8);
            base.OnMouseWheel(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            ViewMap?.OnMouseEnter(this, e);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ViewMap?.OnMouseLeave(this, e);
            base.OnMouseLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Document?.ToolStack.ActiveTool?.Finish(true);
            base.OnKeyDown(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
    }
}
