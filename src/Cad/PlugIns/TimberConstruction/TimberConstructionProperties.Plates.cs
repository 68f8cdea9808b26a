/*
 * Builds a timber wall's plates and studs as InsertionBeam entries in eventBeams, each pairing
 * cloned beam properties with a Transform3D, and InsertBeams later turns that queue into beam
 * objects in the document as children of the wall. CreateFramePlates and
 * CreateFramePlatesOnCenterLine are two ways to build the sill, bottom and top plates. The second
 * one gets its bottom-plate edges from CollectBottomPlateEdges and places one plate per edge
 * through CreateBottomPlate. CollectBottomPlateEdges must run first, because it resets and sets
 * dormerLevelDifference, which CreateBottomPlate reads. BuildStudsFromGridField adds one or two
 * studs per grid column and cuts their height at the edges of the given polygon.
 */
using System;
using System.Collections.Generic;
using System.Linq;

//CyCore Namespaces
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyCore.Collections;

//CyGUI Namespaces
using Cad.CyGUI.Base;

using Cad.CyUtil;

using Cad.CyMath;
using Cad.CyMath.Collections;
using static Cad.CyMath.Util;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

//CySolid Namespaces
using Cad.CySolid;
using Cad.CySolid.Collections;

//CyAEC Namespaces
using Cad.CyAEC;
using Cad.CyAEC.Model;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Grid;

