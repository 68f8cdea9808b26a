// Stands in for the host's interactive tools: the tool base turning view clicks into points, object picking, two-point input, constraints and the properties tool.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore.Sections;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cursor = Cad.CyCore.Cursors.Cursor;

namespace Cad.CyCore.Tools
{
    public enum ExclusiveMode { NonExclusive, Exclusive }

    public abstract class Tool
    {
        public enum Result { UNDEFINED, Processing, SUCCESS, CANCEL }

        protected Document document;
        protected BFoil foil;
        protected string undoText;
        protected Cursor cursor;
        protected BaseObject resultingObject;
        protected IViewMapGeo currentViewMap;
        protected Vector3 currentPoint = new Vector3();
        protected Vector3 lastCurrentPoint = new Vector3();
        protected Vector3 mousePoint = new Vector3();
        protected SnapInfo snapInfo = new SnapInfo();

        protected Tool(Document doc, BFoil foil, string undoText)
        {
            document = doc;
            this.foil = foil;
            this.undoText = undoText;
            cursor = new Cursor(this);
        }

        public Document Document => document;
        public Cursor Cursor => cursor;
        public Vector3 CurrentPoint => currentPoint;
        public SnapInfo SnapInfo => snapInfo;
        public ExclusiveMode ExclusiveMode { get; protected set; }
        public Stack<ToolConstraint> ToolConstraintStack { get; } = new Stack<ToolConstraint>();
        public virtual BasePropertiesCollList Properties => null;

        public virtual void OnActivate() { }

        public virtual void OnDeactivate(Result result) { }

        // Called when the tool above this one on the stack finished; resultingObject holds what it chose.
        public virtual void OnDataReceived(Result result) { }

        protected virtual Result TransferPoint(Vector3 point) => Result.Processing;

        public virtual Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            currentViewMap = viewMap;
            lastCurrentPoint = currentPoint;
            currentPoint = GetPoint(e.Location, viewMap);
            return Result.Processing;
        }

        // A left click hands the point to TransferPoint, a right click cancels the tool.
        public virtual Result OnMouseDown(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            if (e.Button == MouseButtons.Right)
            {
                Finish(true);
                return Result.CANCEL;
            }
            if (e.Button != MouseButtons.Left)
                return Result.UNDEFINED;
            currentViewMap = viewMap;
            currentPoint = GetPoint(e.Location, viewMap);
            Result result = TransferPoint(new Vector3(currentPoint));
            if (result == Result.SUCCESS && document.ToolStack.Contains(this))
                Finish(false);
            UpdateAllViews(ViewUpdateReason.ToolChange);
            return result;
        }

