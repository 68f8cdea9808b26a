/*
 * Builds the vertical and horizontal timber members of a timber-frame wall and queues each one as
 * an InsertionBeam in eventBeams. Every method clones the base properties registered for a part
 * type in Application.BaseProps. It sets Height as the member length and Width and Depth from
 * GetWoodDimension. It then moves a Transform3D in wall-local coordinates (X along the wall, Y
 * across it through CenterLineOffset, Z up) and only afterwards rotates it about an axis end by
 * minus the wall angle. Next to an opening a stud is split into a piece above the header and a
 * piece standing on the sill and bottom plates, and lintels go above the opening and, where it
 * does not reach the lower level, below it. The methods read the shared height, axis,
 * timberFieldGrid, CenterLineOffset and dormerBaseElevation and only append to eventBeams, so
 * calling them again adds the members a second time.
 */
namespace Cad.PlugIns.TimberConstruction
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cad.CyAEC.Elements;
    using Cad.CyAEC.Elements.TimberConstruction;
    using Cad.CyAEC.Elements.Wall;
    using Cad.CyCore;
    using Cad.CyGUI.Base;
    using Cad.CyMath;
    using Cad.CyMath.Geo2D;
    using Cad.CyMath.Geo3D;
    using Cad.CyUtil;
    using Cad.PlugIns.TimberConstruction.Elements;
    using Cad.PlugIns.TimberConstruction.Grid;

    /// <summary>
    /// The TimberConstructionProperties.
    /// </summary>
    public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
    {
        #region Private Methods

        /// <summary>
        /// Places the jack studs at a wall end where this wall is the superior partner of a joint
        /// with another timber-frame wall. The left end is measured from axis.p1 and the right end
        /// from axis.p2, so the right branch mirrors the X and Y offsets.
        /// </summary>
        private void InsertJacks(BaseWall baseWall, double sillPlateHeight, double bottomPlateHeight, double topPlateHeight, List<double> cutSectionHeights)
        {
            // Intersected walls are looked up by GUID in this document; a wall that belongs to no
            // document falls back to the active one.
            var doc = baseWall.Document ?? Application.ActiveDocument;
            // The jack fills the height left after the sill plate, the bottom plate and the top
            // plate are taken off height. For example, with height 2500, sill 60, bottom plate 120 and top plate
            // 0, the jack is 2320 long. A negative result means the plates alone overrun the wall,
            // and then no jack is placed.
            var jackSize = this.height - sillPlateHeight - bottomPlateHeight - topPlateHeight;
            if (jackSize < 0)
            {
                return;
            }

            // Starts from a clone of the registered CommonStud properties, so the Height, Width
            // and Depth set here change only this instance and not the registered defaults.
            var baseProps = (BaseWoodenBeamProperties)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)TimberFramePartType.CommonStud).Clone();
            // Height starts as the full jackSize; when the end field has an opening, the branches
            // below replace it first with the upper piece and then with the lower piece.
            baseProps.Height = jackSize;
            baseProps.Width = this.GetWoodDimension(TimberFramePartType.CommonStud);
            baseProps.Depth = this.GetWoodDimension(TimberFramePartType.CommonStud, false);
            // The wall's own timber settings decide which ends are superior; when the wall carries
            // none, selfProperties is null and neither branch below runs.
            var selfProperties = baseWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
            // An intersection matches at most one of the two branches, since its Location is
            // either Left or Right; a continue in either branch moves on to the next intersection.
            foreach (var interSection in baseWall.intersectedWalls.OfType<IntersectionWall>())
            {
                if (interSection.Location == IntersectionLocation.Left && selfProperties?.LeftIntersection == IntersectionType.Superior)
                {
                    var intersectedWall = doc.FindBaseObjectByGuid(interSection.WallGuid) as BaseWall;
                    var otherProperties = intersectedWall?.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
                    // Jacks are only placed against walls that are found in the document and are
                    // themselves timber constructions.
                    if (intersectedWall == null || otherProperties == null || !otherProperties.IsTimberConstruction)
                    {
                        continue;
                    }

                    var ownWall = new Line2(baseWall.CenterLine);
                    var otherWall = new Line2(intersectedWall.CenterLine);
                    // When this wall's start point is the other wall's end point, the other line
                    // is reversed so both lines start at the shared joint point before their
                    // angles are compared.
                    if (baseWall.CenterLine.p1 == intersectedWall.CenterLine.p2)
                    {
                        otherWall.SwapPoints();
                    }

                    // Turning this wall's line by 90 degrees about its start gives the direction
                    // square to the wall at the left end, which is then matched against the
                    // direction of the joining wall.
                    ownWall.Rotate(ownWall.p1, Util.DegreesToRadians(90));
                    var transform = new Transform3D();
                    var endStudDepth = this.GetWoodDimension(TimberFramePartType.EndStud, false);

                    // Distance of the jack from the axis end along the wall: half a stud depth
                    // plus one stud width. For example, depth 120 and width 60 give 120.
                    var offsetJack = (baseProps.Depth / 2.0) + baseProps.Width;

                    double offsetStud;
                    // Picks the side of the centre line the jack is shifted to. With end stud
                    // depth 160 and stud width 60, offsetStud is 80 - 30 = 50 when the joining
                    // wall runs in the square direction, and -50 otherwise.
                    if (Math.Abs(Util.NormalizeAngle(ownWall.Angle) - Util.NormalizeAngle(otherWall.Angle)) < 1.0E-5)
                    {
                        offsetStud = (endStudDepth / 2) - (baseProps.Width / 2);
                    }
                    else
                    {
                        offsetStud = -endStudDepth / 2 + (baseProps.Width / 2);
                    }

                    // The beam is first rotated 90 degrees about its own origin, then moved, and
                    // only then turned into the wall direction about axis.p1. Changing this order
                    // would rotate the beam about the wrong pivot.
                    transform.Rotate(Vector3.zeroVector, Vector3.unitZ, Util.DegreesToRadians(90));
                    // Only the first field of the first row is checked for an opening at the left
                    // end; with an opening the jack is split into a piece above the header and a
                    // piece below the opening.
                    if (this.timberFieldGrid.Rows[0].GridFields[0] is TimberGridField doorField && doorField.OpeningPoly.PointCount > 0)
                    {
                        // Opening heights come from the opening polygon's Y values and are made
                        // relative to the wall base by subtracting axis.p1.z.
                        var openingTop = doorField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - this.axis.p1.z;
                        var headerDimension = this.GetWoodDimension(TimberFramePartType.Header);
                        var topPlateDimension = this.GetWoodDimension(TimberFramePartType.SolePlate);
                        // The upper piece runs from the top of the header to the underside of the
                        // top plate, taking the SolePlate dimension as the top plate. For example,
                        // height 2500, openingTop 2000, upper distance 10, header 120 and plate 60
                        // give 2500 - 2010 - 120 - 60 = 310.
                        baseProps.Height = this.height - (openingTop + doorField.OpeningDistances.UpperDistance) - headerDimension - topPlateDimension;

                        transform.MoveTo(new Vector3(offsetJack, offsetStud + this.CenterLineOffset, openingTop + doorField.OpeningDistances.UpperDistance + headerDimension) + this.axis.p1);
                        var openingBottom = doorField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - this.axis.p1.z;
                        // The lower piece is only made when the opening bottom lies above the
                        // header dimension plus both plates. Otherwise only the upper piece is
                        // kept, and it is rotated and added at the end of the branch.
                        if (openingBottom > headerDimension + sillPlateHeight + bottomPlateHeight)
                        {
                            // The upper piece is finished and added here so that baseProps.Height
                            // and the transform can be reused for the lower piece.
                            transform.Rotate(this.axis.p1, Vector3.unitZ, -baseWall.CenterLine.Angle);
                            this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProps), transform));
                            // The lower piece stands on the plates and ends below the opening
                            // bottom less its lower distance and a header. For example, opening
                            // bottom 900, lower distance 10, header 120, bottom plate 60 and sill
                            // 60 give 650.
                            baseProps.Height = openingBottom - doorField.OpeningDistances.LowerDistance - headerDimension - bottomPlateHeight - sillPlateHeight;
                            // A fresh transform is needed because the old one already holds the
                            // rotation into the wall direction.
                            transform = new Transform3D();
                            transform.Rotate(Vector3.zeroVector, Vector3.unitZ, Util.DegreesToRadians(90));
                            transform.MoveTo(new Vector3(offsetJack, offsetStud + this.CenterLineOffset, sillPlateHeight + bottomPlateHeight) + this.axis.p1);
                        }
                    }
                    else
                    {
                        // Without an opening the jack keeps the full jackSize and stands directly
                        // on the sill and bottom plates.
                        transform.MoveTo(new Vector3(offsetJack, offsetStud + this.CenterLineOffset, sillPlateHeight + bottomPlateHeight) + this.axis.p1);
                    }

                    // Adds the last piece built: the full-height jack, the lower piece, or the
                    // upper piece when no lower piece was made.
                    transform.Rotate(this.axis.p1, Vector3.unitZ, -baseWall.CenterLine.Angle);
                    this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProps), transform));
                }

                if (interSection.Location == IntersectionLocation.Right && selfProperties?.RightIntersection == IntersectionType.Superior)
                {
                    var intersectedWall = doc.FindBaseObjectByGuid(interSection.WallGuid) as BaseWall;
                    if (intersectedWall == null)
                    {
                        continue;
                    }

                    // The right end accepts the joining wall when any of its timber property sets
                    // is a timber construction.
                    if (!intersectedWall.Properties.OfType<TimberConstructionProperties>().Any(x => x.IsTimberConstruction))
                    {
                        continue;
                    }

                    // For the right end the own line is reversed so that it starts at axis.p2; the
                    // other line is reversed when it ends at that same point, so both start at the
                    // joint.
                    var ownWall = new Line2(baseWall.CenterLine);
                    ownWall.SwapPoints();
                    var otherWall = new Line2(intersectedWall.CenterLine);
                    if (baseWall.CenterLine.p2 == intersectedWall.CenterLine.p2)
                    {
                        otherWall.SwapPoints();
                    }

                    ownWall.Rotate(ownWall.p1, Util.DegreesToRadians(90));
                    var transform = new Transform3D();
                    var endStudDepth = this.GetWoodDimension(TimberFramePartType.EndStud, false);
                    var offsetJack = (baseProps.Depth / 2.0) + baseProps.Width;
                    double offsetStud;
                    // Here the angles are compared as Angle returns them, without NormalizeAngle.
                    if (Math.Abs(ownWall.Angle - otherWall.Angle) < 1.0E-5)
                    {
                        offsetStud = (endStudDepth / 2) - (baseProps.Width / 2);
                    }
                    else
                    {
                        offsetStud = -endStudDepth / 2 + (baseProps.Width / 2);
                    }

                    transform.Rotate(Vector3.zeroVector, Vector3.unitZ, Util.DegreesToRadians(90));
                    // The right end looks at the last field of the first row. When that field is
                    // not a TimberGridField, lastField is null, the lifted comparison null > 0 is
                    // false, and the full-height jack is placed.
                    var lastField = this.timberFieldGrid.Rows[0].GridFields.Last() as TimberGridField;
                    if (lastField?.OpeningPoly.PointCount > 0)
                    {
                        var openingTop = lastField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - this.axis.p2.z;
                        var headerDimension = this.GetWoodDimension(TimberFramePartType.Header);
                        var topPlateDimension = this.GetWoodDimension(TimberFramePartType.SolePlate);
                        baseProps.Height = this.height - (openingTop + lastField.OpeningDistances.UpperDistance) - headerDimension - topPlateDimension;
                        // Mirror of the left end: the X and Y offsets are negated because they are
                        // measured back from axis.p2.
                        transform.MoveTo(new Vector3(-offsetJack, -offsetStud + this.CenterLineOffset, openingTop + lastField.OpeningDistances.UpperDistance + headerDimension) + this.axis.p2);
                        var openingBottom = lastField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - this.axis.p2.z;
                        if (openingBottom > headerDimension + sillPlateHeight + bottomPlateHeight)
                        {
                            // The rotation pivots on axis.p2 so the mirrored offsets turn with the
                            // wall about its right end.
                            transform.Rotate(this.axis.p2, Vector3.unitZ, -baseWall.CenterLine.Angle);
                            this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProps), transform));
                            baseProps.Height = openingBottom - lastField.OpeningDistances.LowerDistance - headerDimension - bottomPlateHeight - sillPlateHeight;
                            transform = new Transform3D();
                            transform.Rotate(Vector3.zeroVector, Vector3.unitZ, Util.DegreesToRadians(90));
                            // On this side the bottom piece, and the full-height jack below, are
                            // raised by dormerBaseElevation on top of both plates. The left end does not add dormerBaseElevation.
                            transform.MoveTo(new Vector3(-offsetJack, -offsetStud + this.CenterLineOffset, sillPlateHeight + bottomPlateHeight + this.dormerBaseElevation) + this.axis.p2);
                        }
                    }
                    else
                    {
                        transform.MoveTo(new Vector3(-offsetJack, -offsetStud + this.CenterLineOffset, sillPlateHeight + bottomPlateHeight + this.dormerBaseElevation) + this.axis.p2);
                    }

                    transform.Rotate(this.axis.p2, Vector3.unitZ, -baseWall.CenterLine.Angle);
                    this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProps), transform));
                }
            }
        }

        /// <summary>
        /// Places the studs of one grid field. The first field (indexRow 0) gets a stud at its left
        /// edge, the last field a left and a right stud, and every other field one stud at its left
        /// edge plus StudOffset. When the first or last field has an opening, the stud beside it is
        /// split into a piece above the header and a piece below the opening. indexRow is compared
        /// with the field count of the first row, so it is the field's position in that row.
        /// </summary>
        private void InsertStud(TimberGridField gridField, double sillPlateHeight, double bottomPlateHeight, double topPlateHeight, int indexRow, List<double> cutSectionHeights)
        {
            // && binds before ||, so the field is skipped when it lies behind an opening with no
            // upper stud start, or when it is narrower than one stud.
            if (gridField.BehindOpeningField && gridField.MinStudPosYUpper < 1.0E-5 || gridField.Width < this.GetWoodDimension(TimberFramePartType.CommonStud))
            {
                return;
            }

            var baseProperties = (BaseWoodenBeamProperties)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)TimberFramePartType.CommonStud).Clone();
            // Full stud length between the plates, for example 2500 - 60 - 60 - 60 = 2320.
            baseProperties.Height = this.height - sillPlateHeight - bottomPlateHeight - topPlateHeight;
            // A positive MinStudPosYUpper shortens the stud by that amount; the middle-field
            // branch raises the stud by the same amount so its top stays under the top plate.
            if (gridField.MinStudPosYUpper > 1.0E-5)
            {
                baseProperties.Height -= gridField.MinStudPosYUpper;
            }

            baseProperties.Width = this.GetWoodDimension(TimberFramePartType.CommonStud);
            baseProperties.Depth = this.GetWoodDimension(TimberFramePartType.CommonStud, false);
            var transform = new Transform3D();

            if (indexRow == 0)
            {
                if (gridField.OpeningPoly.Points.Count > 0)
                {
                    var openingTop = gridField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - this.axis.p1.z;
                    var openingBottom = gridField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - this.axis.p1.z;
                    var headerDimension = this.GetWoodDimension(TimberFramePartType.Header);
                    var topPlateDimension = this.GetWoodDimension(TimberFramePartType.SolePlate);
                    baseProperties.Height = this.height - (openingTop + gridField.OpeningDistances.UpperDistance) - headerDimension - topPlateDimension;
                    var centerX = gridField.Center.x;
                    var width = gridField.Width;
                    // Inside this branch indexRow is 0, so this block always runs.
                    if (indexRow == 0 || indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1)
                    {
                        // The field's end points, inset by half a stud, are turned into world
                        // coordinates to test whether they still lie on the wall axis.
                        var gridFieldLeftEnd = new Vector3(gridField.StudOffset + gridField.Left + (baseProperties.Width / 2.0), 0.0, 0.0) + this.axis.p1;
                        var gridFieldRightEnd = new Vector3(gridField.Right - (baseProperties.Width / 2.0), 0.0, 0.0) + this.axis.p1;
                        gridFieldLeftEnd.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                        gridFieldRightEnd.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                        // When an end lies off the axis segment, its distance to the nearer axis
                        // end corrects the field. Near p1 the centre moves forward by half the
                        // distance and the width shrinks by it; near p2 the centre moves back by
                        // half and the width grows. For example, dist0 40 moves centerX by 20 and
                        // shrinks width by 40.
                        if (!this.axis.OnLineSegment(gridFieldLeftEnd))
                        {
                            var dist0 = gridFieldLeftEnd.GetDistanceTo(this.axis.p1);
                            var dist1 = gridFieldLeftEnd.GetDistanceTo(this.axis.p2);
                            if (dist0 < dist1)
                            {
                                centerX += dist0 / 2;
                                width -= dist0;
                            }
                            else
                            {
                                centerX -= dist1 / 2;
                                width += dist1;
                            }
                        }

                        if (!this.axis.OnLineSegment(gridFieldRightEnd))
                        {
                            var dist0 = gridFieldRightEnd.GetDistanceTo(this.axis.p1);
                            var dist1 = gridFieldRightEnd.GetDistanceTo(this.axis.p2);
                            if (dist0 < dist1)
                            {
                                centerX += dist0 / 2;
                                width -= dist0;
                            }
                            else
                            {
                                centerX -= dist1 / 2;
                                width += dist1;
                            }
                        }
                    }

                    // The upper piece starts one stud width in from the corrected left edge and
                    // begins at the header top, raised by dormerBaseElevation.
                    transform.MoveTo(new Vector3(centerX - (width / 2.0) + baseProperties.Width, this.CenterLineOffset, openingTop + gridField.OpeningDistances.UpperDistance + headerDimension + this.dormerBaseElevation) + this.axis.p1);

                    // A lower piece is only made when some length remains between the plates and
                    // the header dimension below the opening less its lower distance.
                    if (openingBottom - gridField.OpeningDistances.LowerDistance - headerDimension - bottomPlateHeight - sillPlateHeight > 0.0)
                    {
                        transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                        this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), transform));

                        baseProperties.Height = openingBottom - gridField.OpeningDistances.LowerDistance - headerDimension - bottomPlateHeight - sillPlateHeight;
                        transform = new Transform3D();
                        transform.MoveTo(new Vector3(centerX - (width / 2.0) + baseProperties.Width, this.CenterLineOffset, bottomPlateHeight + sillPlateHeight + this.dormerBaseElevation) + this.axis.p1);
                    }
                }
                else
                {
                    // Without an opening the stud is centred half a stud width in from the field's
                    // left edge and stands on the plates.
                    transform.MoveTo(new Vector3(gridField.Center.x - (gridField.Width / 2.0) + (baseProperties.Width / 2.0), this.CenterLineOffset, sillPlateHeight + bottomPlateHeight + this.dormerBaseElevation) + this.axis.p1);
                }
            }
            else if (indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1 && gridField.Width > 0.0)
            {
                // The left stud of the last field is added first in this branch, so it stays even
                // when the method returns early below.
                var leftStudTransform = new Transform3D();
                var spaceBetweenField = 0.0;
                leftStudTransform.MoveTo(new Vector3(gridField.Left + (baseProperties.Width / 2.0) - spaceBetweenField, this.CenterLineOffset, sillPlateHeight + bottomPlateHeight + this.dormerBaseElevation) + this.axis.p1);
                leftStudTransform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), leftStudTransform));
                if (gridField.IsOpeningField && gridField.OpeningPoly is { IsValid: true } && gridField.OpeningPoly.Points.Count > 0)
                {
                    // When the opening reaches within one stud dimension of the field's right
                    // edge, no right stud is placed.
                    if (gridField.OpeningPoly.GetPointMax(Util.AxisType.X).x > gridField.Right - this.StudDimensions.x)
                    {
                        return;
                    }

                    var openingTop = gridField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - this.axis.p1.z;
                    var openingBottom = gridField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - this.axis.p1.z;
                    var headerDimension = this.GetWoodDimension(TimberFramePartType.Header);
                    var topPlateDimension = this.GetWoodDimension(TimberFramePartType.SolePlate);
                    baseProperties.Height = this.height - (openingTop + gridField.OpeningDistances.UpperDistance) - headerDimension - topPlateDimension;
                    var centerX = gridField.Center.x;
                    var width = gridField.Width;
                    // Inside this branch indexRow is the last index, so this block always runs.
                    if (indexRow == 0 || indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1)
                    {
                        var gridFieldLeftEnd = new Vector3(gridField.Center.x - (gridField.Width / 2.0) + (baseProperties.Width / 2.0), 0.0, 0.0) + this.axis.p1;
                        var gridFieldRightEnd = new Vector3(gridField.Center.x + (gridField.Width / 2.0) - (baseProperties.Width / 2.0), 0.0, 0.0) + this.axis.p1;
                        gridFieldLeftEnd.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                        gridFieldRightEnd.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                        if (!this.axis.OnLineSegment(gridFieldLeftEnd))
                        {
                            var dist0 = gridFieldLeftEnd.GetDistanceTo(this.axis.p1);
                            var dist1 = gridFieldLeftEnd.GetDistanceTo(this.axis.p2);
                            if (dist0 < dist1)
                            {
                                centerX += dist0 / 2;
                                width -= dist0;
                            }
                            else
                            {
                                centerX -= dist1 / 2;
                                width += dist1;
                            }
                        }

                        if (!this.axis.OnLineSegment(gridFieldRightEnd))
                        {
                            // For the right end, dist1 is an X difference measured against the
                            // axis turned flat, so it carries a sign; in the else branch the width
                            // grows by it and the centre by half of it.
                            var flatAxis = new Line2(this.axis);
                            flatAxis.Rotate(flatAxis.p1, -this.axis.Angle);
                            var flatRightEnd = new Vector3(gridFieldRightEnd);
                            flatRightEnd.Rotate(new Vector3(flatAxis.p1), Vector3.unitZ, this.axis.Angle);

                            var dist0 = gridFieldRightEnd.GetDistanceTo(this.axis.p1);
                            var dist1 = flatAxis.p2.x - flatRightEnd.x;
                            if (dist0 < dist1)
                            {
                                centerX += dist0 / 2;
                                width -= dist0;
                            }
                            else
                            {
                                centerX += dist1 / 2;
                                width += dist1;
                            }
                        }
                    }

                    // The right stud sits half a stud in from the corrected right edge and is
                    // pulled in further by the opening's lateral distance. It starts at the header
                    // top without dormerBaseElevation.
                    transform.MoveTo(new Vector3(centerX + (width / 2.0) - (baseProperties.Width / 2.0) - gridField.OpeningDistances.LateralDistance, this.CenterLineOffset, openingTop + gridField.OpeningDistances.UpperDistance + headerDimension) + this.axis.p1);
                    if (openingBottom - gridField.OpeningDistances.LowerDistance - headerDimension - bottomPlateHeight - sillPlateHeight > 0.0)
                    {
                        transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                        this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), transform));
                        baseProperties.Height = openingBottom - gridField.OpeningDistances.LowerDistance - headerDimension - bottomPlateHeight - sillPlateHeight;
                        transform = new Transform3D();
                        transform.MoveTo(new Vector3(centerX + (width / 2.0) - (baseProperties.Width / 2.0) - gridField.OpeningDistances.LateralDistance, this.CenterLineOffset, bottomPlateHeight + sillPlateHeight) + this.axis.p1);
                    }
                }
                else
                {
                    // Without an opening the right stud is placed half a stud in from the field's
                    // right edge and stands on the plates.
                    transform.MoveTo(new Vector3(gridField.Center.x + (gridField.Width / 2.0) - (baseProperties.Width / 2.0), this.CenterLineOffset, sillPlateHeight + bottomPlateHeight) + this.axis.p1);
                }
            }
            else
            {
                // Middle fields put their stud at the left edge, moved by half a stud width plus
                // the field's StudOffset.
                var studOffset = baseProperties.Width / 2.0 + gridField.StudOffset;
                // Behind an opening with a raised stud start, the stud moves by a full stud width
                // when IsLastOpeningHigher is set and otherwise stays at the field's left edge.
                if (gridField.BehindOpeningField && gridField.MinStudPosYUpper > 1.0E-5)
                {
                    if (gridField.IsLastOpeningHigher)
                    {
                        studOffset = baseProperties.Width;
                    }
                    else
                    {
                        studOffset = 0;
                    }
                }

                // The stud is raised by MinStudPosYUpper, the same amount taken off its length
                // above.
                transform.MoveTo(new Vector3(gridField.Center.x - (gridField.Width / 2.0) + studOffset, this.CenterLineOffset, sillPlateHeight + bottomPlateHeight + this.dormerBaseElevation + gridField.MinStudPosYUpper) + this.axis.p1);
            }

            // Adds the last piece built in any branch: the single stud, the lower piece, or the
            // upper piece when no lower piece was made.
            transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
            this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), transform));
        }

        /// <summary>
        /// Places the horizontal lintels of an opening field: one above the opening and, when the
        /// opening does not start at the wall's lower level, one below it. Height carries the
        /// lintel length along the wall, and offset its X position.
        /// </summary>
        private void InsertLintel(TimberGridField gridField, BaseWall baseWall, double sillPlateHeight, double bottomPlateHeight, double topPlateHeight, int indexRow)
        {
            var lintelProperties = (BaseWoodenBeamProperties)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)TimberFramePartType.Lintel).Clone();
            lintelProperties.Depth = this.GetWoodDimension(TimberFramePartType.CommonStud, false);
            lintelProperties.Width = this.GetWoodDimension(TimberFramePartType.CommonStud);
            if (gridField.UpperOpeningWidth > 1.0E-5)
            {
                lintelProperties.Height = gridField.UpperOpeningWidth;
            }
            else
            {
                // Without an explicit upper opening width, the lintel spans from half a stud
                // inside the field's left edge to half a stud inside its right edge, and behind an
                // opening the left inset is dropped. For example, Left 0, Right 1000 and stud 60
                // give 940, or 970 behind an opening.
                lintelProperties.Height = gridField.Right - (lintelProperties.Width / 2) - (gridField.Left + (gridField.BehindOpeningField ? 0 : lintelProperties.Width / 2));
            }

            var transform = new Transform3D();
            var offset = gridField.Center.x;
            if (gridField.UpperOpeningWidth > 1.0E-5)
            {
                // With UpperOpeningWidth 800, field width 1000 and stud 60, offset moves by (800 -
                // 1000) / 2 + 30 = -70 from the field centre.
                offset += ((gridField.UpperOpeningWidth - gridField.Width) / 2) + (lintelProperties.Width / 2.0);
            }
            else if (gridField.MinStudPosYUpper > 1.0E-5)
            {
                offset += this.DefaultOpeningDistances.x;
            }

            // For the first and last field, any part that overhangs the wall axis is cut from the
            // lintel length and the offset is moved by half of it.
            if (indexRow == 0 || indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1)
            {
                var gridFieldLeftEnd = new Vector3(gridField.Center.x - (gridField.Width / 2.0) + (lintelProperties.Width / 2.0), 0.0, 0.0) + this.axis.p1;
                var gridFieldRightEnd = new Vector3(gridField.Center.x + (gridField.Width / 2.0) - (lintelProperties.Width / 2.0), 0.0, 0.0) + this.axis.p1;
                gridFieldLeftEnd.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                gridFieldRightEnd.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                if (!this.axis.OnLineSegment(gridFieldLeftEnd))
                {
                    var dist0 = gridFieldLeftEnd.GetDistanceTo(this.axis.p1);
                    var dist1 = gridFieldLeftEnd.GetDistanceTo(this.axis.p2);
                    if (dist0 < dist1)
                    {
                        lintelProperties.Height -= dist0;
                        offset += (dist0 / 2) - (lintelProperties.Width / 2);
                    }
                    else
                    {
                        lintelProperties.Height -= dist1;
                        offset -= dist1 / 2;
                    }
                }

                if (!this.axis.OnLineSegment(gridFieldRightEnd))
                {
                    var dist0 = gridFieldRightEnd.GetDistanceTo(this.axis.p1);
                    var dist1 = gridFieldRightEnd.GetDistanceTo(this.axis.p2);
                    if (dist0 < dist1)
                    {
                        lintelProperties.Height -= dist0;
                        offset += dist0 / 2;
                    }
                    else
                    {
                        lintelProperties.Height -= dist1;
                        offset -= dist1 / 2;
                    }
                }
            }

            // Skipped under the same condition that makes InsertStud skip the field: behind an
            // opening with no upper stud start.
            if (!(gridField.BehindOpeningField && gridField.MinStudPosYUpper < 1.0E-5))
            {
                // The upper lintel sits on top of the opening plus its upper distance, measured
                // from the wall's lower level. When useUserDefinedOffsets is set, and the field is not behind an
                // opening, it is shifted by half a stud.
                transform.MoveTo(new Vector3(offset + (this.useUserDefinedOffsets && !gridField.BehindOpeningField ? this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0 : 0.0), this.CenterLineOffset, gridField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - baseWall.LowerLevel + gridField.OpeningDistances.UpperDistance) + this.axis.p1);
                transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(lintelProperties), transform));
            }

            // The lower lintel is left out when the opening bottom is at the wall's lower level,
            // within 1.0E-06.
            if (Math.Abs(gridField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - baseWall.LowerLevel) > 1.0E-06)
            {
                if (!gridField.BehindOpeningField || !(gridField.MinStudPosYLower < 1.0E-5))
                {
                    // The lower lintel recomputes offset and length from the field, so the end
                    // trimming above applies only to the upper lintel.
                    offset = gridField.Center.x;
                    if (gridField.LowerOpeningWidth > 1.0E-5)
                    {
                        offset += ((gridField.LowerOpeningWidth - gridField.Width) / 2.0) + (lintelProperties.Width / 2.0);
                    }
                    else if (gridField.MinStudPosYLower > 1.0E-5)
                    {
                        offset += this.DefaultOpeningDistances.x;
                    }

                    if (gridField.LowerOpeningWidth > 1.0E-5)
                    {
                        lintelProperties.Height = gridField.LowerOpeningWidth;
                    }
                    else
                    {
                        lintelProperties.Height = gridField.Right - (lintelProperties.Width / 2) - (gridField.Left + (gridField.BehindOpeningField ? 0 : lintelProperties.Width / 2));
                    }

                    transform = new Transform3D();
                    // The lower lintel is always shifted by half a stud. Its Z is the opening
                    // bottom above the lower level, less the lower distance and one lintel Width.
                    transform.MoveTo(new Vector3(offset + (this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0), this.CenterLineOffset, gridField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - baseWall.LowerLevel - gridField.OpeningDistances.LowerDistance - lintelProperties.Width) + this.axis.p1);
                    transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                    this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(lintelProperties), transform));
                }
            }
        }

        /// <summary>
        /// For each X position in SpacingStuds, places one stud from the top of the upper lintel to
        /// the top plate and, where there is room, one from the plates up to the lower lintel.
        /// </summary>
        private void InsertSpacingStuds(TimberGridField gridField, BaseWall baseWall, double sillPlateHeight, double bottomPlateHeight, double topPlateHeight)
        {
            foreach (double spacingStud in gridField.SpacingStuds)
            {
                // Each spacing stud starts from its own clone of the CommonStud properties.
                var baseProperties = (BaseWoodenBeamProperties)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)TimberFramePartType.CommonStud).Clone();
                // The upper piece starts one stud dimension above the opening top plus its upper
                // distance, which is the top of the upper lintel. It ends height minus the top plate
                // height above the lower level.
                var pieceHeight = this.height - topPlateHeight - (gridField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - baseWall.LowerLevel + gridField.OpeningDistances.UpperDistance + this.GetWoodDimension(TimberFramePartType.CommonStud));

                baseProperties.Height = pieceHeight;
                baseProperties.Depth = this.GetWoodDimension(TimberFramePartType.CommonStud, false);
                baseProperties.Width = this.GetWoodDimension(TimberFramePartType.CommonStud);
                var transform = new Transform3D();
                // The stud's X is the listed position minus half a stud. Its Z is one stud
                // dimension above the opening top plus upper distance, the same start height used
                // for pieceHeight.
                transform.MoveTo(new Vector3(spacingStud - (this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0), this.CenterLineOffset, gridField.OpeningPoly.GetPointMax(Util.AxisType.Y).y - baseWall.LowerLevel + gridField.OpeningDistances.UpperDistance + baseProperties.Width) + this.axis.p1);
                transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), transform));

                // There is no lower piece when the opening's minimum Y is at or below the wall's
                // lower level.
                if (gridField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - baseWall.LowerLevel <= 0.0)
                {
                    continue;
                }

                // The lower piece ends below the lower lintel. For example, opening bottom 900
                // above the lower level, lower distance 10, StudDimensions.x 60, sill 60 and
                // bottom plate 60 give 710; a result of zero or less places no piece.
                pieceHeight = gridField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - baseWall.LowerLevel - gridField.OpeningDistances.LowerDistance - this.StudDimensions.x - sillPlateHeight - bottomPlateHeight;
                if (pieceHeight <= 0.0)
                {
                    continue;
                }

                baseProperties.Height = pieceHeight;
                baseProperties.Depth = this.GetWoodDimension(TimberFramePartType.CommonStud, false);
                baseProperties.Width = this.GetWoodDimension(TimberFramePartType.CommonStud);
                transform = new Transform3D();
                transform.MoveTo(new Vector3(spacingStud - (this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0), this.CenterLineOffset, sillPlateHeight + bottomPlateHeight) + this.axis.p1);
                transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), transform));
            }
        }

        /// <summary>
        /// Places a horizontal gable-end member for one grid field of the gable area. Walls with height
        /// below 2 get none.
        /// </summary>
        private void InsertGableRoofStud(TimberGridField gridField, int indexRow)
        {
            if (this.height < 2.0)
            {
                return;
            }

            var baseProperties = (BaseWoodenBeamProperties)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)TimberFramePartType.GableEndStud).Clone();
            baseProperties.Width = this.GetWoodDimension(TimberFramePartType.GableEndStud);
            // The last field's member is shorter by two stud dimensions and the others by one.
            // With field width 625 and stud 60, that is 505 for the last field and 565 otherwise.
            baseProperties.Height = indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1 ? gridField.Width - (this.GetWoodDimension(TimberFramePartType.CommonStud) * 2) : gridField.Width - this.GetWoodDimension(TimberFramePartType.CommonStud);
            baseProperties.Depth = this.GetWoodDimension(TimberFramePartType.GableEndStud, false);
            var transform = new Transform3D();
            // Even fields put the member half its width above the field centre and odd fields half
            // its width below, so neighbouring members alternate in height.
            if (indexRow % 2 == 0)
            {
                // The first field always moves by half a stud, even when it is also the last
                // field; other even fields and all odd fields move by half a stud unless they are
                // the last.
                if (indexRow == 0)
                {
                    transform.MoveTo(new Vector3(gridField.Center.x + (this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0), this.CenterLineOffset, gridField.Center.y + (baseProperties.Width / 2.0)) + this.axis.p1);
                }
                else
                {
                    transform.MoveTo(new Vector3(gridField.Center.x + (indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1 ? 0 : this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0), this.CenterLineOffset, gridField.Center.y + (baseProperties.Width / 2.0)) + this.axis.p1);
                }
            }
            else
            {
                transform.MoveTo(new Vector3(gridField.Center.x + (indexRow == this.timberFieldGrid.Rows[0].GridFields.Count - 1 ? 0 : this.GetWoodDimension(TimberFramePartType.CommonStud) / 2.0), this.CenterLineOffset, gridField.Center.y - (baseProperties.Width / 2.0)) + this.axis.p1);
            }

            // Turned about axis.p1 into the wall direction only after it is moved into place.
            transform.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
            this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(baseProperties), transform));
        }

        #endregion
    }
}
