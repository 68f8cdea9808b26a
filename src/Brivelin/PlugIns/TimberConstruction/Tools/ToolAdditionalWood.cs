/*
 * Inserts an additional timber beam into a wall from two picked points. Picking a wall, or a
 * wooden beam inside one, makes OnDataReceived store that wall and size the beam from the wall's
 * timber properties. In a section view, the edge snapped at the first pick becomes Snapline1, and
 * each mouse move refreshes Snapline2 from the current edge snap. CursorAdditionalBeam uses both
 * lines to trim and draw the beam outline, and it stores that outline in DrawPoly and the end
 * point in P2. At the second pick, InsertBeam builds the beam from those cursor values, inserts it
 * and attaches it to the wall, then the point count restarts.
 */
using System;
using System.Windows.Forms;
using Brivelin.CyAEC.Elements;
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using Brivelin.PlugIns.TimberConstruction.Elements;
using Brivelin.PlugIns.TimberConstruction.Resources;
using Brivelin.CyCore.Collections;
using Poly3 = Brivelin.CyMath.Geo3D.Poly3;
using Line3 = Brivelin.CyMath.Geo3D.Line3;
using TimberFramePartType = Brivelin.CyAEC.Elements.TimberConstruction.TimberFramePartType;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary>
    ///     A supporting tool for inserting Additional Beams.
    /// </summary>
    public class ToolAdditionalWood
        : ToolTwoPoints
    {
        #region constructors

        /// <summary>
        /// Uses the beam properties registered for TimberAdditionalBeam under the
        /// UseNonRegisteredType subtype, or a new instance if none is registered. Points are not
        /// forced onto the working plane.
        /// </summary>
        internal ToolAdditionalWood(Document document, BFoil foil, AdditonalBeamToolType insertType)
            : base(
                document,
                foil,
                Strings.strAdditionalBeamSingular,
                null,
                ExclusiveMode.Shift)
        {
            InsertType = insertType;
            restrictToWorkingPlane = false;
            additionalWoodenBeamProperties =
                CyCore.Application.BaseProps.FindBaseProperties(typeof(TimberAdditionalBeam),
                    (int)CyUtil.SpecialCustomObjectSubType.UseNonRegisteredType) as AddtionalWoodenBeamProperties;
            if (additionalWoodenBeamProperties == null)
            {
                additionalWoodenBeamProperties = new AddtionalWoodenBeamProperties(
                    true);
            }

            //  Initialize the Cursor.
            cursor = new CursorAdditionalBeam(this, CursorAdditionalBeam.CursorType.RubberLine);
        }

        #endregion

        #region settings

        internal AdditonalBeamToolType InsertType { get; private set; }
        /// <summary>
        /// The cursor reads this as the beam width in the view. It is the properties' Depth, which
        /// OnDataReceived sets from the wall's additional-timber dimension. The cursor falls back
        /// to 0.06 when the value is below 1e-05.
        /// </summary>
        internal double Width => additionalWoodenBeamProperties.Depth;

        #endregion

        #region public methods

        /// <summary>  Process the event handler TransferPoint
        /// </summary>
        /// <param name="point">3d point where is the cursor in world coordinates</param>
        protected override Result TransferPoint(Vector3 point)
        {
            // Once two points exist, the beam is inserted and count is set back to 0, so the next
            // pick starts a new beam.
            base.TransferPoint(point);

            if (this.Count >= 2)
            {
                InsertBeam();
                count = 0;
            }
            else if (count == 1 && SnapInfo != null)
            {
                // The edge snap line arrives in the section's view-manager coordinates and is
                // converted to world coordinates for the cursor's intersection tests.
                if (startViewMap.ViewMan is ViewManSection viewManSection)
                {
                    if (snapInfo.GetSnapData(SnapData.SnapType.Edge) != null)
                    {
                        Vector3 sl10 = viewManSection.ViewManCtoWC(snapInfo.GetSnapData(SnapData.SnapType.Edge).SnapLine.p1);
                        Vector3 sl11 = viewManSection.ViewManCtoWC(snapInfo.GetSnapData(SnapData.SnapType.Edge).SnapLine.p2);
                        Snapline1 = new Line3(sl10, sl11);
                    }
                }
            }
            
            return Result.Continue;
        }

        /// <summary>
        /// Snapline1 trims the beam's start end and Snapline2 trims its far end. They are used only
        /// while the cursor draws the rubber outline.
        /// </summary>
        internal Line3 Snapline1 { get; private set; }
        internal Line3 Snapline2 { get; private set; }

        /// <summary>  Properties of the tool. </summary>
        public override BasePropertiesCollList Properties =>
            new BasePropertiesCollList
            {
                additionalWoodenBeamProperties
            };


        #endregion

        #region event handlers

        private void InsertBeam()
        {
            // View managers are switched off during insertion and switched back on in finally, but
            // only if this call reports that it changed them.
            bool viewChanged = document.DisableAllViewMans();


            try
            {
                // DrawPoly and P2 come from the most recent cursor Draw. If no section-view draw
                // has happened, DrawPoly is null and the resulting exception is logged below.
                CursorAdditionalBeam cursorAdditionalBeam = (CursorAdditionalBeam)cursor;
                Transform3D transform = new Transform3D();
                Poly3 poly = new Poly3(cursorAdditionalBeam.DrawPoly);
                // ReSharper disable once PossibleNullReferenceException
                Matrix4x4 inverseMatrix = cursorAdditionalBeam.DrawPoly.GetPolygonPlane().CreateInverseMatrix();
                Line3 centerLine = new Line3(startPoint, cursorAdditionalBeam.P2);
                transform.Transform(poly.GetPolygonPlane().CreateInverseMatrix().Inverse());
                // The beam length stored as Height is the distance between the two picked points.
                additionalWoodenBeamProperties.Height =
                    Util.Abs(startPoint.GetDistanceTo(currentPoint));

                // The outline and centre line are rotated about Z around the wall centre line's
                // start by its angle. This lets the ends be compared by x alone, and the centre
                // line is then ordered so p1 has the smaller x. The swap can reverse the line
                // relative to the picked start.
                Poly3 temp = new Poly3(poly);
                temp.Rotate(baseWall.CenterLine.p1, Vector3.unitZ, baseWall.CenterLine.Angle);
                centerLine.Rotate(baseWall.CenterLine.p1, Vector3.unitZ, baseWall.CenterLine.Angle);
                if (centerLine.p1.x > centerLine.p2.x)
                {
                    centerLine.SwapPoints();
                }

                // A centre line end that overshoots the trimmed outline is pulled back onto it.
                // For example, ends at x 0 and 2.5 against an outline spanning x 0 to 2.3 leave p2
                // at x 2.3. The ±10000 z range simply makes the cutting line long enough to reach.
                Vector3 pointMax = temp.GetPointMax(Util.AxisType.X);
                if (centerLine.p2.x > pointMax.x + 1e-05)
                {
                    Line3 lineL = new Line3(new Vector3(pointMax.x, centerLine.p1.y, -10000), new Vector3(pointMax.x, centerLine.p1.y, 10000));
                    IntersectionResult res = centerLine.Intersection(lineL);
                    if (res.IsIntersecting)
                    {
                        centerLine.p2.CopyValuesFrom(res.Intersection3);
                    }
                }

                Vector3 pointMin = temp.GetPointMin(Util.AxisType.X);
                if (centerLine.p1.x < pointMin.x - 1e-05)
                {
                    Line3 lineL = new Line3(new Vector3(pointMin.x, centerLine.p1.y, -10000), new Vector3(pointMin.x, centerLine.p1.y, 10000));
                    IntersectionResult res = centerLine.Intersection(lineL);
                    if (res.IsIntersecting)
                    {
                        centerLine.p1.CopyValuesFrom(res.Intersection3);
                    }
                }

                // Rotating back by the negative angle returns the clipped centre line to world
                // orientation. The outline passed on stays unrotated.
                centerLine.Rotate(baseWall.CenterLine.p1, Vector3.unitZ, -baseWall.CenterLine.Angle);

                
                TimberAdditionalBeam nextBeam = new TimberAdditionalBeam(this.document, additionalWoodenBeamProperties, transform, baseWall, poly, centerLine);

                TimberConstructionProperties timberConstructionProperties = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;

                // The beam is first inserted into the document under the tool's undo text, and
                // then added to the wall as a child. The wall's timber properties get BlockChanges
                // set between those two steps.
                document.Insert(nextBeam, foil, undoText);
                if (timberConstructionProperties != null)
                {
                    timberConstructionProperties.BlockChanges = true;
                }
                baseWall.AddChildElement(nextBeam, false);
            }
            catch (Exception ex)
            {
                // Any failure is logged with its message only, and the tool carries on.
                Logging.Log(this, ex.Message);
            }
            finally
            {
                if (viewChanged)
                {
                    document.EnableAllViewMans(true);
                }
            }

        }

        /// <summary>  OnDataReceived event handler. </summary>
        public override void OnDataReceived(Result result)
        {
            // The target wall is either the picked wall or the parent of a picked wooden beam.
            // Anything else leaves baseWall null.
            if (resultingObject is BaseWoodenBeam woodenBeam)
            {
                baseWall = woodenBeam.Parent as BaseWall;
            }
            else
            {
                baseWall = resultingObject as BaseWall;
            }

            if (baseWall != null
                && baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) is TimberConstructionProperties
                    timberConstructionProperties)
            {
                // Depth takes the dimension queried with true and Width the one queried with
                // false. Depth is what the cursor later draws as the beam width.
                additionalWoodenBeamProperties.Depth = timberConstructionProperties.GetWoodDimension(
                    TimberFramePartType.AdditionalTimber, true);
                additionalWoodenBeamProperties.Width = timberConstructionProperties.GetWoodDimension(
                    TimberFramePartType.AdditionalTimber, false);
            }

            base.OnDataReceived(result);
        }

        /// <summary>  OnMouseMove event handler event handler. </summary>
        public override Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
        {
            // Snapline2 is cleared on every move, so it only reflects an edge snapped during this
            // move. It is set only after the first point, in a section view, and when an edge snap
            // exists.
            Snapline2 = null;
            if (count == 1 && SnapInfo != null)
            {

                // The far end is only trimmed in a section view; other views leave it as it is.
                ViewManSection viewManSection = startViewMap.ViewMan as ViewManSection;
                SnapData snapData = snapInfo.GetSnapData(SnapData.SnapType.Edge);
                if (viewManSection != null && snapData != null)
                {
                    Vector3 sl20 = viewManSection.ViewManCtoWC(snapData.SnapLine.p1);
                    Vector3 sl21 = viewManSection.ViewManCtoWC(snapData.SnapLine.p2);
                    Snapline2 = new Line3(sl20, sl21);
                }
            }
            return base.OnMouseMove(sender, e, viewMap);
        }

        #endregion

        #region private members

        /// <summary>
        /// This single instance is what Properties exposes and what every inserted beam is built
        /// with. Each beam therefore gets the values current at the time of insertion.
        /// </summary>
        private readonly AddtionalWoodenBeamProperties additionalWoodenBeamProperties;
        /// <summary>
        /// Set by OnDataReceived and read by InsertBeam. If it is null at insertion, the failure is
        /// caught and logged there.
        /// </summary>
        private BaseWall baseWall;

        #endregion
    }
}