        public virtual Result OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap) => Result.UNDEFINED;

        // The point under the mouse, snapped to an outline corner, then held by the constraint on top of the stack.
        protected Vector3 GetPoint(Point location, IViewMapGeo viewMap)
        {
            mousePoint = viewMap.DCtoWC(location);
            Vector3 point = snapInfo.Snap(viewMap, location);
            return ToolConstraintStack.Count > 0 ? ToolConstraintStack.Peek().Apply(point) : point;
        }

        public void Finish(bool cancel) => document.ToolStack.Pop(this, cancel ? Result.CANCEL : Result.SUCCESS);

        public void UpdateAllViews(ViewUpdateReason reason) => document.UpdateAllViews(reason);

        internal void ReceiveData(Tool finished, Result result)
        {
            resultingObject = finished.resultingObject;
            OnDataReceived(result);
        }
    }

    public class DetectionArgs
    {
        public List<Type> IgnoreTypes { get; } = new List<Type>();
    }

    // Picks the object under the mouse: the smallest outline containing the point that OnCurrentObjectChanged keeps.
    public class ToolChooseObject : Tool
    {
        protected DetectionArgs detectionArgs = new DetectionArgs();
        protected BaseObject currentObject;

        public ToolChooseObject(Document doc, BFoil foil, string undoText) : base(doc, foil, undoText) { }

        public BaseObject CurrentObject
        {
            get { return currentObject; }
            set { currentObject = value; }
        }

        public override void OnActivate()
        {
            snapInfo.IgnoreObjects.Clear();
            CustomizeSnapInfo();
        }

        protected virtual void CustomizeSnapInfo() { }

        protected virtual void OnCurrentObjectChanged() { }

        // Puts the outline of the current object into the cursor, in WC.
        protected virtual void CreateCursorLines3D(IViewMapGeo viewMap)
        {
            cursor.Lines3DClear();
            if (currentObject == null || !(viewMap.ViewMan is ViewMan2D viewMan) || !viewMan.ObjectV2DDictionary.TryGetValue(currentObject, out List<V2DObject> outlines))
                return;
            foreach (Poly2 contour in outlines.OfType<V2DPolygon>().SelectMany(p => p.Poly.Contours))
                for (int i = 0; i < contour.PointCount; i++)
                    cursor.Lines3D.Add(new Line3(viewMan.ViewManCtoWC(contour.Points[i]), viewMan.ViewManCtoWC(contour.Points[(i + 1) % contour.PointCount])));
        }

        public override Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            base.OnMouseMove(sender, e, viewMap);
            DetectObject(viewMap);
            CreateCursorLines3D(viewMap);
            return Result.Processing;
        }

        protected override Result TransferPoint(Vector3 point)
        {
            DetectObject(currentViewMap);
            resultingObject = currentObject;
            return resultingObject != null ? Result.SUCCESS : Result.UNDEFINED;
        }

        private void DetectObject(IViewMapGeo viewMap)
        {
            BaseObject previous = currentObject;
            currentObject = null;
            if (viewMap?.ViewMan is ViewMan2D viewMan)
                foreach (BaseObject candidate in viewMan.HitTest(new Vector2(viewMan.WCtoViewManC(mousePoint))))
                {
                    if (detectionArgs.IgnoreTypes.Any(t => t.IsInstanceOfType(candidate)))
                        continue;
                    currentObject = candidate;
                    OnCurrentObjectChanged();
                    if (currentObject != null)
                        break;
                }
            if (previous != currentObject)
                UpdateAllViews(ViewUpdateReason.HighlightChanged);
        }
    }

    // Takes a start point and an end point.
    public class ToolTwoPoints : Tool
    {
        protected int count;
        protected Vector3 startPoint;
        protected IViewMapGeo startViewMap;
        // Keeps later points at the height of the start point.
        protected bool restrictToWorkingPlane = true;

        public ToolTwoPoints(Document doc, BFoil foil, string undoText) : base(doc, foil, undoText) { }

        public ToolTwoPoints(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode, bool restrictToWorkingPlane)
            : base(doc, foil, undoText)
        {
            if (cursor != null)
                this.cursor = cursor;
            ExclusiveMode = exclusiveMode;
            this.restrictToWorkingPlane = restrictToWorkingPlane;
        }

        public int Count => count;
        public Vector3 StartPoint => startPoint;

        protected override Result TransferPoint(Vector3 point)
        {
            if (restrictToWorkingPlane && count > 0)
                point.z = startPoint.z;
            count++;
            if (count > 1)
                return Result.SUCCESS;
            startPoint = new Vector3(point);
            startViewMap = currentViewMap;
            return Result.Processing;
        }
    }

    public abstract class ToolConstraint
    {
        public abstract Vector3 Apply(Vector3 point);
    }

    // Holds points on a plane.
    public class ToolConstraintPlane : ToolConstraint
    {
        public ToolConstraintPlane(Plane plane) { Plane = plane; }

        public Plane Plane { get; }

        public override Vector3 Apply(Vector3 point) => point - Plane.Normal * (point - Plane.Origin).Dot(Plane.Normal);
    }

    // Picks an object; alone on the stack it opens the object's properties, above another tool it hands the object down to it.
    public class PropertiesTool : ToolChooseObject
    {
        public PropertiesTool(Document doc, BFoil foil, string undoText) : base(doc, foil, undoText) { }

        protected override Result TransferPoint(Vector3 point)
        {
            Result result = base.TransferPoint(point);
            if (result == Result.SUCCESS && document.ToolStack.Count == 1)
                PropertiesDialog.Show(resultingObject);
            return result;
        }
    }

    // Cuts the document along a straight line and opens a section view of it.
    public static class ToolStraightSection
    {
        // points: the two ends of the section line and a point on the side the section looks to.
        public static BSection CreateAndInsertSection(IView view, Vector3List points, BFoil foil, string name = null)
        {
            if (view?.Document == null || points.Count < 3 || new Vector2(points[0]).GetDistanceTo(new Vector2(points[1])) < Util.Epsilon)
                return null;
            BSection section = new BSection(view.Document, points[0], points[1], points[2]) { Name = name ?? "Section" };
            view.Document.Insert(section, foil ?? view.ActiveFoil, name);
            ViewForm.Create(view.Document, foil ?? view.ActiveFoil, new ViewManSection(view.Document, section));
            return section;
        }
    }
}
