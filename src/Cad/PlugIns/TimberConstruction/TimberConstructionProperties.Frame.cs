/*
 * Builds the timber frame of a wall and the dimension lines shown for it. RebuildFrame picks the
 * build path: a rectangle at wall height, a rectangle up to a purlin underside found by
 * ConstructUnderRoof, or, failing that, a frame shaped by the roof contour left after roof solids
 * are cut from the wall. Each build path resets eventBeams and axis, calls CalculationBasis and
 * suspends view painting. It then rebuilds the grid contour, plates, extra studs, jacks, and
 * per-field studs, lintels and nogging, calls InsertBeams and re-enables painting.
 * GetMeasureDisplayList reads the same timberFieldGrid to place measures, mirrored in x when the
 * selected segment runs against the centre line.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using FenviVan.BatiAEC.Elements.Beams;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Roof;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Model;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using static Cad.CyMath.Util;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Grid;
using Cad.CyCore.Measurement;
using Cad.CySolid;
using Cad.CySolid.Collections;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Cad.CyAEC.Elements.Wall;
using Cad.CyUtil;

namespace Cad.PlugIns.TimberConstruction {
	public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider {
		
/// <summary>
/// Returns dimension lines in frame coordinates: two for the whole frame and, for each open field,
/// a width measure along the last row and a height measure for the first field of each row. Besides
/// building the list it replaces timberFieldGrid.Contour with the frame rectangle, so calling it
/// changes grid state.
/// </summary>
public List<MeasureDisplayItem> GetMeasureDisplayList(BaseWall parentWall) {
			bool reversedView = false;
			if (parentWall != null && parentWall.SelectedSegment != null) {
				// The view counts as reversed when the selected segment's angle differs from the
				// centre line's by at least 1e-5; angles equal within that tolerance keep the
				// normal view. With no wall or no selected segment the view stays normal.
				reversedView = Math.Abs(parentWall.CenterLine.Angle - parentWall.SelectedSegment.Angle) >= 0.00001;
			}

			// The frame height is the bounding-box height of one side's face polygons: side 0 when
			// WallSides[0] is outside, otherwise side 2.
			double height = parentWall.GetWallSideFacePolys(parentWall.WallSides[0].IsOutside() ? 0 : 2).GetBBox().Height;
			List<MeasureDisplayItem> measures = new List<MeasureDisplayItem>();
			MeasureProperties measureProperties = new MeasureProperties(MeasureType.Detailed);
			measureProperties.TextProps.TextData.Height = 2;
			measureProperties.ShowMeasureUnit = true;
			measureProperties.ExtensionLength = 0.05;
			measureProperties.GuideLength = 0.1;

			Rect3 frame = new Rect3(new Vector3(0, 0, 0), timberFieldGrid.RealWidth, height);
			timberFieldGrid.Contour.Clear();
			timberFieldGrid.Contour.Add(new Poly3Ex(frame.CreatePolygon()));

			BBox3 frameBbox = frame.GetBBox();
			
			// offset is added to the x of the horizontal measures (subtracted in the reversed
			// view); at 0 they sit exactly on the frame and field edges.
			double offset = 0;

			// In the reversed view every x is negated, so the measures mirror about x = 0; the
			// numeric argument after the two points also differs per branch.
			if (reversedView == false) {
				//left side measurement
				var measureItem = new MeasureDisplayItem(measureProperties, new Vector3(frameBbox.min.x, frameBbox.min.y, 0), new Vector3(frameBbox.min.x, frameBbox.max.y, 0), -0.2);
				measures.Add(measureItem);
				//right side measurement
				measureItem = new MeasureDisplayItem(measureProperties, new Vector3(frameBbox.min.x + offset, frameBbox.max.y, 0), new Vector3(frameBbox.max.x + offset, frameBbox.max.y, 0), -0.1);
				measures.Add(measureItem);
			}
			else {
				//right side measurement
				var measureItem = new MeasureDisplayItem(measureProperties, new Vector3(-frameBbox.max.x, frameBbox.min.y, 0), new Vector3(-frameBbox.max.x, frameBbox.max.y, 0), -0.3);
				measures.Add(measureItem);
				//left side measurement
				measureItem = new MeasureDisplayItem(measureProperties, new Vector3(-frameBbox.min.x - offset, frameBbox.max.y, 0), new Vector3(-frameBbox.max.x - offset, frameBbox.max.y, 0), 0.1);
				measures.Add(measureItem);
			}

			// Rows and fields are walked in grid order; fields that are null after the cast or not
			// Open get no measures.
			for (int row = 0; row < timberFieldGrid.Rows.Count; row++) {
				GridRowBase gridRow = timberFieldGrid.Rows[row] as GridRowBase;
				for (int i = 0; i < gridRow.GridFields.Count; i++) {
					var gridField = gridRow.GridFields[i] as TimberGridField;
					if (gridField != null && gridField.State == FieldState.Open) {
						double x1 = gridField.Center.x - gridField.Width / 2;
						// The lower end of a field's height measure is the field's bottom edge,
						// lowered by the sill plate dimension when no sill plate is used. E.g.
						// centre y 1.3, height 2.4 and sill 0.06 give y1 = 1.3 - 1.2 - 0.06 =
						// 0.04.
						double y1 = gridField.Center.y - gridField.Height / 2 - (UseSillPlate == false ? GetWoodDimension(TimberFramePartType.SillPlate, true) : 0);
						// The upper end is the frame height less the rafter dimension, the same
						// for every field; it is also the y of the bottom-row width measures.
						double y2 = height - GetWoodDimension(TimberFramePartType.Rafter, true);

						//Bottom measurement
						if (row == timberFieldGrid.Rows.Count - 1) {
							// Width measures come only from the last row; x1 and x2 are the
							// field's left and right edges, e.g. centre 1.0 and width 0.6 give 0.7
							// to 1.3.
							double x2 = gridField.Center.x + gridField.Width / 2;

							if (reversedView == false) {
								var measureItem = new MeasureDisplayItem(measureProperties, new Vector3(x1 + offset, y2, 0), new Vector3(x2 + offset, y2, 0), -0.1, 1);
								measures.Add(measureItem);
							} else {
								//right side measurement
								var measureItem = new MeasureDisplayItem(measureProperties, new Vector3(-x1 - offset, y2, 0), new Vector3(-x2 - offset, y2, 0), 0.6, 1);
								measures.Add(measureItem);
							}
						}
						//Left most measurement
						if (i == 0) {
							// Height measures come only from the first field of each row, on its
							// left edge; the reversed branch passes -frameBbox.max.x - 0.3 instead
							// of a fixed value.
							if (reversedView == false) {
								//left side measurement
								var measureItem = new MeasureDisplayItem(measureProperties, new Vector3(x1, y1, 0), new Vector3(x1, y2, 0), -0.2, 1);
								measures.Add(measureItem);
							} else {
								var measureItem = new MeasureDisplayItem(measureProperties, new Vector3(-x1, y1, 0), new Vector3(-x1, y2, 0), -frameBbox.max.x - 0.3, 1);
								measures.Add(measureItem);
							}
						}
					}
				}
			}

			return measures;
		}

		/// <summary>
		/// Rebuilds the frame for the parent wall and then regenerates every TimberAdditionalBeam
		/// child; does nothing when Parent is not a BaseWall.
		/// </summary>
		void RebuildFrame() {
			BaseWall wall = Parent as BaseWall;
			if (wall != null) {
				// When unevenTop is false the wall height becomes the frame height and a plain rectangle
				// is built; otherwise the frame follows a purlin or the roof.
				if (unevenTop == false) {
					height = wall.Height;
					ConstructRectangularFrame(wall);
				} else {
					// Under an uneven top, a dormer wall whose props are the dormer's left or
					// right wall props gets no frame built here, though its additional beams are
					// still regenerated below.
					bool buildUnderRoof = true;
					if (wall.IsDormerWall == true) {
						BaseDormer dormer = wall.Parent as BaseDormer;
						if (dormer != null) {
							if (dormer.LeftWallProps == wall.Props || dormer.RightWallProps == wall.Props) {
								buildUnderRoof = false;
							}
						}
					}

					if (buildUnderRoof == true)
						ConstructUnderRoof(wall);
				}

				// ToList takes a snapshot of the children before the loop. Each beam is removed
				// from the view manager, its solid geometry rebuilt, then inserted again so the
				// view shows the new geometry.
				foreach (TimberAdditionalBeam beam in wall.Children.OfType<TimberAdditionalBeam>().ToList()) {
					beam.Document.ViewManRemove(beam);
					beam.ConstructSolidGeometry();
					beam.Document.ViewManInsert(beam);
				}
			}
		}

		/// <summary>
		/// Tries purlins first: the first BeamPurlin lying parallel to axis over the wall sets a
		/// flat frame height and a rectangular frame is built. If none qualifies, the frame is
		/// shaped from the roof instead. axis is read as last assigned; it is set for this wall
		/// only by the construct methods called later.
		/// </summary>
		void ConstructUnderRoof(BaseWall wall) {
			bool found = false;
			//find beam Purlin containing Roof
			foreach (var beam in Application.ActiveDocument.FindBaseObjectsByType<BeamPurlin>()) {
				//check if beam direction is parallel to wall CenterLine
				if (beam.Solids[0].FacesPolys().GetPolys(Vector3.negativeUnitZ).GetLargestPoly().Contours[0].GetLongestEdge().IsParallelTo(axis)) {
					var undersides = new Poly3ExList(beam.Solids[0].FacesPolys().GetPolys(Vector3.negativeUnitZ));

					// The wall's inner outline and the first contour of the beam underside are
					// rounded and intersected; an empty result means the purlin does not sit over
					// the wall.
					var wallContourPoints = GetRoundedVector2List(wall.InnerPoly.Points);
					var beamContourPoints = GetRoundedVector3List(undersides[0].Contours[0].Points);
					//find overlap between wall and beam Purlin which are on top of each other
					var contour = IntersectContours(wallContourPoints, beamContourPoints);
					if (contour.Points.Count > 0) {
						var roofSurfacePlane = undersides[0].Contours[0].GetPolygonPlane();
						roofSurfacePlane.Invert();

						//max height point of wall is saved as level of a wall
						double maxWallZ = (wall.AnchorPoints.Cast<Vector3>().Select(vert => vert.z).Concat(new[] { double.MinValue })).Max();

						// The purlin is accepted when at least one overlap point, lifted to the
						// wall's highest anchor z, gets -1 from IsPointOnPlane against the
						// inverted underside plane, and the overlap has more than two points and
						// an area above 0.001, so slivers and degenerate overlaps are rejected.
						if (contour.Points.Cast<Vector2>().Any(vert => roofSurfacePlane.IsPointOnPlane(new Vector3(vert.x, vert.y, maxWallZ)) == -1) && contour.Points.Count > 2 && contour.Area > 0.001) {
							BBox3 bbox = undersides.GetBBox();

							// Height starts at the lowest underside z; e.g. underside 5.2, lower
							// level 3.0 and dormerBaseElevation 0.2 give 5.2 - 3.2 = 2.0 when 5.2
							// is below the upper level.
							height = bbox.min.z;

							// A purlin below the upper level sets the frame height from its
							// underside down to the lower level plus dormerBaseElevation; otherwise the full wall
							// height is used.
							if (height < wall.UpperLevel)
								height -= wall.LowerLevel + dormerBaseElevation;
							else
								height = wall.Height;
							ConstructRectangularFrame(wall);
							found = true;
							// The first qualifying purlin wins; later purlins are not checked.
							break;
						}
					}
				}
			}

			if (found == true)
				return;

			// If no wall solid has positive volume, no frame is built on this path and InsertBeams
			// is not called.
			SolidCollList solids = new SolidCollList();
			foreach (Solid solid in wall.Solids) {
				if (solid.Volume() > 0) {
					solids.Add(new Solid(solid));
				}
			}

			if (solids.Count > 0) {
				// Roof solids are subtracted from copies of the wall solids so the largest
				// remaining face gives the roof contour; the copies are disposed afterwards and
				// wall.Solids stay untouched.
				SolidCollList roofList = GetRoofSolids(AECManager.GetEnvironment(wall.Document), ObjectSearchScope.Global, default(eRoofSolidTyp), true, false, false);

				solids.SubtractSolids(roofList);

				// Only solids[0] after subtraction is read; its largest face polygon becomes the
				// contour for ConstructFromRoofContour.
				var roofSurfacePolys = solids[0].FacesPolys().GetLargestPoly();

				solids.ClearAndDispose();

				ConstructFromRoofContour(wall, roofSurfacePolys);
			}
		}

		/// <summary>
		/// Returns the first roof, in search order, whose building-scope object collection includes
		/// this wall, or null when no roof does.
		/// </summary>
		static BaseRoof FindRoofForWall(BaseWall wall) {
			BEnvironment environment = AECManager.GetEnvironment((wall.Document));
			foreach (var roof in environment.GetObjects(ObjectSearchScope.Global, null, typeof(BaseRoof), true).OfType<BaseRoof>()) {
				//find building envelope
				BaseObjectCollList list = new BaseObjectCollList();
				// A fresh list is filled for each roof, using the roof as parent for clipping, and
				// searched for the wall by Equals.
				FillCollectionWithObjects(environment, ObjectSearchScope.Building, null, AECManager.ClipObjectType.UseParent, new BaseObjectCollList { roof }, list);
				if (list.OfType<BaseWall>().Any(w => w.Equals(wall))) {
					return roof;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a frame under a sloped roof face: the face's first contour becomes sorted profile
		/// edges along the wall, which drive both plate creation and the stud heights per field.
		/// Same order of steps as ConstructFromRoofContour, but one edge set serves plates and
		/// studs.
		/// </summary>
		void ConstructFromRoofSlope(BaseWall wall, Poly3Ex roofSlopePlane) {
			// Clearing eventBeams, resetting axis and running CalculationBasis first gives every
			// later step the current wall geometry and grid.
			this.eventBeams.Clear();

			axis = new Line3(wall.CenterLine);

			this.CalculationBasis(wall, false, false);

			// Painting is suspended while beams are created; it is re-enabled at the end only if
			// DisableAllViewMans reported it had been enabled, so a caller's disabled state is
			// kept.
			bool collectionState = Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.Paint);

			// With no fields in the first row, no plates or studs are built, but InsertBeams still
			// runs.
			if (this.timberFieldGrid.Rows[0].GridFields.Count > 0) {

				Rect3 frame = new Rect3(new Vector3(0, 0, 0), timberFieldGrid.RealWidth, timberFieldGrid.RealHeight);
				timberFieldGrid.Contour.Clear();
				timberFieldGrid.Contour.Add(new Poly3Ex(frame.CreatePolygon()));

				double sillHeight = 0;
				double bottomPlateHeight, topPlateHeight;

				Poly3 contour = roofSlopePlane.Contours[0];
				//Rotate to Zero
				Poly3 rotatedContour = new Poly3(contour);
				// Rotating about axis.p1 by minus the wall angle lays the contour along the x
				// axis, e.g. a wall at 90° is turned by -90° so its length runs in x.
				rotatedContour.Rotate(axis.p1, Vector3.unitZ, -axis.Angle);
				Line3 rotatedCenterLine = new Line3(axis);
				rotatedCenterLine.Rotate(rotatedCenterLine.p1, Vector3.unitZ, -rotatedCenterLine.Angle);

				foreach (var p in rotatedContour.Points) {
					// Setting every y to axis.p1.y flattens the contour onto the vertical plane
					// through the rotated centre line, leaving x along the wall and z as height.
					p.y = axis.p1.y;
				}

				//Draw Wall Profile Slice
				//get Edges from contour
				Line3List frameLines = GetProfileEdges(new Poly3(rotatedContour), rotatedCenterLine);

				// The loop keeps running minima of start and end x over the lines seen so far and
				// swaps a line's ends when the end minimum has dropped below the start minimum.
				var lines = frameLines.OfType<Line3>().ToList();
				double x1Minima = double.MaxValue;
				double x2Minima = double.MaxValue;
				foreach (var line in lines) {
					x1Minima = Math.Min(x1Minima, line.p1.x);
					x2Minima = Math.Min(x2Minima, line.p2.x);

					if (x2Minima < x1Minima)
						line.SwapPoints();
				}

				// The list is refilled in ascending p1.x so edges run left to right along the
				// wall.
				frameLines.Clear();

				//sort on x order ascending
				foreach (var l in lines.OrderBy(line => line.p1.x)) {
					frameLines.Add(l);
				}

				//Draw Roof Profile Slice

				//delete if exist
				if (topPlateSolids?.Count > 0)
					topPlateSolids.ClearAndDispose();

				// Any previous cutters were disposed just above; the new pair is kept in
				// topPlateSolids.
				topPlateSolids = CreateEndCutters(rotatedCenterLine, axis);

				// CreateFramePlates sets sillHeight by ref and returns both plate heights; every
				// stud, jack, lintel and spacing stud below is placed with these three values, so
				// it must run first.
				this.CreateFramePlates(ref sillHeight, out bottomPlateHeight, out topPlateHeight, frameLines);

				// One list collects measurement values from CreateAdditionalStuds and InsertJacks;
				// on this path it is not passed to the per-field stud builder.
				List<double> measurementsToDisplay = new List<double>();
				if (middleIntersectionBeams.Count > 0) {
					CreateAdditionalStuds(sillHeight, bottomPlateHeight, topPlateHeight, measurementsToDisplay);
				}

				if (wall.intersectedWalls.Count > 0) {
					InsertJacks(wall, sillHeight, bottomPlateHeight, topPlateHeight, measurementsToDisplay);
				}

				//Draw each grid
				for (int col = 0; col < this.timberFieldGrid.Rows[0].GridFields.Count; col++) {
					var gridField = this.timberFieldGrid.Rows[0].GridFields[col] as TimberGridField;

					// Absent fields are skipped; on this path fields of zero width are still
					// built, unlike in ConstructRectangularFrame.
					if (gridField != null && gridField.State != FieldState.Absent) {

						// Each field gets a fresh copy of the unrotated contour along with the
						// sorted edges.
						BuildStudsFromGridField(gridField, sillHeight, bottomPlateHeight, topPlateHeight, col, new Poly3(contour), frameLines);

						//If field is opening field then add sill, cripple left and right plate
						if (gridField.IsOpeningField == true && gridField.OpeningPoly.Points.Count > 0) {
							InsertLintel(gridField, wall, sillHeight, bottomPlateHeight, topPlateHeight, col);

							//Add Trimmer
							InsertSpacingStuds(gridField, wall, sillHeight, bottomPlateHeight, topPlateHeight);
						}

						if (!gridField.IsOpeningField && UseNogging == true)
							InsertGableRoofStud(gridField, col);
					}
				}
			}

			// Runs even when the grid is empty, before painting is restored.
			InsertBeams(wall);
			if (collectionState)
				Application.ActiveDocument.EnableAllViewMans(true);
		}

		/// <summary>
		/// Builds a frame whose top follows a roof contour in the wall plane, as found by
		/// ConstructUnderRoof. Roof edges come from the rotated, flattened contour and wall edges
		/// from the unrotated contour against the centre line turned back; both sets are reoriented
		/// and sorted left to right.
		/// </summary>
		void ConstructFromRoofContour(BaseWall wall, Poly3Ex roofContour) {
			this.eventBeams.Clear();

			axis = new Line3(wall.CenterLine);

			this.CalculationBasis(wall, false, false);

			bool collectionState = Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.Paint);

			if (this.timberFieldGrid.Rows[0].GridFields.Count > 0) {

				Rect3 frame = new Rect3(new Vector3(0, 0, 0), timberFieldGrid.RealWidth, timberFieldGrid.RealHeight);
				timberFieldGrid.Contour.Clear();
				timberFieldGrid.Contour.Add(new Poly3Ex(frame.CreatePolygon()));

				double sillHeight = 0;
				double bottomPlateHeight, topPlateHeight;

				Poly3 contour = roofContour.Contours[0];
				//Rotate to Zero
				Poly3 rotatedContour = new Poly3(contour);
				rotatedContour.Rotate(axis.p1, Vector3.unitZ, -axis.Angle);
				Line3 rotatedCenterLine = new Line3(axis);
				rotatedCenterLine.Rotate(rotatedCenterLine.p1, Vector3.unitZ, -rotatedCenterLine.Angle);
				Line3 rotatedBackwardCenterLine = new Line3(rotatedCenterLine);
				// The rotated line is turned back by the wall angle, so it lies on the centre line
				// again.
				rotatedBackwardCenterLine.Rotate(rotatedBackwardCenterLine.p1, Vector3.unitZ, axis.Angle);

				foreach (var p in rotatedContour.Points) {
					p.y = axis.p1.y;
				}

				//Draw Wall Profile Slice
				//get Edges from contour
				Line3List roofEdges = GetProfileEdges(new Poly3(rotatedContour), rotatedCenterLine);
				// Wall edges come from the unrotated contour while roof edges come from the
				// rotated one; CreateFramePlatesOnCenterLine positions the frame from the wall edges and the roof edges shape
				// each field.
				Line3List wallEdges = GetProfileEdges(new Poly3(contour), rotatedBackwardCenterLine);

				var roofEdgesLines = roofEdges.OfType<Line3>().ToList();
				double x1Minima = double.MaxValue;
				double x2Minima = double.MaxValue;
				foreach (var line in roofEdgesLines) {
					x1Minima = Math.Min(x1Minima, line.p1.x);
					x2Minima = Math.Min(x2Minima, line.p2.x);

					if (x2Minima < x1Minima)
						line.SwapPoints();
				}

				roofEdges.Clear();

				//sort on x order ascending
				foreach (var l in roofEdgesLines.OrderBy(line => line.p1.x)) {
					roofEdges.Add(l);
				}

				// Same reorientation and ascending sort as for the roof edges; the minima are
				// reset so the two sets do not affect each other.
				var wallEdgesLines = wallEdges.OfType<Line3>().ToList();
				x1Minima = double.MaxValue;
				x2Minima = double.MaxValue;
				foreach (var line in wallEdgesLines) {
					x1Minima = Math.Min(x1Minima, line.p1.x);
					x2Minima = Math.Min(x2Minima, line.p2.x);

					if (x2Minima < x1Minima)
						line.SwapPoints();
				}

				wallEdges.Clear();

				//sort on x order ascending
				foreach (var l in wallEdgesLines.OrderBy(line => line.p1.x)) {
					wallEdges.Add(l);
				}

				//Draw Roof Profile Slice

				//delete if exist
				if (topPlateSolids?.Count > 0)
					topPlateSolids.ClearAndDispose();

				topPlateSolids = CreateEndCutters(rotatedCenterLine, axis);

				// Plates are placed from wallEdges here, while the per-field loop below shapes
				// studs from roofEdges.
				this.CreateFramePlatesOnCenterLine(ref sillHeight, out bottomPlateHeight, out topPlateHeight, wallEdges);

				List<double> measurementsToDisplay = new List<double>();
				if (middleIntersectionBeams.Count > 0) {
					CreateAdditionalStuds(sillHeight, bottomPlateHeight, topPlateHeight, measurementsToDisplay);
				}

				if (wall.intersectedWalls.Count > 0) {
					InsertJacks(wall, sillHeight, bottomPlateHeight, topPlateHeight, measurementsToDisplay);
				}

				//Draw each grid
				for (int col = 0; col < this.timberFieldGrid.Rows[0].GridFields.Count; col++) {
					var gridField = this.timberFieldGrid.Rows[0].GridFields[col] as TimberGridField;

					if (gridField != null && gridField.State != FieldState.Absent) {

						BuildStudsFromGridField(gridField, sillHeight, bottomPlateHeight, topPlateHeight, col, new Poly3(contour), roofEdges);

						//If field is opening field then add sill, cripple left and right plate
						if (gridField.IsOpeningField == true && gridField.OpeningPoly.Points.Count > 0) {
							InsertLintel(gridField, wall, sillHeight, bottomPlateHeight, topPlateHeight, col);

							//Add Trimmer
							InsertSpacingStuds(gridField, wall, sillHeight, bottomPlateHeight, topPlateHeight);
						}

						if (!gridField.IsOpeningField && UseNogging == true)
							InsertGableRoofStud(gridField, col);
					}
				}
			}

			InsertBeams(wall);
			if (collectionState)
				Application.ActiveDocument.EnableAllViewMans(true);
		}

		/// <summary>
		/// Builds two slab solids, 2 wide (y ±1), 20 tall from the line's z and 1 long in x, one at
		/// each end of the centre line, then turns both about p1 by the wall angle so they stand at
		/// the wall's ends.
		/// </summary>
		SolidCollList CreateEndCutters(Line3 centerLine, Line3 axisLine) {
			SolidCollList collection = new SolidCollList();

			Solid cutter1Solid = new Solid();
			Poly3 cutter1Poly = new Poly3();
			cutter1Poly.Points.Add(new Vector3(centerLine.p1.x, centerLine.p1.y - 1, centerLine.p1.z));
			cutter1Poly.Points.Add(new Vector3(centerLine.p1.x, centerLine.p1.y + 1, centerLine.p1.z));
			cutter1Poly.Points.Add(new Vector3(centerLine.p1.x, centerLine.p1.y + 1, centerLine.p1.z + 20));
			cutter1Poly.Points.Add(new Vector3(centerLine.p1.x, centerLine.p1.y - 1, centerLine.p1.z + 20));

			cutter1Poly.Closed = true;
			// Sweeping along +x spans p.x to p.x + 1; when the line runs toward +x the start slab
			// is shifted back to span p1.x - 1 to p1.x, beyond the start. E.g. p1.x = 0 gives -1
			// to 0.
			cutter1Solid.Sweep(cutter1Poly, new Vector3(1, 0, 0));
			if (centerLine.GetDirection(true).x > 0)
				cutter1Solid.Translate(-1, 0, 0);

			collection.Add(cutter1Solid);

			Solid cutter2Solid = new Solid();
			Poly3 cutter2Poly = new Poly3();
			cutter2Poly.Points.Add(new Vector3(centerLine.p2.x, centerLine.p2.y - 1, centerLine.p2.z));
			cutter2Poly.Points.Add(new Vector3(centerLine.p2.x, centerLine.p2.y + 1, centerLine.p2.z));
			cutter2Poly.Points.Add(new Vector3(centerLine.p2.x, centerLine.p2.y + 1, centerLine.p2.z + 20));
			cutter2Poly.Points.Add(new Vector3(centerLine.p2.x, centerLine.p2.y - 1, centerLine.p2.z + 20));

			cutter2Poly.Closed = true;
			cutter2Solid.Sweep(cutter2Poly, new Vector3(1, 0, 0));
			// The end slab moves back only for lines running toward -x, so for either direction it
			// lies beyond p2: running toward +x with p2.x = 5 it spans 5 to 6.
			if (centerLine.GetDirection(true).x < 0)
				cutter2Solid.Translate(-1, 0, 0);

			collection.Add(cutter2Solid);

			//rotate along z axis
			if (collection.Count > 0)
				collection.Rotate(centerLine.p1, Vector3.unitZ, axisLine.Angle);

			return collection;
		}

		/// <summary>
		/// Turns a profile contour into edges: straight-up, straight-down and bottom edges are
		/// dropped, and each remaining end whose plan position falls off the centre-line segment is
		/// moved onto the vertical through the nearer centre-line end.
		/// </summary>
		static Line3List GetProfileEdges(Poly3 contour, Line3 centerLine) {
			Line3List lines = new Line3List();
			// min is the lowest point of the contour; an edge is dropped as a bottom edge only
			// when both ends are within 1e-5 of its z.
			Vector3 min = contour.GetPointMin(AxisType.Z);

			foreach (Line3 line in contour.GetEdges()) {
				if (Math.Abs(line.GetDirection(true).z - 1) < 0.00001)
					continue;
				//remove vertical edges and edges lying on the lowest z plane
				if (!(Math.Abs(line.GetDirection(true).z + 1) < 0.00001) && !((Math.Abs(line.p1.z - min.z) < 0.00001) && (Math.Abs(line.p2.z - min.z) < 0.00001)))
					lines.Add(line);
			}

			//fix X and Z of a line to match the inner line
			foreach (Line3 line in lines) {
				// levelLine is the edge dropped to the centre line's z, used only to test whether
				// each end lies within the segment; the edge itself keeps its heights until an
				// intersection replaces an end.
				Line3 levelLine = new Line3(line);
				levelLine.p1.z = centerLine.p1.z;
				levelLine.p2.z = centerLine.p2.z;
				if (!levelLine.p1.OnLineSegment(centerLine.p1, centerLine.p2)) {
					if (levelLine.p1.GetDistanceTo(centerLine.p1) < levelLine.p1.GetDistanceTo(centerLine.p2)) {
						// The vertical runs from the centre-line end up to z = 100; when it does
						// not intersect the edge, the end is left as it was.
						var intersectionLine = new Line3();
						intersectionLine.p1 = new Vector3(centerLine.p1);
						intersectionLine.p2 = new Vector3(centerLine.p1);
						intersectionLine.p2.z = 100;

						var result = intersectionLine.Intersection(line);
						if (result.IsIntersecting == true && result.Intersection3 != null) {
							line.p1 = new Vector3(result.Intersection3);
						}
					}
					else {
						var intersectionLine = new Line3();
						intersectionLine.p1 = new Vector3(centerLine.p2);
						intersectionLine.p2 = new Vector3(centerLine.p2);
						intersectionLine.p2.z = 100;

						var result = intersectionLine.Intersection(line);
						if (result.IsIntersecting == true && result.Intersection3 != null) {
							// This assigns p1, matching the p1 branch above; levelLine is a copy, so
							// the checks read the unmodified ends while line is changed.
							line.p1 = new Vector3(result.Intersection3);
						}
					}
				}

				if (!levelLine.p2.OnLineSegment(centerLine.p1, centerLine.p2)) {
					if (levelLine.p2.GetDistanceTo(centerLine.p1) < levelLine.p2.GetDistanceTo(centerLine.p2)) {
						var intersectionLine = new Line3();
						intersectionLine.p1 = new Vector3(centerLine.p1);
						intersectionLine.p2 = new Vector3(centerLine.p1);
						intersectionLine.p2.z = 100;

						var result = intersectionLine.Intersection(line);
						if (result.IsIntersecting == true && result.Intersection3 != null) {
							line.p2 = new Vector3(result.Intersection3);
						}
					}
					else {
						var intersectionLine = new Line3();
						intersectionLine.p1 = new Vector3(centerLine.p2);
						intersectionLine.p2 = new Vector3(centerLine.p2);
						intersectionLine.p2.z = 100;

						var result = intersectionLine.Intersection(line);
						if (result.IsIntersecting == true && result.Intersection3 != null) {
							line.p2 = new Vector3(result.Intersection3);
						}
					}
				}
			}
			return lines;
		}

		/// <summary>
		/// Builds a frame of plain rectangles at the current height: plates from CreatePlates, then
		/// extra studs, jacks, per-field studs, lintels and nogging, then InsertBeams.
		/// </summary>
		void ConstructRectangularFrame(BaseWall wall) {
			eventBeams.Clear();

			axis = new Line3(wall.CenterLine);

			this.CalculationBasis(wall, false, false);

			// With no document on the wall the active document is used to suspend painting;
			// re-enabling below uses the wall's document if it has one by then, otherwise this
			// one.
			Document doc = wall.Document ?? Application.ActiveDocument;

			bool collectionState = doc.DisableAllViewMans(ViewManEnableToggleFlags.Paint);

			//only if grid in the wall is not empty
			if (this.timberFieldGrid.Rows[0].GridFields.Count > 0) {

				Rect3 frame = new Rect3(new Vector3(0, 0, 0), timberFieldGrid.RealWidth, timberFieldGrid.RealHeight);
				timberFieldGrid.Contour.Clear();
				timberFieldGrid.Contour.Add(new Poly3Ex(frame.CreatePolygon()));

				double sillHeight = 0;
				double bottomPlateHeight, topPlateHeight;
				this.CreatePlates(ref sillHeight, out bottomPlateHeight, out topPlateHeight);

				List<double> measurementsToDisplay = new List<double>();
				if (middleIntersectionBeams.Count > 0) {
					CreateAdditionalStuds(sillHeight, bottomPlateHeight, topPlateHeight, measurementsToDisplay);
				}

				if (wall.intersectedWalls.Count > 0) {
					InsertJacks(wall, sillHeight, bottomPlateHeight, topPlateHeight, measurementsToDisplay);
				}

				//Draw each grid
				for (int col = 0; col < this.timberFieldGrid.Rows[0].GridFields.Count; col++) {
					var gridField = this.timberFieldGrid.Rows[0].GridFields[col] as TimberGridField;

					// Fields of zero or negative width are skipped as well as absent ones.
					if (gridField != null && gridField.State != FieldState.Absent && gridField.Width > 0) {

						// InsertStud receives the measurement list already filled by
						// CreateAdditionalStuds and InsertJacks, so its values share one list with
						// theirs.
						InsertStud(gridField, sillHeight, bottomPlateHeight, topPlateHeight, col, measurementsToDisplay);

						//If field is opening field then add sill, cripple left and right plate
						if (gridField.IsOpeningField == true && gridField.OpeningPoly.Points.Count > 0) {
							InsertLintel(gridField, wall, sillHeight, bottomPlateHeight, topPlateHeight, col);

							//Add Trimmer
							InsertSpacingStuds(gridField, wall, sillHeight, bottomPlateHeight, topPlateHeight);
						}

						// Nogging is added only to non-opening fields and only when UseNogging is
						// set; opening fields get a lintel and spacing studs instead.
						if (!gridField.IsOpeningField && UseNogging == true)
							InsertGableRoofStud(gridField, col);
					}
				}
			}

			InsertBeams(wall);

			if (collectionState) {
				if (wall.Document != null)
					wall.Document.EnableAllViewMans(true);
				else
					doc.EnableAllViewMans(true);
			}
		}
	}
}
