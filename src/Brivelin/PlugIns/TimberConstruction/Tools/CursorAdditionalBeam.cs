using System.Drawing;
#pragma warning disable 612
using Brivelin.CyAEC.Elements;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.V2D;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo2D;
using Brivelin.CyMath.Geo3D;
using Brivelin.PlugIns.TimberConstruction.Tools;
using Brivelin.CyCore.Collections;
using Line3 = Brivelin.CyMath.Geo3D.Line3;
using Poly2Clipper = Brivelin.CyMath.Geo2D.Poly2Clipper;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary>
    ///     The cursor displayed after choosing the Additional Beam tool.
    /// </summary>
    public class CursorAdditionalBeam
        : Cursor
    {
        #region constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <param name="cursorType">A value defining the shape of the cursor.</param>
        public CursorAdditionalBeam(Tool tool, CursorType cursorType)
            : base(tool)
        {
            this.cursorType = cursorType;
        }

        #endregion

        #region drawing

        /// <summary> Draw the cursor </summary>
        /// <param name="graphics">The Graphics Drawing Class</param>
        /// <param name="viewMap">View Map Geometry</param>
        /// <param name="point">Mouse point in world coordinates</param>
        public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            // P2 is refreshed on every draw, even in a top view, so the tool always sees the
            // latest mouse point in world coordinates.
            P2 = new Vector3(point);
            // Views other than sections, top views included, return before any drawing; the beam
            // preview only appears in section view managers.
            ViewMan viewMan = viewMap.ViewMan as ViewManSection;
            if (viewMan == null)
            {
                return;
            }
            // ReSharper disable once RedundantNameQualifier
            using (Cursor.GdiXorDrawing gdi = new Cursor.GdiXorDrawing(graphics, lineWidth, lineColor))
            {
                ToolAdditionalWood tool = Tool as ToolAdditionalWood;
                if (tool != null && tool.Count == 1)
                {
                    // Non-vertical beams keep the start height, so the rubber line runs level in
                    // z.
                    if (tool.InsertType == AdditonalBeamToolType.NonVertical)
                    {
                        P2.z = tool.StartPoint.z;
                    }
                    else
                    {
                        // Vertical beams keep the start x and y, so only z follows the mouse.
                        if (tool.InsertType == AdditonalBeamToolType.Vertical)
                        {
                            P2.y = tool.StartPoint.y;
                            P2.x = tool.StartPoint.x;
                        }
                    }
                    Point p1 = viewMap.WCtoDC(tool.StartPoint);
                    Point p2 = viewMap.WCtoDC(P2);
                    gdi.DrawLine(p1, p2);
                    if (Tool != null)
                    {

                        // The polygon is reused between draws and only cleared, since InsertBeam
                        // reads DrawPoly after the last draw.
                        if (DrawPoly == null)
                        {
                            DrawPoly = new Poly3();
                        }
                        else
                        {
                            DrawPoly.Points.Clear();
                        }

                        // Create beam rectangle
                        double width = tool.Width < 1e-05 ? 0.06d : tool.Width;
                        // cl1 is moved half a width to one side, then cl0 a full width back from
                        // cl1, so the two edges straddle the centre line. Example: width 0.06 puts
                        // the edges at +0.03 and -0.03.
                        Line3 cl0 = new Line3(tool.StartPoint, P2);
                        // ReSharper disable once PossibleInvalidOperationException
                        Line3 cl1 = cl0.CreateParallelEx((width / 2),
                            ((ViewMan2D)viewMap.ViewMan).ViewPlane);
                        cl0 = cl1.CreateParallel(-width,
                            ((ViewMan2D)viewMap.ViewMan).ViewPlane);
                        // Snapline1 is the edge snapped at the first pick. Both rectangle edges
                        // are extended or cut to it at their start ends; a missing intersection
                        // leaves that end as it is.
                        if (tool.Snapline1 != null)
                        {
                            Line3 snapline1 = new Line3(tool.Snapline1);
                            IntersectionResult ir = cl0.Intersection(snapline1);
                            if(ir.Intersection3 != null)
                                cl0.p1.CopyValuesFrom(ir.Intersection3);
                            ir = cl1.Intersection(snapline1);
                            if (ir.Intersection3 != null)
                                cl1.p1.CopyValuesFrom(ir.Intersection3);
                        }
                        // Snapline2 is the edge snapped under the mouse and trims the far ends the
                        // same way.
                        if (tool.Snapline2 != null)
                        {
                            Line3 snapline2 = new Line3(tool.Snapline2);
                            IntersectionResult ir = cl0.Intersection(snapline2);
                            if (ir.Intersection3 != null)
                                cl0.p2.CopyValuesFrom(ir.Intersection3);
                            ir = cl1.Intersection(snapline2);
                            if (ir.Intersection3 != null)
                                cl1.p2.CopyValuesFrom(ir.Intersection3);
                        }

                        // The points go in ring order: along cl1, then back along cl0, so the
                        // polygon does not cross itself.
                        DrawPoly.Points.Add(cl1.p1);
                        DrawPoly.Points.Add(cl1.p2);
                        DrawPoly.Points.Add(cl0.p2);
                        DrawPoly.Points.Add(cl0.p1);
                        // Only section view managers get here, so the as cast always succeeds.
                        ViewManSection viewManSection = viewMap.ViewMan as ViewManSection;

                        Poly2 poly =
                            new Poly2(viewManSection.WCtoViewManC(DrawPoly), Util.AxisType.Z);
                        Vector2 startPoint = new Vector2(viewManSection.WCtoViewManC(tool.StartPoint));
                        // Every wooden beam already shown in the section is cut out of the
                        // preview. Only the piece containing the start point is kept, so the new
                        // beam stops at its neighbours.
                        foreach (BaseObjectV2DObjectListPair baseObjectV2DObjectList in viewManSection
                            .ObjectV2DDictionary)
                        {
                            if (baseObjectV2DObjectList.Key is BaseWoodenBeam)
                            {
                                foreach (V2DObject v2DObject in baseObjectV2DObjectList.Value)
                                {
                                    V2DPolygon v2DPolygon = v2DObject as V2DPolygon;
                                    if (v2DPolygon != null && v2DPolygon.Poly.ContourCount > 0)
                                    {
                                        if (poly.IsAnyPointInside(v2DPolygon.Poly[0]) || poly.IsIntersecting(v2DPolygon.Poly[0]))
                                        {
                                            Poly2List clippedPolyList = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, poly,
                                                v2DPolygon.Poly[0]);
                                            if (clippedPolyList is { Count: > 0 })
                                            {
                                                foreach (Poly2 p in clippedPolyList)
                                                {
                                                    // When the cut splits the rectangle, only the first
                                                    // piece that holds the start point (edges included)
                                                    // is kept; if no piece holds it, the rectangle stays
                                                    // uncut.
                                                    if (p.IsPointInside(startPoint, true, true))
                                                    {
                                                        poly.CopyValuesFrom(p);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The beam outline is drawn 2 wide in green; width and colour are set back
                        // afterwards so the next rubber line is thin again.
                        lineWidth = 2;
                        Color rubberColor = lineColor;
                        lineColor = Color.Green;

                        // The clipped view polygon replaces DrawPoly in world coordinates;
                        // InsertBeam builds the beam from this shape.
                        DrawPoly = viewManSection.ViewManCtoWC(poly);
                        using (Cursor.GdiXorDrawing outline = new Cursor.GdiXorDrawing(graphics, lineWidth, lineColor))
                        for (int i = 0; i < DrawPoly.Points.Count; i++)
                        {

                            Point s1 = viewMap.WCtoDC(DrawPoly.Points[i]);
                            Point s2 = viewMap.WCtoDC(
                                DrawPoly.Points[i < DrawPoly.Points.Count - 1 ? i + 1 : 0]);
                            outline.DrawLine(s1, s2);
                        }
                        lineColor = rubberColor;
                    }
                }

                lineWidth = 1;
            }
        }

        #endregion

        #region private classes

        /// <summary> The types of Cursors </summary>
        public enum CursorType
        {
            /// <summary>Do not draw a cursor</summary>
            None,
            /// <summary>Draw an X at the mouse position</summary>
            CrossWire,
            /// <summary>Draws a line from where the pick was last made to where the mouse is now</summary>
            RubberLine,
            /// <summary>Draws an arrow from where the pick was last made to where the mouse is now</summary>
            RubberArrow,
            /// <summary>Draws a rectangle from where the pick was last made to where the mouse is now</summary>
            Rectangle
        }

        #endregion

        #region settings

        internal Poly3 DrawPoly { get; private set; }
        internal Vector3 P2 { get; private set; }

        #endregion

        #region protected

        /// <summary>
        /// The cursor type.
        /// </summary>
        protected CursorType cursorType;

        /// <summary>
        /// Cross wire is always drawn when true.
        /// </summary>
        protected bool cursorCrossWireAlways = true;

        #endregion
    }
}