namespace Cad.PlugIns.TimberConstruction
{
    public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
	{
		/// <summary>
		/// Places the sill, the bottom plate and one top plate per top edge into eventBeams. sillHeight is
		/// only overwritten when a sill plate is used; otherwise the caller's value is kept.
		/// </summary>
		private void CreateFramePlates(ref double sillHeight, out double bottomHeight, out double topWidth, Line3List topEdges)
		{
			// bottomPlateSolids is emptied (with disposal) on every rebuild, so solids from an earlier run are
			// never reused.
			if (this.bottomPlateSolids == null)
				this.bottomPlateSolids = new SolidCollList();
			else
				this.bottomPlateSolids.ClearAndDispose();
            
            // topWidth stays 0.0 when topEdges is empty, because only the top-plate loop assigns
            // it.
            topWidth = 0.0; 
			BaseWoodenBeamProperties bp;    
			Transform3D tf;

			if(UseSillPlate)
			{
				// sillHeight is set through the out parameter here, so the bottom plate below sits
				// on top of the new sill.
				bp = CreateProperties(TimberFramePartType.SillBeam, out sillHeight, axis.Length);
                tf = new Transform3D();
                // The plate is centred on the axis midpoint and pushed by CenterLineOffset in y,
                // then turned about that same midpoint by -axis.Angle.
                tf.MoveTo(axis.p1.MidPoint(axis.p2) + new Vector3(0, CenterLineOffset, 0));
                tf.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);
			
                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(bp),tf));
			}

			bp = CreateProperties(TimberFramePartType.BottomBeam, out bottomHeight, axis.Length);

			tf = new Transform3D();
            // The bottom plate's z is sillHeight: the sill's height when a sill was placed,
            // otherwise whatever the caller passed in.
            tf.MoveTo(axis.p1.MidPoint(axis.p2) + new Vector3(0, CenterLineOffset, sillHeight));
            tf.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);

			this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(bp), tf));

			if (topEdges.Count >= 1)
			{
				VectorSide vs;
				// The copies are turned a quarter turn about X, so the Line2 built from them
				// (which keeps x and y) carries each edge's vertical position in place of its
				// depth; they are used only for the side test below.
				Line3List strippedEdges = topEdges.Copy();
				Matrix4 mtx = new Matrix4();
				mtx.InitXRotated(System.Math.PI / 2);
				strippedEdges.Transform(mtx);

				for (int i = 0; i < topEdges.Count; i++)
				{
					Line3 edge = new Line3(topEdges[i]);

					// Top edges are stored turned by -axis.Angle; rotating back by the wall angle
					// puts them in the wall's direction.
					edge.Rotate(axis.p1, Vector3.unitZ, axis.Angle);

					TimberFramePartType plateType = TimberFramePartType.TopBeam;
					BaseWoodenBeamProperties plateProps = (BaseWoodenBeamProperties)((CyDialogData)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)plateType)).Clone();


					// topWidth is reassigned on every pass, so the caller gets the width from the
					// last edge.
					topWidth = plateProps.Width = GetWoodDimension(plateType, true);
					plateProps.Depth = GetWoodDimension(plateType, false);

					tf = new Transform3D();

					// A normalized direction with a z part above 1e-6 marks a sloped edge;
					// anything flatter goes to the horizontal branch.
					if (System.Math.Abs(edge.GetDirection(true).z) > 0.000001)
					{
						// A sloped plate is made 0.5 longer than its edge and is lowered by
						// topWidth so it hangs below the edge.
						plateProps.Height = edge.Length + 0.5;
						tf.MoveTo(edge.p1.MidPoint(edge.p2) + new Vector3(0, CenterLineOffset, -topWidth));
						// Both ends are flattened to z = 0 and the plan direction is compared with
						// the axis direction; the sign of the pitch about Y depends on whether
						// they match.
						if (new Line3(edge) { p1 = { z = 0 }, p2 = { z = 0 } }.GetDirection(true) != axis.GetDirection(true))
							tf.Rotate(edge.p1.MidPoint(edge.p2), Vector3.unitY, edge.GetAngleTo(PlaneType.plXY));
						else
							tf.Rotate(edge.p1.MidPoint(edge.p2), Vector3.unitY, -edge.GetAngleTo(PlaneType.plXY));

						// The final turn by -axis.Angle undoes the +axis.Angle applied to edge
						// above, so the plate ends in the stored orientation.
						tf.Rotate(edge.p1.MidPoint(edge.p2), Vector3.unitZ, -axis.Angle);

                        // Every sloped plate except the last one gets a clip instruction that
                        // tells on which side the next edge lies.
                        if (i < topEdges.Count - 1)
						{
							Line3 nextEdge = new Line3(topEdges[i + 1]);

							nextEdge.Rotate(axis.p1, Vector3.unitZ, axis.Angle);

							// If the next edge starts at a point of this edge, its p2 is the far
							// end to test; otherwise its p1 is tested. Example: this edge
							// (0,0)-(2,1) and next (2,1)-(4,0) share (2,1), so the side of (4,0)
							// relative to this edge is used.
							if (strippedEdges[i].p1.NearEqual(strippedEdges[i + 1].p1) || strippedEdges[i].p2.NearEqual(strippedEdges[i + 1].p1))
								vs = new Line2(strippedEdges[i]).GetLocation(new Vector2(strippedEdges[i + 1].p2));
							else
								vs = new Line2(strippedEdges[i]).GetLocation(new Vector2(strippedEdges[i + 1].p1));

							// The extra true flag is passed only when the next edge ends higher
							// than this one.
							if (edge.p2.z < nextEdge.p2.z)
								plateProps.TopPlateClipInstruction = new TopPlateClipInstruction(i, vs,true);
							else
								plateProps.TopPlateClipInstruction = new TopPlateClipInstruction(i, vs);
						}
						else
						{
							// The last edge has no neighbour, so its side is Undefined.
							plateProps.TopPlateClipInstruction = new TopPlateClipInstruction(i, VectorSide.Undefined);
						}
					}
					else
					{
						// A horizontal edge gets a plate over the whole axis length, lowered by
						// topWidth and raised by how far the edge lies above the axis start, then
						// pitched like the axis itself.
						plateProps.Height = axis.Length;
						tf.MoveTo(axis.p1.MidPoint(axis.p2) + new Vector3(0, CenterLineOffset, -topWidth + edge.p1.z - axis.p1.z));
						tf.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitY, axis.GetAngleTo(PlaneType.plXY));
						tf.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);
					}
                    
                    this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProps), tf));
				}
			}
		}

        /// <summary>
        /// Places the same sill as CreateFramePlates, but raised by dormerBaseElevation. The bottom
        /// and top plates are built per edge through CollectBottomPlateEdges and CreateBottomPlate.
        /// </summary>
        private void CreateFramePlatesOnCenterLine(ref double sillHeight, out double bottomHeight, out double topWidth, Line3List topEdges)
        {

            if (this.bottomPlateSolids == null)
                this.bottomPlateSolids = new SolidCollList();
            else
                this.bottomPlateSolids.ClearAndDispose();

            topWidth = 0.0;

            Transform3D tf;
            BaseWoodenBeamProperties bp;

            if (UseSillPlate)
            {
                bp = CreateProperties(TimberFramePartType.SillBeam, out sillHeight, axis.Length);
                tf = new Transform3D();
                // This sill is raised by dormerBaseElevation; CreateFramePlates places its sill without it.
                tf.MoveTo(axis.p1.MidPoint(axis.p2) + new Vector3(0, CenterLineOffset,dormerBaseElevation));
                tf.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);

                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(bp), tf));
            }

            double bottomDepth, dormerAngle;
            // The call either queues a plain bottom plate itself and returns null, or returns the
            // dormer edges; in both cases it sets bottomHeight and dormerLevelDifference.
            Line3List strippedEdges = CollectBottomPlateEdges(sillHeight, out bottomHeight, out bottomDepth, out dormerAngle);

            if (strippedEdges != null)
                CreateBottomPlate(strippedEdges, TimberFramePartType.BottomBeam, bottomDepth, dormerAngle);

            // Top plates use the TopBeam depth and the default tilt of 0, so only bottom plates
            // get the dormer tilt.
            if (topEdges.Count >= 1)
                CreateBottomPlate(topEdges, TimberFramePartType.TopBeam, GetWoodDimension(TimberFramePartType.TopBeam, false));

        }

        /// <summary>
        /// Places one plate per edge. It turns a copy of the edge flat and parallel to x, works out
        /// the offset in that frame, and then reverses both turns in transPost, so the plate
        /// follows the edge's real slope and plan direction.
        /// </summary>
        private void CreateBottomPlate(Line3List strippedEdges, TimberFramePartType partType, double depth, double dormerAngle = 0.0)
        {

            VectorSide vs;
            // Same quarter-turn projection as in CreateFramePlates, used only for the side test of
            // the clip instruction.
            Line3List edges = strippedEdges.Copy();
            Matrix4 mtx = new Matrix4();
            mtx.InitXRotated(System.Math.PI / 2);
            edges.Transform(mtx);

            for (int i = 0; i < strippedEdges.Count; i++)
            {
                Line3 edge = new Line3(strippedEdges[i]);

                BaseWoodenBeamProperties plateProps = (BaseWoodenBeamProperties)((CyDialogData)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)partType)).Clone();

                double plateWidth = plateProps.Width = GetWoodDimension(partType, true);
                plateProps.Depth = depth;

                Transform3D transPost = new Transform3D();
                // The dormer tilt about X is the first step recorded in transPost, ahead of every
                // move and turn.
                transPost.Rotate(Vector3.zeroVector, Vector3.unitX, dormerAngle);

                Line3 strippedEdge = new Line3(edge);
                // Only the copy in strippedEdge drives the geometry; edge, turned into the
                // wall's frame, gives the length and the height to compare with the next edge.
                edge.Rotate(this.axis.p1, Vector3.unitZ, this.axis.Angle);
                // If the angle to the XY plane is negative, the ends are swapped and the angle is
                // measured again, so the flattening below starts from the swapped order.
                double topAngle = strippedEdge.GetAngleTo(PlaneType.plXY);
                if (topAngle < 0)
                    strippedEdge.SwapPoints();
                topAngle = strippedEdge.GetAngleTo(PlaneType.plXY);

                // sillAngle is the wall axis angle to the XZ plane. It is the plan turn that
                // should bring the edge parallel to x.
                double sillAngle = this.axis.GetAngleTo(PlaneType.plXZ);

                Vector3 p1 = new Vector3(strippedEdge.p1);
                Line3 trialLine = new Line3(strippedEdge);

                // The edge is turned as a trial; if its ends still differ in y, the sign was
                // wrong, so sillAngle is negated and the edge is turned the other way instead.
                trialLine.Rotate(p1, Vector3.unitZ, -sillAngle);
                if (Math.Abs(trialLine.p2.y - trialLine.p1.y) > 0.00001)
                {
                    sillAngle = -sillAngle;
                    strippedEdge.Rotate(strippedEdge.p1, Vector3.unitZ, -sillAngle);
                }
                else
                    strippedEdge.CopyValuesFrom(trialLine);

                // p2 holds the start of the edge after the plan turn; it is the pivot for undoing
                // the pitch at the end.
                Vector3 p2 = new Vector3(strippedEdge.p1);
                trialLine = new Line3(strippedEdge);

                // Same trial as above, about Y: if the edge is not level after turning by
                // |topAngle|, topAngle is negated and applied instead. Either way strippedEdge
                // ends level.
                trialLine.Rotate(strippedEdge.p1, Vector3.unitY, Util.Abs(topAngle));
                if (Util.Abs(trialLine.GetAngleTo(PlaneType.plXY)) > 0.00001)
                {
                    topAngle = -topAngle;
                    strippedEdge.Rotate(strippedEdge.p1, Vector3.unitY, topAngle);
                }
                else
                    strippedEdge.CopyValuesFrom(trialLine);


                // The wall axis is given the same plan turn and the edge's heights, so both lines
                // can be compared in 2D.
                Line3 HorizonSill = new Line3(this.axis);

                HorizonSill.Rotate(p1, Vector3.unitZ, -sillAngle);
                HorizonSill.p1.z = strippedEdge.p1.z;
                HorizonSill.p2.z = strippedEdge.p2.z;

                Line2 horBot = new Line2(strippedEdge);
                Line2 horSill = new Line2(HorizonSill);

                // distSill is the plan distance from the flattened edge's start to the turned
                // axis. It is made negative when the axis lies at greater y, so the move below
                // shifts toward the axis.
                double distSill = horBot.p1.GetDistanceTo(horSill.PerpendicularPoint(horBot.p1));

                if (horSill.p1.y > horBot.p1.y)
                    distSill = -distSill;

                Vector3 origin = strippedEdge.CreateCollinearPoint(strippedEdge.Length / 2);

                // In the flat frame the plate is shifted across by -distSill and -CenterLineOffset
                // and lowered by its width, then moved to the edge midpoint.
                transPost.Move(0, -distSill, 0);
                transPost.Move(0, -CenterLineOffset, -plateWidth);

                transPost.Move(origin);

                // These two turns are the opposites of the flattening turns, applied in reverse
                // order: the pitch about p2 first, then the plan turn about p1.
                transPost.Rotate(p2, Vector3.unitY, -topAngle);

                transPost.Rotate(p1, Vector3.unitZ, sillAngle);
                // edge has the same length as the original edge because it was only turned, so the
                // plate is 0.5 longer than its edge.
                plateProps.Height = edge.Length +0.5;

                // Clip instructions follow the same rules as in CreateFramePlates.
                if (i < strippedEdges.Count - 1)
                {
                    Line3 nextEdge = new Line3(strippedEdges[i + 1]);

                    nextEdge.Rotate(this.axis.p1, Vector3.unitZ, this.axis.Angle);

                    if (edges[i].p1.NearEqual(edges[i + 1].p1) || edges[i].p2.NearEqual(edges[i + 1].p1))
                        vs = new Line2(edges[i]).GetLocation(new Vector2(edges[i + 1].p2));
                    else
                        vs = new Line2(edges[i]).GetLocation(new Vector2(edges[i + 1].p1));

                    if (edge.p2.z < nextEdge.p2.z)
                        plateProps.TopPlateClipInstruction = new TopPlateClipInstruction(i, vs, true);
                    else
                        plateProps.TopPlateClipInstruction = new TopPlateClipInstruction(i, vs);
                }
                else
                {
                    plateProps.TopPlateClipInstruction = new TopPlateClipInstruction(i, VectorSide.Undefined);
                }

                // Only bottom plates of a dormer wall get this lift, which is half of
                // dormerLevelDifference.
                if (base.Parent is BaseWall && ((BaseWall)base.Parent).IsDormerWall && partType == TimberFramePartType.BottomBeam)
                    transPost.Move(0, 0, this.dormerLevelDifference/2);

                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProps), transPost));
            }
        }

        /// <summary>
        /// Collects the edges the bottom plate must follow on a dormer wall and sets dormerLevelDifference, the bottom
        /// height, depth and tilt as a side effect. Returns null after placing a plain bottom plate
        /// for any other wall.
        /// </summary>
        private Line3List CollectBottomPlateEdges(double sillHeight, out double bottomHeight, out double bottomDepth, out double dormerAngle)
        {
            // Reset on every call, so non-dormer walls and dormers with level faces leave it at 0.
            dormerLevelDifference = 0;
            dormerAngle = 0;
            // These are the defaults; the non-dormer branch overwrites bottomHeight through
            // CreateProperties, and an uneven dormer top replaces bottomDepth.
            bottomHeight = GetWoodDimension(TimberFramePartType.BottomBeam, true);
            bottomDepth = GetWoodDimension(TimberFramePartType.BottomBeam, false);

            BaseWall baseWall = base.Parent as BaseWall;

            Line3List strippedEdges = new Line3List();

            if (baseWall != null && baseWall.IsDormerWall)
            {
                // Start guess: side 0 is upper if it faces outside, otherwise side 2. The loop
                // then keeps the last outside Top side and the last inside Bottom side it finds.
                int upperSidedIndex = baseWall.WallSides[0].IsOutside() ? 0 : 2;
                int lowerSidedIndex = baseWall.WallSides[0].IsOutside() ? 2 : 0;
                int sideIndex = 0;

                foreach (WallSide ws in baseWall.WallSides)
                {
                    if (baseWall.WallSides[sideIndex].IsOutside() && ws.Location == WallFaceLocation.Top)
                        upperSidedIndex = sideIndex;

                    if (!baseWall.WallSides[sideIndex].IsOutside() && ws.Location == WallFaceLocation.Bottom)
                        lowerSidedIndex = sideIndex;

                    sideIndex++;
                }

                // The upper side's face polygons are the source of every bottom-plate edge of a
                // dormer wall.
                Poly3ExList upperPolys = baseWall.GetWallSideFacePolys(upperSidedIndex, 0, false);
                double heightCorrection = 0.0;

                if (this.unevenTop && baseWall.IsDormerWall)
                {
                    Poly3ExList lowerPolys = baseWall.GetWallSideFacePolys(lowerSidedIndex, 0, false);
                    baseWall.GetWallSideFacePolys(lowerSidedIndex, 0, false);

                    // Each face's level is the lowest z of its bounding box.
                    double topWallHeight = upperPolys.GetBBox().min.z;
                    double bottomWallHeight = lowerPolys.GetBBox().min.z;

                    if (System.Math.Abs(bottomWallHeight - topWallHeight) > 0.00001)
                    {
                        // Half the level difference between the two faces is added to edges that
                        // end in zMin; dormerLevelDifference keeps the full difference so CreateBottomPlate can raise
                        // dormer bottom plates by dormerLevelDifference/2.
                        heightCorrection = (bottomWallHeight - topWallHeight) / 2;
                        dormerLevelDifference = heightCorrection * 2;
                        // slope runs across the wall thickness from the upper face level to the
                        // lower one. Example: levels 2.0 and 2.2 over thickness 0.2 give
                        // heightCorrection 0.1 and dormerLevelDifference 0.2.
                        Line2 slope = new Line2(new Vector2(0.0, topWallHeight), new Vector2(baseWall.Thickness, bottomWallHeight));
                    
                        // Two vertical lines at x = CenterLineOffset and x = CenterLineOffset +
                        // bottomDepth mark the plate's faces. The length of slope between them
                        // becomes the new depth: 0.1 at a 45° slope gives about 0.1414.
                        double plateCenterX = bottomDepth / 2 + CenterLineOffset;
                        Line2 cutLine = new Line2(new Vector2(plateCenterX - bottomDepth / 2, 0), new Vector2(plateCenterX - bottomDepth / 2, bottomWallHeight+topWallHeight));
                        IntersectionResult leftHit = cutLine.Intersection(slope);

                        cutLine.p1.x = plateCenterX + bottomDepth / 2;
                        cutLine.p2.x = plateCenterX + bottomDepth / 2;

                        IntersectionResult rightHit = cutLine.Intersection(slope);

                        cutLine.p1.CopyValuesFrom(leftHit.Intersection2);
                        cutLine.p2.CopyValuesFrom(rightHit.Intersection2);

                        bottomDepth = cutLine.Length;

                        // The plate is tilted by the negated slope angle; any collected edge that
                        // is not level resets this to 0 below.
                        dormerAngle = -slope.Angle;
                    }
                }
            
               

                // Removed faces are skipped by decrementing h, so the polygon that moves into slot
                // h is checked next.
                for (int h = 0; h < upperPolys.Count; h++)
                {
                    if (upperPolys[h] == null || upperPolys[h].ContourCount < 1)
                    {
                        upperPolys.Remove(upperPolys[h--]);
                        continue;
                    }

                    Poly3 face = upperPolys[h][0];

                    // Exterior winding is set before the validity and area test.
                    face.Winding = WindingRule.Exterior;

                    if (!face.IsValid || face.Area < 0.002)       //less than 20 cm2
                    {
                        upperPolys.Remove(upperPolys[h--]);
                        continue;
                    }

                    face.RemoveDuplicates();
                    face.RemoveUnnecessaryPoints();

                    // get min z 
                    double zMin = double.MaxValue;
                    // zMin is the lowest point of this face; edges are chosen relative to it.
                    for (int j = 0; j < face.Points.Count; j++)
                    {
                        if (face.Points[j].z < zMin)
                            zMin = face.Points[j].z;
                    }

           
                    
                    foreach (Line3 edge in face.GetEdges())
                    {
                        // slanted edges starting in zMin, or edges lying in zMin
                        if ((Math.Abs(edge.p1.z - zMin) < 0.00001
                            && Math.Abs(edge.p1.y - edge.p2.y) > 0.00001
                            && Math.Abs(edge.p1.z - edge.p2.z) > 0.00001)
                            || (Math.Abs(edge.p1.z - zMin) < 0.00001
                            && Math.Abs(edge.p2.z - zMin) < 0.00001))
                        {
                            // An edge whose ends differ in height by more than 0.001 drops the
                            // dormer tilt for every plate.
                            if(System.Math.Abs(edge.p1.z - edge.p2.z) > 0.001)
                            {
                                dormerAngle = 0;
                            }

                            // Raised by the bottom plate height only; heightCorrection is not
                            // added in this branch.
                            edge.p1.z += bottomHeight;  // add dim size
                            edge.p2.z += bottomHeight;

                            // Horizontal reference line at height + LowerLevel + dormerBaseElevation minus the top
                            // plate's x dimension; a rising edge that crosses it has its upper end
                            // cut back to the crossing point.
                            Line3 colRoofLine = new Line3(new Vector3(edge.p1.x, edge.p1.y, height + baseWall.LowerLevel + dormerBaseElevation - TopPlateDimensions.x),
                                new Vector3(edge.p2.x, edge.p2.y, height + baseWall.LowerLevel + dormerBaseElevation - TopPlateDimensions.x));

                            IntersectionResult ir = edge.IntersectionNew(colRoofLine);

                            strippedEdges.Add(edge);

                            // When the edge crosses the reference line, its higher end is moved to
                            // the crossing.
                            if (ir.IsIntersecting)
                            {
                                if (edge.p2.z > edge.p1.z)
                                    edge.p2.CopyValuesFrom(ir.Intersection3);
                                else
                                    edge.p1.CopyValuesFrom(ir.Intersection3);
                            }
                        }
                        else if (Math.Abs(edge.p1.y - edge.p2.y) > 0.00001
                            && Math.Abs(edge.p1.z - edge.p2.z) > 0.00001
                            && Math.Abs(edge.p2.z - zMin) < 0.00001)
                        {
                            if (System.Math.Abs(edge.p1.z - edge.p2.z) > 0.001)
                            {
                                dormerAngle = 0;
                            }

                            edge.p1.z += bottomHeight+heightCorrection;  // add dim size
                            edge.p2.z += bottomHeight+heightCorrection;

                            strippedEdges.Add(edge);
                        }
                       

                    }
                }
            }
            else
            {
                strippedEdges.Add(new Line3(this.axis));

                TimberFramePartType plateType = TimberFramePartType.BottomBeam;
                // A non-dormer wall gets one straight bottom plate along the whole axis, and
                // bottomHeight comes from CreateProperties.
                BaseWoodenBeamProperties bp = CreateProperties(plateType, out bottomHeight, this.axis.Length);

                Transform3D trans = new Transform3D();
                // dormerBaseElevation is added on top of sillHeight, so this plate sits higher than the one from
                // CreateFramePlates, which uses sillHeight alone.
                trans.MoveTo(this.axis.p1.MidPoint(this.axis.p2) + new Vector3(0, CenterLineOffset, sillHeight + dormerBaseElevation));
                trans.Rotate(this.axis.p1.MidPoint(this.axis.p2), Vector3.unitZ, -this.axis.Angle);

                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(bp), trans));
                return null;
            }

            // The list can be empty when every face was dropped or no edge qualified; the caller
            // then places no bottom plates.
            return strippedEdges;
        }

        /// <summary>
        /// Queues the stud or studs for one grid column. The default height is the wall height
        /// minus the plates. Where the stud's vertical probe hits a qualifying edge of poly, that
        /// hit sets the height instead.
        /// </summary>
        private void BuildStudsFromGridField(TimberGridField gridField, double sillPlateHeight, double bottomPlateHeight, double topPlateHeight, int indexX,Poly3 poly, Line3List strippedEdges)
        {
            // dormerBaseElevation shifts the stud base, and it is added back in the height taken from the plate, so
            // the stud top stays at the plate.
            bottomPlateHeight = bottomPlateHeight + dormerBaseElevation;
            // A clone of the StudBeam base properties, so later changes to the stud do not touch
            // the shared defaults.
            BaseWoodenBeamProperties woodenBeamStud = (BaseWoodenBeamProperties)((CyDialogData)Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), (int)TimberFramePartType.StudBeam)).Clone();

            woodenBeamStud.Height = this.height - sillPlateHeight - bottomPlateHeight - topPlateHeight;
            woodenBeamStud.Width = GetWoodDimension(TimberFramePartType.StudBeam, true);
            woodenBeamStud.Depth = GetWoodDimension(TimberFramePartType.StudBeam, false);

            Transform3D trans = new Transform3D();
            // The first column puts its stud flush inside the field's left edge. The last column
            // adds a stud at its left boundary and puts the main stud flush inside its right edge.
            // Other columns centre the stud on the left boundary. With a single column only the
            // first case runs.
            if (indexX == 0)
                trans.MoveTo(new Vector3(gridField.Center.x - (gridField.Width / 2) + woodenBeamStud.Width / 2, CenterLineOffset, sillPlateHeight + bottomPlateHeight) + axis.p1);

            else if (indexX == timberFieldGrid.Rows[0].GridFields.Count - 1)
            {
                Transform3D leftStudTrans = new Transform3D();
                leftStudTrans.MoveTo(new Vector3(gridField.Center.x - (gridField.Width / 2), CenterLineOffset, sillPlateHeight + bottomPlateHeight) + axis.p1);
                leftStudTrans.Rotate(axis.p1, Vector3.unitZ, -axis.Angle);
                this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(woodenBeamStud), leftStudTrans));

                trans.MoveTo(new Vector3(gridField.Center.x + (gridField.Width / 2) - woodenBeamStud.Width / 2, CenterLineOffset, sillPlateHeight + bottomPlateHeight) + axis.p1);
            }
            else
                trans.MoveTo(new Vector3(gridField.Center.x - (gridField.Width / 2), CenterLineOffset, sillPlateHeight + bottomPlateHeight) + axis.p1);

            // A vertical probe of length 10 starts at the stud's unrotated base.
            Line3 zProjected = new Line3(trans.Matrix.Origin, Vector3.unitZ, 10);
            // poly is turned into the wall's frame and its y values are set to the axis start;
            // this changes the caller's polygon.
            poly.Rotate(axis.p1, Vector3.unitZ, axis.Angle);

            foreach (Vector3 point in poly.Points)
            {
                point.y = axis.p1.y;
            }

            // The polygon's lowest z; edges lying completely at this height are not used as
            // limits.
            double topEdgeHeight = poly.GetPointMin(AxisType.Z).z;
            Line3List edges = new Line3List();

            foreach (Line3 sEdge in poly.GetEdges())
            {
                // Vertical edges and zero-length edges are left out, so only sloped or horizontal
                // edges can cut the stud.
                if (!(Math.Abs(sEdge.GetDirection(true).z - 1.00) < 0.00001)
                    && !(Math.Abs(sEdge.GetDirection(true).z - -1.00) < 0.00001))
                {
                    if (!(Math.Abs(sEdge.p1.z - topEdgeHeight) < 0.00001)
                        || !(Math.Abs(sEdge.p2.z - topEdgeHeight) < 0.00001))
                    {
                        if (sEdge.Length > 0)
                            edges.Add(sEdge);
                    }
                }


            }
            //stud height up to the intersecting plate edge
            for (int j = 0; j < edges.Count; j++)
            {
                IntersectionResult ir = zProjected.IntersectionNew(edges[j]);

                // A hit counts only when it lies on both segments and not below the lowest z; if
                // several edges qualify, the last one in the list sets the height.
                if (ir.IsIntersecting && ir.Intersection3.z >= topEdgeHeight && zProjected.OnLineSegment(ir.Intersection3) && edges[j].OnLineSegment(ir.Intersection3))
                {
                    woodenBeamStud.Height = ir.Intersection3.z - trans.Matrix.Origin.z - sillPlateHeight - bottomPlateHeight + 0.06+dormerBaseElevation;
                }
            }

            // Both branches turn the stud about axis.p1 by -axis.Angle into the wall direction.
            if (this.axis.Angle < 0)
            {
                trans.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
            }
            else
            {
                trans.Rotate(this.axis.p1, Vector3.unitZ, -this.axis.Angle);
            }

            this.eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(woodenBeamStud), trans));
        }

        private void InsertBeams(BaseWall parent)
        {
            // With an empty queue nothing is inserted.
            if (this.eventBeams.Count > 0)
            {
                // The parent's document is used, or the active document when the wall has none.
                Document document = parent.Document ?? Application.ActiveDocument;
                BaseObjectCollList baseObjectCollList = new BaseObjectCollList();
                for (int index = 0; index < this.eventBeams.Count; ++index)
                {
                    InsertionBeam insertionBeam = this.eventBeams[index];
                    BaseWoodenBeamProperties beamProperties = insertionBeam.BeamProperties;
                    Transform3D transformation = insertionBeam.Transformation;
                    BaseWoodenBeam baseWoodenBeam = null;
                    // The part type chooses the concrete beam class; each beam is built with the
                    // same properties, transform and parent wall.
                    switch (beamProperties.TimberFramePartType)
                    {
                        case TimberFramePartType.SillBeam:
                            baseWoodenBeam = new TimberSillBeam(document, beamProperties, transformation, parent);
                            break;
                        case TimberFramePartType.BottomBeam:
                            baseWoodenBeam = new TimberBottomBeam(document, beamProperties, transformation, parent);
                            break;
                        case TimberFramePartType.StudBeam:
                            baseWoodenBeam = new TimberStudBeam(document, beamProperties, transformation, parent);
                            break;
                        case TimberFramePartType.TopBeam:
                            baseWoodenBeam = new TimberTopBeam(document, beamProperties, transformation, parent);
                            break;
                        case TimberFramePartType.NoggingBeam:
                            baseWoodenBeam = new TimberNoggingBeam(document, beamProperties, transformation, parent);
                            break;
                        case TimberFramePartType.ReplacementBeam:
                            baseWoodenBeam = new TimberReplacementBeam(document, beamProperties, transformation, parent);
                            break;
                    }
                    baseObjectCollList.Add(baseWoodenBeam);
                }
                if (baseObjectCollList.Count > 0)
                {
                    BEnvironment environment = AECManager.GetEnvironment(parent.Document);
                    BaseObjectCollList objects = environment.GetObjects(ObjectSearchScope.All, null, typeof(BaseRoof), true);
                    BaseObjectCollList baseObjects = new BaseObjectCollList();
                    FillCollectionWithObjects(environment, ObjectSearchScope.CurrentFoil, null, AECManager.ClipObjectType.Walls, objects, baseObjects);

                    // All beams are inserted in one call on the wall's foil with the default undo
                    // mode, and each one is then attached to the wall as a child element.
                    document.Insert(baseObjectCollList, parent.Foil, Document.UndoMode.Default, true);
                    foreach (BaseWoodenBeam baseWoodenBeam in baseObjectCollList.OfType<BaseWoodenBeam>())
                        parent.AddChildElement(baseWoodenBeam, false);
                }
            }
        }
    }
}
