/*
 * Lays out one horizontal row of stud fields along a wall axis and fits them around the wall's
 * openings and any dormer cut-out. When the wall has child openings, AdaptOpeningsToWallInnerPoly
 * runs first. It may add a dormer field to differingSpacingList, syncs openingList with the child
 * openings by guid, and rebuilds openingGrid row 0 and previewLines.
 * TransformStudGridsByOpeningFields then copies openingGrid row 0 and walks a running x position
 * along axis, appending fields to timberFieldGrid row 0. Both methods share the class state axis,
 * height, Spacing, openingGrid, openingList and differingSpacingList, so openingGrid must be
 * rebuilt before the walk reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.PlugIns.TimberConstruction.Grid;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyMath.Collections;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyUtil;
using Cad.CyAEC.Model;
using FenviVan.BatiAEC.Elements.Beams;
using FenviVan.BatiAEC.Elements.Roof;

namespace Cad.PlugIns.TimberConstruction
{
    public partial class TimberConstructionProperties
    {
        /// <summary>
        /// Lays stud fields along the wall axis in row 0 of timberFieldGrid, merging opening fields from openingGrid row
        /// 0 and filling the gaps with fields of width Spacing. runPos is the running x position
        /// from the wall start; each pass of the outer loop appends at least one field and advances
        /// it.
        /// </summary>
        private void TransformStudGridsByOpeningFields(double lowerHeight, double secondLowerHeight, double upperHeight, double studWidth)
        {
            BaseWall baseWall = Parent as BaseWall;
            // Takes the face polygons of side index 0 when WallSides[0] is the outside side,
            // otherwise of side index 2; its lowest z gives the base elevation below.
            var baseWallOutsideSidePoly = baseWall.GetWallSideFacePolys(baseWall.WallSides[0].IsOutside() ? 0 : 2, 0, false);
            // The lowest z of the outside face, made story-relative on the next line, is how far
            // the wall bottom sits above its story level.
            double dormerWallBaseElevation  = baseWallOutsideSidePoly.GetBBox().min.z;
            dormerWallBaseElevation -= ((AECModelNode)baseWall.ParentStory).Level;
            // For walls that are not dormer walls the offset is forced to 0, so every later height
            // and z value uses the plain wall height.
            if(!baseWall.IsDormerWall) dormerWallBaseElevation = 0;
            bool hasOpenings = baseWall?.Children.OfType<BaseOpening>().FirstOrDefault() != null;
            if(hasOpenings)
            {
                // Rebuilds openingGrid from the current openings and any dormer cut-out before fields are
                // laid, so the opening list below reflects the wall as it is now.
                AdaptOpeningsToWallInnerPoly(baseWall, dormerWallBaseElevation);
            }

            // Local copy of the opening fields: entries are removed as they are consumed, so
            // openingGrid itself is left untouched.
            List <TimberGridField> openingFields             = new List<TimberGridField>();
            if (openingGrid.Rows.Count > 0)
            {
                foreach(var gridField in openingGrid.Rows[0].GridFields) openingFields.Add(gridField as TimberGridField);
            }

            // Vertical centre of the stud zone: half the usable wall height plus half the lower
            // plates minus half the upper plates. For example height 2.5, lowerHeight 0.06,
            // secondLowerHeight 0, upperHeight 0.12 and no dormer offset gives 1.25 + 0.03 - 0.06
            // = 1.22.
            double fieldBottom                              = ((height - dormerWallBaseElevation) / 2) + lowerHeight / 2 + secondLowerHeight / 2 - upperHeight / 2;
            // Clear height between the plates. With height 2.5, lowerHeight 0.06,
            // secondLowerHeight 0, upperHeight 0.12 and no dormer offset it is 2.32.
            double fieldHeight                              = height - dormerWallBaseElevation - lowerHeight - secondLowerHeight - upperHeight;
            // This is the same list object as timberFieldGrid.Rows[0].GridFields, so adds through
            // either name show up in both. The method appends to whatever row 0 already holds, but
            // runPos still starts at 0.
            List<BaseGridField> gridFields                  = timberFieldGrid.Rows[0].GridFields;
            double runPos = 0;
            Vector3 fieldCenter                             = null;
            double insideSpacingFields                      = 0;
            double fieldsWidthCurState                      = 0;
            // Gap between the right edge of the last laid field and the wall end. It starts at the
            // full length for an empty row and is refreshed at the top of each outer pass.
            double distanceToSubRightWall                   = axis.Length;

            // Each pass first consumes any opening that overlaps the current spacing window, then
            // lays one regular field. The loop ends once runPos reaches axis.Length.
            while (runPos < axis.Length)
            {
                // Measured before this pass adds anything, so the right-wall check further down
                // sees the state left by the previous pass.
                if (gridFields.Count > 0) distanceToSubRightWall = axis.Length - (gridFields[gridFields.Count - 1].Center.x + gridFields[gridFields.Count - 1].Width / 2);
                for (int j = 0; j < openingFields.Count; j++)
                {
                    // The first remaining opening is always read, and consumed openings are
                    // removed, so the list is worked through front to back in the x order that
                    // openingGrid was sorted in.
                    TimberGridField nextOpening      = openingFields[0];
                    double openingLeft      = nextOpening.Center.x - nextOpening.Width / 2;
                    double openingRight     = nextOpening.Center.x + nextOpening.Width / 2;

                    // The opening is taken when it overlaps the next spacing window [runPos,
                    // runPos + Spacing]. It is also taken when it lies entirely inside the window
                    // of the last regular field, which starts at insideSpacingFields.
                    if(runPos + Spacing > openingLeft && runPos < openingRight || (insideSpacingFields < openingLeft && insideSpacingFields + Spacing > openingRight))
                    {
                        double openingWidth             = openingRight - openingLeft;
                        // At the wall start (runPos near 0) the opening field starts at the
                        // opening's own left edge. Later it starts at runPos, so it closes the gap
                        // left by the previous field.
                        double openingFieldLeft       = runPos > 0.00001 ? runPos : openingLeft;
                        // A separate leading field is laid only when the opening starts at or
                        // after the wall start and more than one stud width past runPos. A smaller
                        // gap is absorbed into the opening field.
                        if (openingLeft > -0.00001 && openingLeft - runPos > studWidth)
                        {
                            // Ends half a stud before the opening. For example, runPos 1.25,
                            // openingLeft 1.6 and studWidth 0.06 give width 0.32, centre 1.41, and
                            // an opening field starting at 1.57.
                            double leadingFieldWidth = openingLeft - runPos - studWidth / 2;
                            fieldCenter = new Vector3(runPos + leadingFieldWidth / 2, fieldBottom, dormerWallBaseElevation);
                            gridFields.Add(new TimberGridField(leadingFieldWidth, fieldHeight, fieldCenter, timberFieldGrid.Rows[0].GridFields.Count, 0, defaultOpeningDistances));
                            openingFieldLeft = fieldCenter.x + leadingFieldWidth / 2;
                        }
                        fieldCenter                 = new Vector3(openingFieldLeft + (openingWidth / 2), fieldBottom,  dormerWallBaseElevation);
                        TimberGridField openingField    = new TimberGridField(openingWidth, fieldHeight, fieldCenter, timberFieldGrid.Rows[0].GridFields.Count, 0, defaultOpeningDistances);
                        openingField.IsOpeningField     = true;
                        openingField.OpeningPoly.CopyValuesFrom(nextOpening.OpeningPoly);

                        // Left edge of the opening field, used with openingWidth as the span that
                        // the spacing studs below must cover.
                        double referencePos              = fieldCenter.x - openingWidth / 2;

                        // Keeps the regular stud rhythm through the opening: studs sit half a stud
                        // before each multiple of Spacing from runPos, until the next step would
                        // pass the field's right edge plus 1.5 stud widths.
                        for (; runPos + Spacing < referencePos + openingWidth + studWidth + studWidth/2; runPos += Spacing)
                        {
                            var studPos = runPos + Spacing - (studWidth / 2);
                            // Once a stud would fall past the field's right edge minus half a
                            // stud, it is snapped to that edge and runPos is moved to the edge.
                            // For example, with the field spanning 1.57 to 2.47, Spacing 0.625 and
                            // runPos 1.875, studPos 2.47 snaps to 2.44 and runPos becomes 2.47.
                            if (studPos > referencePos + openingWidth - studWidth / 2)
                            {
                                studPos = fieldCenter.x + openingWidth / 2 - studWidth / 2;
                                runPos = studPos + studWidth / 2;
                                // If less than a stud width would remain to the wall end, the
                                // closing stud goes flush with the wall end at axis.Length minus
                                // half a stud instead.
                                if (axis.Length < runPos + studWidth)
                                {
                                    openingField.SpacingStuds.Add(axis.Length - studWidth / 2);
                                    break;
                                }
                                openingField.SpacingStuds.Add(studPos);
                                break;
                            }
                            openingField.SpacingStuds.Add(studPos);
                        }

                        // The last stud position anchors the filler width below. With no studs,
                        // runPos is used instead.
                        if (openingField.SpacingStuds.Count > 0) referencePos = openingField.SpacingStuds.Last();
                        else referencePos = runPos;

                        // The consumed entry leaves the local list. j is stepped back so the for
                        // loop keeps reading the shortened list.
                        openingFields.Remove(openingFields[j--]);
                        timberFieldGrid.Rows[0].GridFields.Add(openingField);
                        // An opening that ran to the wall end stops this pass without laying a
                        // filler field.
                        if (runPos >= axis.Length) break;

                        // A filler field is laid only when the opening field ends more than a stud
                        // width before the wall end.
                        if (fieldCenter.x + openingField.Width / 2 < axis.Length - studWidth)
                        {
                            double rightSideOpeningBorder = openingField.Center.x + openingWidth / 2;
                            // The filler completes the current spacing cycle measured from the
                            // last stud. For example, right edge 2.47, last stud 2.44 and Spacing
                            // 0.625 give 0.595.
                            double spacingToRemainingArea = Spacing - (rightSideOpeningBorder - referencePos);
                            foreach (TimberGridField field in openingFields)
                            {
                                double currLeftBorder = field.Center.x - field.Width / 2;
                                // The filler is cut back so it ends at the left edge of any
                                // remaining opening that starts inside it. A next opening at 2.8
                                // would shrink 0.595 to 0.33.
                                if (currLeftBorder < rightSideOpeningBorder + spacingToRemainingArea)
                                {
                                    spacingToRemainingArea = currLeftBorder - rightSideOpeningBorder;
                                }
                            }
                            fieldCenter = new Vector3(openingField.Center.x + openingField.Width / 2 + spacingToRemainingArea / 2, fieldBottom, dormerWallBaseElevation);
                            timberFieldGrid.Rows[0].GridFields.Add(new TimberGridField(spacingToRemainingArea , fieldHeight, fieldCenter, timberFieldGrid.Rows[0].GridFields.Count, 0, defaultOpeningDistances));
                        }
                        // Resumes at the right edge of whatever field was appended last, whether
                        // that is the filler or the opening field.
                        runPos = gridFields[gridFields.Count - 1].Center.x + gridFields[gridFields.Count - 1].Width / 2;
                    }
                }
                // An opening that reached the wall end ends the fields too.
                if (runPos >= axis.Length) break;
                // Thickness of a truss block, which the right-end clearance check below reserves
                // room for along with two studs.
                double trussBlockHeight = GetWoodDimension(TimberFramePartType.TrussBlock, false);
                // At a superior right intersection the last field is shrunk when the gap to the
                // wall end is less than two studs plus a truss block. Its left edge stays fixed,
                // its centre moves by half the shortfall and runPos moves back by the whole
                // shortfall.
                if (distanceToSubRightWall < studWidth * 2 + trussBlockHeight && RightIntersection == IntersectionType.Superior)
                {
                    double diff = studWidth * 2 + trussBlockHeight - distanceToSubRightWall;
                    if (gridFields.Count > 0)
                    {
                        gridFields[gridFields.Count - 1].Center.x -= diff / 2;
                        gridFields[gridFields.Count - 1].Width -= diff;
                        gridFields[gridFields.Count - 1].GrossWidth -= diff;
                        runPos -= diff;
                    }
                }
                // A regular field is one Spacing wide unless that would pass the wall end, in
                // which case it takes only the remainder. For example, runPos 2.5 on a 3.0 wall
                // with Spacing 0.625 gives 0.5.
                double currentFieldSpacing  = runPos + Spacing < axis.Length ? Spacing : axis.Length - runPos;
                fieldCenter                 = new Vector3(runPos + currentFieldSpacing / 2, fieldBottom,  dormerWallBaseElevation);
                // Left edge of a full-Spacing window around this field's centre. It feeds the
                // intersection check here and the containment test for openings on the next pass.
                insideSpacingFields         = fieldCenter.x - Spacing / 2;

                // When a field boundary falls within one stud width of a thin-wall position in intersectionDistances,
                // the previous field is stretched or shrunk so the boundary sits one stud before
                // that position.
                foreach (double intersectionDistance in intersectionDistances)
                {
                    // The check is made only against the left edge, and any number of positions in
                    // intersectionDistances can match in one pass.
                    double diff = intersectionDistance - insideSpacingFields;
                    if (Util.Abs(diff) < studWidth)
                    {
                        // The shift puts the boundary one stud before the intersection. Left edge
                        // 1.25, intersection 1.27 and studWidth 0.06 give diff -0.04.
                        diff            = intersectionDistance - studWidth - insideSpacingFields;
                        int lastFieldIndex  = gridFields.Count - 1;
                        // The adjusted field is the one at index Count - 2, not the last one. Its
                        // left edge stays put, it changes width by diff, and the new field's
                        // centre moves by the full diff.
                        if(lastFieldIndex > 0)
                        {
                            timberFieldGrid.Rows[0].GridFields[lastFieldIndex - 1].Center.x  +=  diff / 2;
                            timberFieldGrid.Rows[0].GridFields[lastFieldIndex - 1].Width     +=  diff;
                            timberFieldGrid.Rows[0].GridFields[lastFieldIndex - 1].GrossWidth+=  diff;
                            fieldsWidthCurState     -= diff;
                            fieldCenter.x           += diff;
                        }
                    }
                }

                timberFieldGrid.Rows[0].GridFields.Add(new TimberGridField(currentFieldSpacing, fieldHeight, fieldCenter, timberFieldGrid.Rows[0].GridFields.Count, 0, defaultOpeningDistances));
                runPos += currentFieldSpacing;
                // Negative when runPos has gone past the wall end by more than the 0.00001
                // tolerance.
                double runningPosDiff = axis.Length - runPos;
                if (runningPosDiff < -0.00001)
                {
                    // The extra end field is one Spacing minus the overshoot and one stud. It is
                    // never narrower than one stud width, and any shortfall is taken from the
                    // previous field.
                    double lastFieldWidth          = Spacing + runningPosDiff - studWidth;
                    if(lastFieldWidth < studWidth)
                    {
                        double diff                 = studWidth - lastFieldWidth;
                        gridFields[gridFields.Count - 1].Center.x   -= diff / 2;
                        gridFields[gridFields.Count - 1].Width      -= diff;
                        gridFields[gridFields.Count - 1].GrossWidth -= diff;
                        lastFieldWidth = studWidth;
                    }
                    timberFieldGrid.Rows[0].GridFields.Add(new TimberGridField(lastFieldWidth, fieldHeight, fieldCenter, timberFieldGrid.Rows[0].GridFields.Count, 0, defaultOpeningDistances));
                }
            }
        }

        /// <summary>
        /// Syncs the opening data for a wall: adds a dormer opening field where a vertical roof
        /// crease meets a purlin, matches the openingList entries to the child openings, rebuilds openingGrid row 0
        /// as opening fields sorted by x, and marks neighbouring openings that touch.
        /// </summary>
        private void AdaptOpeningsToWallInnerPoly(BaseWall basewall, double dormerWallBaseElevation)
        {
            // The wall's own document is used, or the active document when the wall reference is
            // null. Purlins are looked up in it.
            Document doc                        = basewall?.Document ?? Cad.CyCore.Application.ActiveDocument;
            BaseRoof roof                       = FindRoofForWall(basewall);

            if (roof != null)
            {
                // Once one dormer field has been made, every nested loop stops, so at most one
                // dormer field is added per call.
                bool closedForDormer = false;
                List <BaseRoofSection> roofSections = roof.Children.OfType<BaseRoofSection>().ToList();
                for (int i = 0; i < roofSections.Count; i++)
                {
                    if(closedForDormer) break;
                    var roofSection = roofSections[i];
                    var roofSectionProps = roofSection.Properties[0] as RoofSectionProperties;
                    if (roofSectionProps != null)
                    {
                        Line3 referenceEdge = roofSectionProps.Data.ReferenceEdge;
                        Vector2 edgeStart    = new Vector2(referenceEdge.p1);
                        Vector2 edgeEnd    = new Vector2(referenceEdge.p2);

                        Vector2 wallStart = new Vector2(basewall.CenterLine.p1);
                        Vector2 wallEnd   = new Vector2(basewall.CenterLine.p2);
                        // A roof section applies only if its reference edge is parallel to the
                        // wall centre line and an end point lies within 1.5 of a wall end point in
                        // plan.
                        if (referenceEdge.IsParallelTo(basewall.CenterLine))
                        {
                            if (wallStart.NearEqual(edgeStart, 1.5) || wallStart.NearEqual(edgeEnd, 1.5) || wallEnd.NearEqual(edgeStart, 1.5) || wallEnd.NearEqual(edgeEnd, 1.5))
                            {
                                foreach (var roofCrease in roofSection.Children.OfType <BaseRoofCrease>())
                                {
                                    if(closedForDormer) break;
                                    // Only a crease whose pitch is a right angle (π/2 within
                                    // 0.00001), that is a vertical crease, can mark a dormer side.
                                    if (Math.Abs(roofCrease.CreaseProperties.Data.Pitch - Math.PI / 2.0) < 0.00001)
                                    {
                                        foreach (var purlin in doc.FindBaseObjectsByType<BeamPurlin>(false).Where(o => true))
                                        {
                                            if(closedForDormer) break;
                                            // Faces pointing along negative z form the purlin
                                            // underside. Only its first face's first contour is
                                            // used.
                                            Poly3ExList purlinUndersides = purlin.Solids[0].FacesPolys().GetPolys(Vector3.negativeUnitZ);
                                            if (purlinUndersides.Count > 0)
                                            {
                                                // The purlin matters only when the wall top (level
                                                // plus height) reaches the lowest point of that
                                                // underside.
                                                if (basewall.Level + basewall.Height >= purlinUndersides[0].Contours[0].GetPointMin(Util.AxisType.Z).z)
                                                {
                                                    Vector2List wallPoints = GetRoundedVector2List(basewall.InnerPoly.Points);
                                                    Vector3List purlinPoints = GetRoundedVector3List(purlinUndersides[0].Contours[0].Points);
                                                    // Both point lists are rounded before the wall inner
                                                    // polygon and the purlin underside are intersected.
                                                    // An empty result means the purlin does not cut the
                                                    // wall.
                                                    Poly2 opening = IntersectContours(wallPoints, purlinPoints);
                                                    if (opening.Points.Count > 0)
                                                    {
                                                        //adapt dormerField

                                                        Vector3 fieldCenter = null;
                                                        // Rotates into wall-local axes so x runs along axis.
                                                        opening.Rotate(new Vector2(axis.p1), -axis.Angle);
                                                        // Width and left edge come from points 0 and 2 only,
                                                        // taken as opposite corners, whichever of them has
                                                        // the smaller x.
                                                        double openingWidth = Math.Abs(opening.Points[2].x - opening.Points[0].x);
                                                        Vector3 fieldBottomLeftPoint = new Vector3(Math.Abs(opening.Points[2].x - axis.p1.x), 0, dormerWallBaseElevation);
                                                        if (opening.Points[2].x < opening.Points[0].x) fieldBottomLeftPoint.x = opening.Points[2].x - axis.p1.x;
                                                        else fieldBottomLeftPoint.x = opening.Points[0].x - axis.p1.x;
                                                        fieldCenter = new Vector3(fieldBottomLeftPoint.x + openingWidth / 2, 0, dormerWallBaseElevation);

                                                        // One truss block thickness is added to the dormer
                                                        // field width.
                                                        openingWidth += GetWoodDimension(TimberFramePartType.TrussBlock, true);

                                                        // differingSpacingList persists between calls, so a
                                                        // dormer field at the same centre from an earlier
                                                        // call is replaced rather than duplicated.
                                                        TimberGridField oldDormerField = differingSpacingList.FirstOrDefault(f => f.Center.IsNearEqual(fieldCenter));
                                                        if (oldDormerField != null) differingSpacingList.Remove(oldDormerField);
                                                        // The dormer field spans the full wall height, has
                                                        // index 0 and an empty opening polygon, and is later
                                                        // merged into openingGrid row 0 with state User.
                                                        TimberGridField dormerField = new TimberGridField(openingWidth, basewall.Height, fieldCenter, 0, 0, defaultOpeningDistances);
                                                        dormerField.IsOpeningField = true;
                                                        dormerField.OpeningPoly = new Poly2();
                                                        dormerField.OpeningDistances = new OpeningDistance(DefaultOpeningDistances);
                                                        differingSpacingList.Add(dormerField);
                                                        closedForDormer = true;
                                                    }
                                                }

                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            // openingList keeps one entry per child opening, matched by guid; stale entries are dropped and
            // new ones added with default distances.
            var childOpenings = basewall.Children.OfType<BaseOpening>().ToList();
            List<TimberGridField> staleFields  = new List<TimberGridField>();
            foreach (var openingField in openingList)
            {
                if(childOpenings.FirstOrDefault(o => o.ObjectGuid == openingField.OpeningGuid) == null)
                {
                    staleFields.Add(openingField);
                }
            }
            foreach (var staleField in staleFields) openingList.Remove(staleField);

            foreach (BaseOpening baseOpening in childOpenings)
            {
                if(openingList.FirstOrDefault(o => o.OpeningGuid == baseOpening.ObjectGuid) == null)
                {
                    // Placeholder entries have zero size and default opening distances; they only
                    // carry the guid and the distances the user may later edit.
                    TimberGridField newField = new TimberGridField(0, 0, new Vector3(), 0, 0, defaultOpeningDistances);
                    newField.OpeningGuid = baseOpening.ObjectGuid;
                    openingList.Add(newField);
                }
            }

            // previewLines collects the wall spans outside the openings that sit at the wall base, and is
            // rebuilt on every call.
            previewLines.Clear();

            // openingGrid is rebuilt from scratch on every call: it is left without rows when
            // there are no child openings, apart from the dormer fields added below.
            openingGrid.Rows.Clear();
            if (childOpenings.Count > 0)
            {
                // The grid's left border is the x of the axis start and its top border is the wall
                // height.
                openingGrid.BorderLeft = axis.p1.x;
                openingGrid.BorderTop = height;
                openingGrid.Rows.Clear();
                openingGrid.Rows.Add(new GridRowBase(GridOrientation.Horizontal, basewall, 0, height));

                var gridFields = openingGrid.Rows[0].GridFields;

                for (int i = 0; i < childOpenings.Count; i++)
                {
                    var opening = childOpenings[i];
                    // Projects the opening origin onto the ground plane. Its planar distance from
                    // axis.p1 becomes the wall-local x, the origin z becomes y, and the dormer
                    // offset becomes z.
                    Vector3 openingPointInWall = new Vector3(new Vector2(opening.Transformation.Matrix.Origin), 0);
                    Vector3 openingTransInnerWallVector = new Vector3((new Vector3(new Vector2(axis.p1), 0)).GetDistanceTo(openingPointInWall), opening.Transformation.Matrix.Origin.z, dormerWallBaseElevation);
                    // Openings without a user-specified contour are skipped entirely, so they get
                    // no opening field and no preview line.
                    Poly2 openingPoly = opening.GetOpeningPoly2(BaseOpening.OpeningContourType.UserSpecified);
                    if (openingPoly != null)
                    {
                        var tf = openingList.FirstOrDefault(open => open.OpeningGuid == opening.ObjectGuid);
                        double grossWidth;
                        double dstLatOpen, dstUpOpen, dstLowOpen;
                        if (tf != null)
                        {
                            // The gross field covers the opening plus the lateral distance on both
                            // sides plus one truss block. For example, width 1.0, lateral 0.1 and
                            // a block of 0.08 give 1.28.
                            grossWidth = opening.Width + tf.OpeningDistances.LateralDistance * 2 + GetWoodDimension(TimberFramePartType.TrussBlock, true);
                            dstLatOpen = tf.OpeningDistances.LateralDistance;
                            dstUpOpen = tf.OpeningDistances.UpperDistance;
                            dstLowOpen = tf.OpeningDistances.LowerDistance;
                        }
                        else
                        {
                            // An opening with no matching entry gets a fresh default entry here,
                            // without a guid, and its default distances are used.
                            TimberGridField newField = new TimberGridField(0, 0, new Vector3(0, 0, dormerWallBaseElevation), 0, 0, defaultOpeningDistances);
                            openingList.Add(newField);
                            grossWidth = opening.Width + newField.OpeningDistances.LateralDistance * 2 + GetWoodDimension(TimberFramePartType.TrussBlock, true);
                            dstLatOpen = newField.OpeningDistances.LateralDistance;
                            dstUpOpen = newField.OpeningDistances.UpperDistance;
                            dstLowOpen = newField.OpeningDistances.LowerDistance;
                        }

                        TimberGridField grossField = new TimberGridField(grossWidth, opening.Height, openingTransInnerWallVector, i, 0, defaultOpeningDistances);

                        // Moves the opening contour into wall-local coordinates (x along axis, y
                        // as elevation), the frame used by the stud walk and the neighbour checks
                        // below.
                        openingPoly.Translate(openingTransInnerWallVector.x, openingTransInnerWallVector.y);

                        // State User and the stored guid and polygon mark this as an opening
                        // field. It keeps the user's distances, not the defaults passed to the
                        // constructor.
                        grossField.State = FieldState.User;
                        grossField.IsOpeningField = true;
                        grossField.OpeningGuid = opening.ObjectGuid;
                        grossField.OpeningPoly = new Poly2(openingPoly);
                        grossField.OpeningDistances.LateralDistance = dstLatOpen;
                        grossField.OpeningDistances.LowerDistance = dstLowOpen;
                        grossField.OpeningDistances.UpperDistance = dstUpOpen;
                        gridFields.Add(grossField);
                        // Sorting after every add keeps row 0 ordered by centre x, which the stud
                        // walk relies on when it always reads the first remaining opening.
                        gridFields.Sort((f1, f2) => { return f1.Center.x.CompareTo(f2.Center.x); });

                        if (Math.Abs(openingPoly.GetPointMin(Util.AxisType.Y).y - axis.p1.z) < 0.00001)
                        {
                            Line2 previewLine = new Line2();
                            // Each preview line packs data into its points. p2 holds the current
                            // opening span as (start, end), widened by the lateral distance. p1
                            // starts as the previous p2, or (0, 0), and p1.x is then set to the
                            // previous span end, so p1.x to p2.x is the free wall stretch before
                            // this opening.
                            previewLine.p1 = previewLines.Count > 0 ? new Vector2(previewLines[previewLines.Count - 1].p2) : new Vector2(0,0);
                            previewLine.p1.x = previewLine.p1.y;
                            previewLine.p2 = new Vector2(openingPoly.GetPointMin(Util.AxisType.X).x - dstLatOpen, openingPoly.GetPointMax(Util.AxisType.X).x + dstLatOpen);
                            previewLines.Add(previewLine);
                        }
                    }
                }
                // If the first stretch runs backwards, because the first opening reaches past the
                // wall start, that line is dropped.
                if (previewLines.Count >= 2 && previewLines[0].p2.x < previewLines[0].p1.x)
                {
                    previewLines[1].p1.x = previewLines[1].p1.y;
                    previewLines.Remove(previewLines[0]);
                }
                // When the last opening span ends before the wall end, a closing line is added
                // from that end over the remaining distance to axis.p2.
                if (previewLines.Count > 0 && previewLines[previewLines.Count - 1].p2.y < axis.Length)
                {
                    Line3 axisCopy = new Line3(axis);
                    double distLeft = axisCopy.CreateCollinearPoint(previewLines[previewLines.Count - 1].p2.y).GetDistanceTo(axisCopy.p2);
                    Line2 closingLine = new Line2();
                    closingLine.p1 = new Vector2(previewLines[previewLines.Count - 1].p2.y, 0);
                    closingLine.p2 = new Vector2(closingLine.p1.x + distLeft, 0);
                    previewLines.Add(closingLine);
                }
            }

            // Stays null when there are no child openings and no dormer fields, and the neighbour
            // loop below is then skipped.
            var openingGridFields = openingGrid.Rows.Count > 0 ? openingGrid.Rows[0].GridFields : null;
            if (differingSpacingList.Count > 0)
            {
                // A wall with only dormer fields still needs row 0, so it is created here with the
                // same borders as above.
                if (openingGrid.Rows.Count == 0)
                {
                    openingGrid.BorderLeft = axis.p1.x;
                    openingGrid.BorderTop = height;
                    openingGrid.Rows.Clear();
                    openingGrid.Rows.Add(new GridRowBase(GridOrientation.Horizontal, basewall, 0, height));
                    openingGridFields = openingGrid.Rows[0].GridFields;
                }
                foreach (var item in differingSpacingList)
                {
                    item.State = FieldState.User;
                    openingGridFields.Add(item);
                }
            }

            // Sorted again because the dormer fields were appended after the opening fields.
            if (openingGrid.Rows.Count > 0 && openingGridFields.Count > 1)openingGridFields.Sort((f1, f2) => { return f1.Center.x.CompareTo(f2.Center.x);});
            if (openingGridFields != null)
                for (int i = 1; i < openingGridFields.Count; i++)
                {
                    var currentField = (TimberGridField) openingGridFields[i];
                    var previousField = (TimberGridField)openingGridFields[i - 1];
                    // Two x-adjacent fields count as touching when the previous right edge plus
                    // one truss block reaches the current left edge (tolerance 0.00001) and both
                    // opening polygons are valid.
                    if (openingGridFields[i - 1].Right - 0.00001 + GetWoodDimension(TimberFramePartType.TrussBlock, true) >= currentField.Left && previousField.OpeningPoly != null && previousField.OpeningPoly.IsValid && currentField.OpeningPoly.IsValid)
                    {
                        currentField.BehindOpeningField = true;
                        // Tops are raised and bottoms lowered by the y of DefaultOpeningDistances
                        // before being compared, with 0.00001 tolerance. When they are equal, no
                        // flag or minimum is set.
                        double currentOpeningTop = currentField.OpeningPoly.GetPointMax(Util.AxisType.Y).y + DefaultOpeningDistances.y;
                        double previousOpeningTop = ((TimberGridField) openingGridFields[i - 1]).OpeningPoly.GetPointMax(Util.AxisType.Y).y + DefaultOpeningDistances.y;
                        double currentOpeningBottom = currentField.OpeningPoly.GetPointMin(Util.AxisType.Y).y - DefaultOpeningDistances.y;
                        double previousOpeningBottom = ((TimberGridField)openingGridFields[i - 1]).OpeningPoly.GetPointMin(Util.AxisType.Y).y - DefaultOpeningDistances.y;
                        // When the current opening is lower at the top, the upper stud minimum is
                        // its own padded top, with no story level subtracted.
                        if (currentOpeningTop + 0.00001 < previousOpeningTop)
                        {
                            currentField.IsLastOpeningHigher = true;
                            currentField.MinStudPosYUpper = currentOpeningTop;
                        }
                        else if (currentOpeningTop - 0.00001 > previousOpeningTop)
                        {
                            double storyLevel       = 0;
                            var baseWall                = Parent as BaseWall;
                            if(baseWall != null) storyLevel = ((AECModelNode)baseWall.ParentStory).Level;
                            // When the current opening is higher, the upper stud minimum becomes
                            // the previous padded top minus the story level, or minus 0 when
                            // Parent is not a wall.
                            currentField.MinStudPosYUpper = previousOpeningTop - storyLevel;
                        }
                        if (currentOpeningBottom + 0.00001 < previousOpeningBottom)
                        {
                            // When the current opening reaches lower, the lower stud minimum is
                            // the previous padded bottom as is. In the opposite case below, the
                            // story level is subtracted.
                            currentField.IsLastOpeningIsLower = true;
                            currentField.MinStudPosYLower = previousOpeningBottom;
                        }
                        else if (currentOpeningBottom - 0.00001 > previousOpeningBottom)
                        {
                            double storyLevel = 0;
                            var baseWall = Parent as BaseWall;
                            if(baseWall != null) storyLevel = ((AECModelNode)baseWall.ParentStory).Level;
                            currentField.MinStudPosYLower = previousOpeningBottom - storyLevel;
                        }
                    }
                }
        }
    }
}
