/*
 * Builds the front-view drawing of a timber-framed wall as a list of display items: sill, bottom
 * and top plates, studs, noggings, headers, cripples, opening outlines, grid field areas and
 * additional beams. The wall contour from PolyFromWallModule is shifted so its lowest point lies
 * on y = 0, trimmed to the axis span, and then serves as the clipping boundary for every timber
 * piece. Each piece starts as a rectangle in local coordinates. It is flipped in x when the view
 * is mirrored, placed along the axis, clipped, and wrapped in a FrontViewDisplayItem whose Tag
 * chain leads back to its grid field. The method reads the timberFieldGrid,
 * middleIntersectionBeams and textureTransforms fields and reassigns axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyCore.Hatchures;
using Cad.CyCore.V2D;
using Cad.CyAEC;
using Cad.CyGUI;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using static Cad.CyMath.Util;
using Cad.CyUtil;
using Cad.CyVisu.Public;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Grid;

namespace Cad.PlugIns.TimberConstruction
{
	public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
	{
		/// <summary>
		/// Returns the items in drawing order. First come the sill plate, the intersecting-wall
		/// markers, the top plates and the general studs. Then, for each grid field, come its
		/// opening pieces, nogging, stud, grid area and end stud. At the end of each row come the
		/// bottom-plate pieces and the additional beams. The list is empty when the grid has no
		/// rows or the wall contour area is below 1E-05.
		/// </summary>
		public List<FrontViewDisplayItem> GetDisplayListPolygons(Vector2 zeroVector, ViewManFrontView viewMan, BaseWall parentWall, Color cellColor, bool loadTex)
		{
			// mirrored is true when the selected segment's angle differs from the center line's
			// angle by 1E-05 or more. Every piece is then flipped with Scale(-1, 1) and placed at
			// the negated axis start. Without a selected segment the view is not mirrored.
			bool mirrored = false;
			if (parentWall.SelectedSegment != null)
			{
				mirrored = !(Math.Abs(parentWall.CenterLine.Angle - parentWall.SelectedSegment.Angle) < 1E-05);
			}
			List<FrontViewDisplayItem> displayItems = new List<FrontViewDisplayItem>();
			// Two fills share one texture. hatchFillProperties is used for plates, headers, lower
			// noggings, cripples and general studs. turnedHatchFillProperties, turned a further 90
			// degrees, is used for noggings, field studs and additional beams. Both get an image
			// only when the first material has a base texture that loads.
			HatchFillProperties hatchFillProperties = new HatchFillProperties();
			HatchFillProperties turnedHatchFillProperties = new HatchFillProperties();
			hatchFillProperties.FillStyle = FillStyle.SolidColor;
			if (base.Materials.Count > 0)
			{
				if (base.Materials[0].VisuMaterial?.BaseTexture != null)
				{
					Vector3 scale = new Vector3();
					Vector3 translation = new Vector3();
					Vector3 rotation = new Vector3();
					Vector3 skew = new Vector3();
					ITexture texture = SceneManager.LoadTexture(base.Materials[0].VisuMaterial.BaseTexture.Name);
					Image image = texture?.CreateBitmap();
					// The first texture transform is split into scale, translation, rotation and
					// skew, and only the scale and the z rotation are used. An x scale of 0.5
					// gives a texture width of 1 / 0.5 = 2.
					Matrix4.Decompose(textureTransforms[0].Matrix, scale, translation, rotation, skew);
					hatchFillProperties.TextureDimensions = new Vector2(1.0 / scale.x, 1.0 / scale.y);
					hatchFillProperties.Rotation = rotation.z;
					turnedHatchFillProperties.TextureDimensions = new Vector2(1.0 / scale.x, 1.0 / scale.y);
					turnedHatchFillProperties.Rotation = rotation.z + Util.DegreesToRadians(90.0);
					// If the texture cannot be loaded, both fills fall back to a solid colour but
					// keep the computed size and rotation.
					if (texture != null)
					{
						hatchFillProperties.Image = image;
						hatchFillProperties.FillStyle = FillStyle.Image;
						turnedHatchFillProperties.Image = image;
						turnedHatchFillProperties.FillStyle = FillStyle.Image;
					}
					else
					{
						hatchFillProperties.FillStyle = FillStyle.SolidColor;
						turnedHatchFillProperties.FillStyle = FillStyle.SolidColor;
					}
				}
			}
			Poly2 outline = new Poly2();
			// Nothing is drawn without grid rows; the method then returns the empty list.
			if (timberFieldGrid.Rows.Count > 0)
			{
				// axis is reset to the parent wall's center line on each call before it is turned
				// and moved to the origin further down.
				axis = new Line3(((BaseWall)base.Parent).CenterLine);
				// The last holeCount polygons of this list are the contours that PolyFromWallModule
				// reports separately, and they are split off further down.
				Poly2ExList contours = PolyFromWallModule(parentWall, mirrored, out Line2 referenceLine, out int holeCount);
				// This return happens before CalculationBasis runs, so a wall with no contour area
				// leaves that step undone.
				if (Math.Abs(contours.Area) < 1E-05)
				{
					return displayItems;
				}
				CalculationBasis(parentWall, true, false);
				// centerLine and span are turned by the same angle about the same point.
				// axisOffset is therefore the x distance between the start of the center line and
				// the start of the axis, and it becomes the x shift applied to the contours.
				Line3 centerLine = new Line3(((BaseWall)base.Parent).CenterLine);
				Line3 span = new Line3(axis);
				span.Rotate(centerLine.p1, Vector3.unitZ, axis.Angle);
				centerLine.Rotate(centerLine.p1, Vector3.unitZ, axis.Angle);
				double axisOffset = span.p1.x - centerLine.p1.x;
				// span is moved so its first point is the origin.
				span.Translate(-span.p1);
				// originalAxis keeps the unmoved axis for the intersecting-wall markers and the
				// additional-beam offset. axis itself is turned and moved so its first point is
				// the origin.
				Line3 originalAxis = new Line3(axis);
				axis.Rotate(axis.p1, Vector3.unitZ, axis.Angle);
				axis.Translate(-axis.p1);
				// Mirroring negates span's x values and swaps its ends, so p1 stays the left end.
				// A span from 0 to 4 becomes -4 to 0.
				if (mirrored)
				{
					span.p1.x *= -1.0;
					span.p2.x *= -1.0;
					span.SwapPoints();
				}
				// mask covers exactly the span in x and reaches 1000 below and above the reference
				// line's start. For contours within that height, intersecting with it only trims
				// what sticks out left or right of the span.
				Poly2 mask = new Poly2
				{
					Points = 
					{
						new Vector2(span.p1.x, referenceLine.p1.y - 1000.0),
						new Vector2(span.p2.x, referenceLine.p1.y - 1000.0),
						new Vector2(span.p2.x, referenceLine.p1.y + 1000.0),
						new Vector2(span.p1.x, referenceLine.p1.y + 1000.0)
					}
				};
				// bottomY is the lowest y of the first polygon of every contour. Shifting by
				// -bottomY puts that point on y = 0, and the sill and bottom plate placement
				// builds on that. Contours from -0.3 to 2.7 end up from 0 to 3.0.
				double bottomY = double.MaxValue;
				foreach (Poly2Ex contour in contours)
				{
					double minY = contour[0].GetPointMin(AxisType.Y).y;
					if (minY < bottomY)
					{
						bottomY = minY;
					}
				}
				// In x the shift is -axisOffset, or +axisOffset when mirrored.
				contours.Translate(new Vector2(mirrored ? axisOffset : (-axisOffset), -bottomY));
				Poly2List wallPolygons = new Poly2List();
				// Only the first polygon of each contour is kept, and it gets the NegativeNonZero
				// winding rule before clipping.
				foreach (Poly2Ex contour in contours)
				{
					contour[0].Winding = WindingRule.NegativeNonZero;
					wallPolygons.Add(contour[0]);
				}
				// Moves the trailing holeCount polygons off the end of the list, so their order is
				// reversed.
				Poly2List splitContours = new Poly2List();
				// With holeCount 2 and five polygons, indices 4 and then 3 move to splitContours,
				// and three polygons remain.
				for (int i = 0; i < holeCount; i++)
				{
					splitContours.Add(wallPolygons[wallPolygons.Count - 1]);
					wallPolygons.RemoveAt(wallPolygons.Count - 1);
				}
				// Each split-off contour is cut to the bounding box of the remaining polygons. Its
				// first piece is grown by 0.001 before all pieces are added back and unified with
				// the rest.
				foreach (Poly2 splitContour in splitContours)
				{
					Poly2List insideBox = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, splitContour, wallPolygons.GetBBox().CreatePolygon());
					if (insideBox != null && insideBox.Count > 0)
					{
						insideBox[0].Winding = WindingRule.NegativeNonZero;
						insideBox[0].Inflate(0.001);
						wallPolygons.AddRange(insideBox);
					}
				}
				wallPolygons = Poly2Clipper.UnifyPolygons(wallPolygons);
				// Slivers are removed only when the union gives more than one polygon: invalid
				// ones and those under 0.01 in area go. j is stepped back so the polygon that
				// moves into the freed index is still checked. A single polygon is kept as it is.
				if (wallPolygons.Count > 1)
				{
					for (int j = 0; j < wallPolygons.Count; j++)
					{
						Poly2 polygon = wallPolygons[j];
						if (!polygon.IsValid || polygon.Area < 0.01)
						{
							wallPolygons.Remove(polygon);
							j--;
						}
						else
						{
							polygon.RemoveDuplicates();
						}
					}
				}
				// outline is the same object as wallPolygons[0], so trimming to the mask in the
				// next loop changes it too.
				outline = wallPolygons[0];
				// topY becomes the highest y of all trimmed contours; it is the top edge the top
				// plate and studs hang from.
				double topY = double.MinValue;
				outline.RemoveUnnecessaryPoints();
				foreach (Poly2 polygon in wallPolygons)
				{
					// Each polygon is replaced in place by its first piece inside the mask. A
					// polygon with no part inside the mask is left unchanged.
					Poly2List insideMask = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, polygon, mask);
					if (insideMask != null && insideMask.Count > 0)
					{
						polygon.CopyValuesFrom(insideMask[0]);
					}
					polygon.RemoveDuplicates();
					double maxY = polygon.GetPointMax(AxisType.Y).y;
					if (maxY > topY)
					{
						topY = maxY;
					}
				}
				// sillHeight is 0 without a sill plate, so sillHeight + bottomPlateHeight still
				// gives the top of the bottom plate.
				double sillHeight = (UseSillPlate ? GetWoodDimension(TimberFramePartType.SillWallPlate, true) : 0.0);
				if (UseSillPlate)
				{
					// The plate spans the axis length and is centred on the axis midpoint in x,
					// negated when mirrored. The y shift of half its height puts the underside of
					// an origin-centred rectangle on y = 0.
					Poly2 sillPlate = CreateRectangle(axis.Length, sillHeight);
					if (!mirrored)
					{
						sillPlate.Translate(axis.p1.MidPoint(axis.p2).x, sillHeight / 2.0);
					}
					else
					{
						sillPlate.Translate(-axis.p1.MidPoint(axis.p2).x, sillHeight / 2.0);
					}
					// The sill plate gets a new plain HatchFillProperties rather than the texture
					// fill. Its polygon's Tag points to the item.
					FrontViewDisplayItem sillPlateItem = new FrontViewDisplayItem(new V2DPolygon(sillPlate, new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon), allowMouseSelection: true);
					sillPlate.Tag = sillPlateItem;
					displayItems.Add(sillPlateItem);
				}
				// The bottom plate sits on the sill: with a 0.06 sill and a 0.12 plate, its centre
				// is at 0.06 + 0.06 = 0.12 and it spans 0.06 to 0.18. It is not drawn here;
				// openings cut it first, and its pieces are drawn per row.
				double bottomPlateHeight = GetWoodDimension(TimberFramePartType.BottomPlate, true);
				Poly2 bottomPlate = CreateRectangle(axis.Length, bottomPlateHeight);
				if (!mirrored)
				{
					bottomPlate.Translate(axis.p1.MidPoint(axis.p2).x, sillHeight + bottomPlateHeight / 2.0);
				}
				else
				{
					bottomPlate.Translate(-axis.p1.MidPoint(axis.p2).x, sillHeight + bottomPlateHeight / 2.0);
				}
				// pointMin and pointMax are the outline's leftmost and rightmost points. They are
				// read before the edge loops, so moving edges does not change which x counts as an
				// outer side.
				Vector2 pointMin = outline.GetPointMin(AxisType.X);
				Vector2 pointMax = outline.GetPointMax(AxisType.X);
				Vector2 bottomPlateMin = bottomPlate.GetPointMin(AxisType.X);
				Line2List nonVerticalEdges = new Line2List();
				outline.RemoveUnnecessaryPoints();
				// Edges are walked from the leftmost point to the last index and then from index 0
				// up to it, so each edge is visited once. Edges with an absolute slope below 99999
				// are collected in nonVerticalEdges.
				int startIndex = outline.Points.IndexOf(pointMin);
				for (int k = startIndex; k < outline.Points.Count; k++)
				{
					Line2 edge = outline.GetEdge(k, true);
					// Edges with a slope below 99999 either way count as not vertical.
					if (Util.Abs(edge.Slope) < 99999.0)
					{
						nonVerticalEdges.Add(outline.GetEdge(k, true));
					}
					else if (Math.Abs(edge.p1.x - pointMin.x) < 1E-05)
					{
						// A vertical edge on the leftmost x has both ends moved to span.p1.x. A
						// left side at x 0.02 with the span starting at 0 thus ends at x = 0.
						if (pointMin.x != span.p1.x)
						{
							int p1Index = outline.Points.IndexOf(edge.p1);
							int p2Index = outline.Points.IndexOf(edge.p2);
							outline.Points[p1Index].x = span.p1.x;
							outline.Points[p2Index].x = span.p1.x;
						}
					}
					else if (Math.Abs(edge.p2.x - pointMax.x) < 1E-05 && pointMax.x != span.p2.x)
					{
						// In the same way, a vertical edge ending on the rightmost x has both ends
						// moved to span.p2.x.
						int p1Index = outline.Points.IndexOf(edge.p1);
						int p2Index = outline.Points.IndexOf(edge.p2);
						outline.Points[p1Index].x = span.p2.x;
						outline.Points[p2Index].x = span.p2.x;
					}
				}
				// The second pass applies the same rules to the edges before the start index. Here
				// the left side moves only when it lies right of span.p1.x, and the right side
				// only when it differs from span.p2.x by more than 1E-05.
				for (int l = 0; l < startIndex; l++)
				{
					Line2 edge = outline.GetEdge(l, true);
					if (Util.Abs(edge.Slope) < 99999.0)
					{
						nonVerticalEdges.Add(outline.GetEdge(l, true));
					}
					else if (Math.Abs(edge.p1.x - pointMin.x) < 1E-05)
					{
						if (pointMin.x > span.p1.x)
						{
							int p1Index = outline.Points.IndexOf(edge.p1);
							int p2Index = outline.Points.IndexOf(edge.p2);
							outline.Points[p1Index].x = span.p1.x;
							outline.Points[p2Index].x = span.p1.x;
						}
					}
					else if (Math.Abs(edge.p2.x - pointMax.x) < 1E-05 && Math.Abs(pointMax.x - span.p2.x) > 1E-05)
					{
						int p1Index = outline.Points.IndexOf(edge.p1);
						int p2Index = outline.Points.IndexOf(edge.p2);
						outline.Points[p1Index].x = span.p2.x;
						outline.Points[p2Index].x = span.p2.x;
					}
				}
				double topPlateHeight = GetWoodDimension(TimberFramePartType.SideWallPlate, true);
				// fullOutline keeps the full outline, while outline is shrunk inward by the top plate depth
				// on every non-vertical edge that lies above the bottom. The difference between
				// the two is the top plate.
				Poly2 fullOutline = new Poly2(outline);
				// Each edge with an absolute slope below 10000 and an end above the outline bottom
				// is pushed inward by topPlateHeight. The edge is first moved on a copy. If the
				// area grew, the move went outward, so the real outline is moved the other way;
				// otherwise the copy is taken. outlineMinY is read again each time because earlier
				// moves can change it.
				for (int m = 0; m < outline.Points.Count; m++)
				{
					double outlineMinY = outline.GetPointMin(AxisType.Y).y;
					Line2 edge = outline.GetEdge(m);
					if (Util.Abs(edge.Slope) < 10000.0 && (Util.Abs(edge.p1.y) > outlineMinY + 1E-05 || Util.Abs(edge.p2.y) > outlineMinY + 1E-05))
					{
						Poly2 trial = new Poly2(outline);
						double area = trial.Area;
						trial.MoveEdgeParallel(m, topPlateHeight);
						if (trial.Area > area)
						{
							outline.MoveEdgeParallel(m, 0.0 - topPlateHeight);
						}
						else
						{
							outline.CopyValuesFrom(trial);
						}
					}
				}
				// Intersecting walls are marked using the shrunk outline's bounding-box height and
				// the unmoved axis.
				AddIntersectingWallMarkers(parentWall, mirrored, displayItems, outline.GetBBox().Height, originalAxis);
				// bottomPlatePieces is the bottom plate cut to the span. Opening fields cut it
				// further.
				Poly2List bottomPlatePieces = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, bottomPlate, mask);
				Poly2List topPlates = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, fullOutline, outline);
				// If the outline produced no band, a flat top plate of thickness topPlateHeight is
				// placed just under topY.
				if (topPlates == null || topPlates.Count == 0)
				{
					// With topY 2.5 and topPlateHeight 0.06, the flat plate is centred at 2.47 and
					// spans 2.44 to 2.5.
					Poly2 flatTopPlate = CreateRectangle(axis.Length, topPlateHeight);
					if (!mirrored)
					{
						flatTopPlate.Translate(axis.p1.MidPoint(axis.p2).x, topY - topPlateHeight / 2.0);
					}
					else
					{
						flatTopPlate.Translate(-axis.p1.MidPoint(axis.p2).x, topY - topPlateHeight / 2.0);
					}
					Poly2List flatTopPlates = new Poly2List();
					flatTopPlates.Add(flatTopPlate);
					topPlates = flatTopPlates;
				}
				else
				{
					// Invalid pieces are removed, with n stepped back. Each remaining piece loses
					// its overlap with the bottom plate and keeps the first valid remainder. If
					// nothing valid remains, the piece stays as it was.
					for (int n = 0; n < topPlates.Count; n++)
					{
						if (!topPlates[n].IsValid)
						{
							topPlates.Remove(topPlates[n--]);
							continue;
						}
						Poly2List withoutBottomPlate = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, topPlates[n], bottomPlate);
						if (withoutBottomPlate != null)
						{
							for (int k = 0; k < withoutBottomPlate.Count; k++)
							{
								if (!withoutBottomPlate[k].IsValid)
								{
									withoutBottomPlate.Remove(withoutBottomPlate[k--]);
								}
							}
							if (withoutBottomPlate.Count > 0)
							{
								topPlates[n].CopyValuesFrom(withoutBottomPlate[0]);
							}
						}
					}
				}
				// Each plate is cut back to fullOutline. Plates under 0.0001 in area are then
				// removed, with i stepped back after each removal.
				foreach (Poly2 topPlate in topPlates)
				{
					Poly2List insideOutline = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, topPlate, fullOutline);
					if (insideOutline != null && insideOutline.Count > 0)
					{
						topPlate.CopyValuesFrom(insideOutline[0]);
					}
				}
				for (int i = 0; i < topPlates.Count; i++)
				{
					if (topPlates[i].Area < 0.0001)
					{
						topPlates.Remove(topPlates[i--]);
					}
				}
				// plateBounds covers the bottom plate's x extent and reaches from those points' y
				// up to the full outline's bounding-box height. Each top plate is cut to it before
				// it is drawn.
				Poly2 plateBounds = new Poly2();
				plateBounds.AddPoint(bottomPlateMin);
				plateBounds.AddPoint(bottomPlate.GetPointMax(AxisType.X));
				plateBounds.AddPoint(bottomPlate.GetPointMax(AxisType.X));
				double outlineHeight = fullOutline.GetBBox().Height;
				plateBounds.AddPoint(new Vector2(plateBounds.Points[plateBounds.Points.Count - 1].x, outlineHeight));
				plateBounds.AddPoint(new Vector2(bottomPlateMin.x, outlineHeight));
				plateBounds.Closed = true;
				foreach (Poly2 topPlate in topPlates)
				{
					Poly2List insideBounds = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, topPlate, plateBounds);
					if (insideBounds != null)
					{
						topPlate.CopyValuesFrom(insideBounds[0]);
					}
					// Each top plate gets its own copy of the texture fill, and the shape's Tag
					// links to its display item.
					V2DPolygon topPlateShape = new V2DPolygon(topPlate, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
					FrontViewDisplayItem topPlateItem = new FrontViewDisplayItem(topPlateShape, allowMouseSelection: true);
					topPlateShape.Tag = topPlateItem;
					displayItems.Add(topPlateItem);
				}
				// The top plates are taken out of fullOutline, but only when exactly one region remains;
				// otherwise fullOutline keeps its full outline.
				Poly2List clipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, new Poly2Ex(fullOutline), topPlates);
				if (clipped != null && clipped.Count == 1)
				{
					fullOutline.CopyValuesFrom(clipped[0]);
				}
				// A general stud runs from the top of the bottom plate (sill + bottom height) up
				// to the underside of the top plate. The clip against fullOutline trims it under sloped
				// tops.
				foreach (double beamPosition in middleIntersectionBeams)
				{
					double x = 0.0;
					// studHeight runs from the top of the bottom plate to the underside of the top
					// plate. With topY 2.5 and top, sill and bottom plates of 0.06 each, it is 2.5
					// - 0.18 = 2.32, so the stud spans 0.12 to 2.44.
					double studHeight = topY - topPlateHeight - (UseSillPlate ? GetWoodDimension(TimberFramePartType.SillWallPlate, true) : 0.0) - bottomPlateHeight;
					double studWidth = GetWoodDimension(TimberFramePartType.Noggings, true);
					Poly2Ex stud = new Poly2Ex(new Poly2
					{
						Points = 
						{
							new Vector2(beamPosition - studWidth / 2.0, topY - topPlateHeight - studHeight),
							new Vector2(beamPosition + studWidth / 2.0, topY - topPlateHeight - studHeight),
							new Vector2(beamPosition + studWidth / 2.0, topY - topPlateHeight),
							new Vector2(beamPosition - studWidth / 2.0, topY - topPlateHeight)
						},
						Closed = true
					});
					// Positions in middleIntersectionBeams are taken from the axis start.
					// Mirroring flips the stud about x = 0 and then moves it by -axis.p1.x.
					if (mirrored)
					{
						stud.Scale(-1.0, 1.0);
						stud.Translate(0.0 - axis.p1.x - x, 0.0);
					}
					else
					{
						stud.Translate(axis.p1.x + x, 0.0);
					}
					// The stud is drawn only if its part inside fullOutline is valid. It then
					// loses any overlap with the top plates, within a tolerance of 0.005.
					clipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, stud[0], fullOutline);
					if ((clipped?.Count > 0) && clipped[0].IsValid)
					{
						stud[0].CopyValuesFrom(clipped[0]);
						clipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, stud, topPlates, 0.005);
						if ((clipped?.Count > 0) && clipped[0].IsValid)
						{
							stud[0].CopyValuesFrom(clipped[0]);
						}
						V2DPolygon studShape = new V2DPolygon(stud, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
						FrontViewDisplayItem studItem = new FrontViewDisplayItem(studShape, allowMouseSelection: true);
						studShape.Tag = studItem;
						displayItems.Add(studItem);
					}
				}
				for (int rowIndex = 0; rowIndex < timberFieldGrid.Rows.Count; rowIndex++)
				{
					GridRowBase gridRowBase = timberFieldGrid.Rows[rowIndex];
					// noggingHeight is read once per row and its sign is flipped after each
					// nogging, which staggers the noggings within a row.
					double noggingHeight = GetWoodDimension(TimberFramePartType.TopPlate, false);
					for (int fieldIndex = 0; fieldIndex < gridRowBase.GridFields.Count; fieldIndex++)
					{
						TimberGridField timberGridField = gridRowBase.GridFields[fieldIndex] as TimberGridField;
						if (timberGridField == null || timberGridField.State == FieldState.Deleted)
						{
							continue;
						}
						// Field studs use the Noggings dimension as their width, like the general
						// studs.
						double studWidth = GetWoodDimension(TimberFramePartType.Noggings, true);
						bool omitEndStud = false;
						Poly2List fieldClipped;
						// Only opening fields with a non-empty OpeningPoly get a lower nogging,
						// header, opening outline and cripples.
						if (timberGridField.IsOpeningField && timberGridField.OpeningPoly?.Points.Count > 0)
						{
							// omitEndStud is set when the opening reaches into the field's right stud
							// zone; the closing end stud of that field is then left out.
							if (timberGridField.OpeningPoly.GetPointMax(AxisType.X).x > timberGridField.Right - StudDimensions.x)
							{
								omitEndStud = true;
							}
							// The opening's y values include LowerLevel, so every piece built from
							// it is moved by -LowerLevel when placed. An opening bottom equal to
							// LowerLevel gets no lower nogging and no lower cripples.
							Poly2 opening = new Poly2(timberGridField.OpeningPoly);
							double openingRight = opening.GetPointMax(AxisType.X).x;
							double openingLeft = opening.GetPointMin(AxisType.X).x;
							double openingTop = opening.GetPointMax(AxisType.Y).y;
							double openingBottom = opening.GetPointMin(AxisType.Y).y;
							if (Math.Abs(openingBottom - parentWall.LowerLevel) > 1E-06)
							{
								// The lower nogging is studWidth tall, ends LowerDistance below
								// the opening and reaches LateralDistance past it on both sides.
								// An opening from x 1.0 to 2.0 with bottom 0.9, lateral 0.05,
								// lower 0.02 and studWidth 0.06 gives x 0.95 to 2.05 and y 0.82 to
								// 0.88, before the LowerLevel shift.
								Poly2Ex lowerNogging = new Poly2Ex(new Poly2
								{
									Points = 
									{
										new Vector2(openingLeft - timberGridField.OpeningDistances.LateralDistance, openingBottom - timberGridField.OpeningDistances.LowerDistance - studWidth),
										new Vector2(openingRight + timberGridField.OpeningDistances.LateralDistance, openingBottom - timberGridField.OpeningDistances.LowerDistance - studWidth),
										new Vector2(openingRight + timberGridField.OpeningDistances.LateralDistance, openingBottom - timberGridField.OpeningDistances.LowerDistance),
										new Vector2(openingLeft - timberGridField.OpeningDistances.LateralDistance, openingBottom - timberGridField.OpeningDistances.LowerDistance)
									},
									Closed = true
								});
								if (mirrored)
								{
									lowerNogging.Scale(-1.0, 1.0);
									lowerNogging.Translate(0.0 - axis.p1.x, 0.0 - parentWall.LowerLevel);
								}
								else
								{
									lowerNogging.Translate(axis.p1.x, 0.0 - parentWall.LowerLevel);
								}
								// The lower nogging is kept only when its part inside the wall
								// polygons is valid.
								clipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, lowerNogging, wallPolygons, 0.005);
								if ((clipped?.Count > 0) && clipped[0].IsValid)
								{
									lowerNogging[0].CopyValuesFrom(clipped[0]);
									V2DPolygon lowerNoggingShape = new V2DPolygon(lowerNogging, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem lowerNoggingItem = new FrontViewDisplayItem(lowerNoggingShape, allowMouseSelection: true);
									lowerNoggingItem.Tag = timberGridField;
									lowerNoggingShape.Tag = lowerNoggingItem;
									displayItems.Add(lowerNoggingItem);
								}
							}
							// The header has the nogging's width, starts UpperDistance above the
							// opening top and is studWidth tall. It is clipped to fullOutline but
							// drawn uncut if the clip gives nothing valid.
							Poly2Ex header = new Poly2Ex(new Poly2
							{
								Points = 
								{
									new Vector2(openingLeft - timberGridField.OpeningDistances.LateralDistance, openingTop + timberGridField.OpeningDistances.UpperDistance),
									new Vector2(openingRight + timberGridField.OpeningDistances.LateralDistance, openingTop + timberGridField.OpeningDistances.UpperDistance),
									new Vector2(openingRight + timberGridField.OpeningDistances.LateralDistance, openingTop + timberGridField.OpeningDistances.UpperDistance + studWidth),
									new Vector2(openingLeft - timberGridField.OpeningDistances.LateralDistance, openingTop + timberGridField.OpeningDistances.UpperDistance + studWidth)
								},
								Closed = true
							});
							if (mirrored)
							{
								header.Scale(-1.0, 1.0);
								header.Translate(0.0 - axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							else
							{
								header.Translate(axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, header[0], fullOutline);
							if ((fieldClipped?.Count > 0) && fieldClipped[0].IsValid)
							{
								header[0].CopyValuesFrom(fieldClipped[0]);
							}
							V2DPolygon headerShape = new V2DPolygon(header, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
							FrontViewDisplayItem headerItem = new FrontViewDisplayItem(headerShape, allowMouseSelection: true);
							// Field pieces carry the grid field in the item's Tag, and the shape's
							// Tag carries the item.
							headerItem.Tag = timberGridField;
							headerShape.Tag = headerItem;
							displayItems.Add(headerItem);
							// The opening outline is drawn as its own item with a plain fill, and
							// each current bottom-plate piece loses the part under it. Pieces that
							// vanish are dropped and the shared list is refilled, so later
							// openings cut what earlier ones left.
							Poly2Ex openingOutline = new Poly2Ex(opening);
							if (mirrored)
							{
								openingOutline.Scale(-1.0, 1.0);
								openingOutline.Translate(0.0 - axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							else
							{
								openingOutline.Translate(axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							Poly2List remainingPieces = new Poly2List();
							foreach (Poly2 piece in bottomPlatePieces)
							{
								Poly2List cutPieces = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, piece, openingOutline[0]);
								if (cutPieces != null && cutPieces.Count > 0)
								{
									remainingPieces.AddRange(cutPieces);
								}
							}
							bottomPlatePieces.Clear();
							if (remainingPieces != null)
							{
								bottomPlatePieces.AddRange(remainingPieces);
							}
							V2DPolygon openingShape = new V2DPolygon(openingOutline, new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
							FrontViewDisplayItem openingItem = new FrontViewDisplayItem(openingShape, allowMouseSelection: true);
							// The Tags form a chain from the item to the opening polygon and from
							// there to the grid field.
							openingItem.Tag = openingOutline;
							openingOutline.Tag = timberGridField;
							openingShape.Tag = openingItem;
							displayItems.Add(openingItem);
							foreach (double studPosition in (List<double>)timberGridField.SpacingStuds)
							{
								// The upper cripple fills the space from the header top to the
								// underside of the top plate. With topY 2.5, top plate 0.06,
								// opening top 2.0 above LowerLevel, UpperDistance 0.02 and nogging
								// 0.06, the height is 2.44 - 2.08 = 0.36, so it spans 2.08 to
								// 2.44.
								double crippleHeight = topY - topPlateHeight - (timberGridField.OpeningPoly.GetPointMax(AxisType.Y).y - parentWall.LowerLevel + timberGridField.OpeningDistances.UpperDistance + GetWoodDimension(TimberFramePartType.Noggings, true));
								double crippleWidth = GetWoodDimension(TimberFramePartType.Noggings, true);
								Poly2Ex upperCripple = new Poly2Ex(new Poly2
								{
									Points = 
									{
										new Vector2(studPosition - crippleWidth / 2.0, topY - topPlateHeight - crippleHeight),
										new Vector2(studPosition + crippleWidth / 2.0, topY - topPlateHeight - crippleHeight),
										new Vector2(studPosition + crippleWidth / 2.0, topY - topPlateHeight),
										new Vector2(studPosition - crippleWidth / 2.0, topY - topPlateHeight)
									},
									Closed = true
								});
								// The extra half-width shift puts the cripple's right edge on
								// studPosition, or its left edge when mirrored. At 1.0 with width
								// 0.06 it spans 0.94 to 1.0, plus axis.p1.x.
								if (mirrored)
								{
									upperCripple.Scale(-1.0, 1.0);
									upperCripple.Translate(0.0 - axis.p1.x + crippleWidth / 2.0, 0.0);
								}
								else
								{
									upperCripple.Translate(axis.p1.x - crippleWidth / 2.0, 0.0);
								}
								// The upper cripple is kept only when its part inside the wall
								// polygons is valid, within a tolerance of 0.0005.
								clipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, upperCripple, wallPolygons, 0.0005);
								if ((clipped?.Count > 0) && clipped[0].IsValid)
								{
									upperCripple[0].CopyValuesFrom(clipped[0]);
									V2DPolygon upperCrippleShape = new V2DPolygon(upperCripple, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem upperCrippleItem = new FrontViewDisplayItem(upperCrippleShape, allowMouseSelection: true);
									upperCrippleItem.Tag = timberGridField;
									upperCrippleShape.Tag = upperCrippleItem;
									displayItems.Add(upperCrippleItem);
								}
								if (Math.Abs(openingBottom - parentWall.LowerLevel) > 1E-06)
								{
									// The lower cripple rises from the top of the bottom plate.
									// With opening bottom 0.9 above LowerLevel, LowerDistance
									// 0.02, StudDimensions.x 0.06 and sill and bottom plate 0.06
									// each, its height is 0.9 - 0.2 = 0.70, so it spans 0.12 to
									// 0.82, the lower nogging's underside in the example above.
									crippleHeight = openingBottom - parentWall.LowerLevel - timberGridField.OpeningDistances.LowerDistance - StudDimensions.x - sillHeight - bottomPlateHeight;
									Poly2Ex lowerCripple = new Poly2Ex(new Poly2
									{
										Points = 
										{
											new Vector2(studPosition - crippleWidth / 2.0, sillHeight + bottomPlateHeight),
											new Vector2(studPosition + crippleWidth / 2.0, sillHeight + bottomPlateHeight),
											new Vector2(studPosition + crippleWidth / 2.0, sillHeight + bottomPlateHeight + crippleHeight),
											new Vector2(studPosition - crippleWidth / 2.0, sillHeight + bottomPlateHeight + crippleHeight)
										},
										Closed = true
									});
									// Unlike the upper cripple, it stays centred on studPosition.
									// It is clipped to fullOutline and drawn uncut if the clip
									// fails.
									if (mirrored)
									{
										lowerCripple.Scale(-1.0, 1.0);
										lowerCripple.Translate(0.0 - axis.p1.x, 0.0);
									}
									else
									{
										lowerCripple.Translate(axis.p1.x, 0.0);
									}
									fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, lowerCripple[0], fullOutline);
									if ((fieldClipped?.Count > 0) && fieldClipped[0].IsValid)
									{
										lowerCripple[0].CopyValuesFrom(fieldClipped[0]);
									}
									V2DPolygon lowerCrippleShape = new V2DPolygon(lowerCripple, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem lowerCrippleItem = new FrontViewDisplayItem(lowerCrippleShape, allowMouseSelection: true);
									lowerCrippleItem.Tag = timberGridField;
									lowerCrippleShape.Tag = lowerCrippleItem;
									displayItems.Add(lowerCrippleItem);
								}
							}
						}
						// stud, gridPoly and nogging are built around the field centre, from
						// -Width/2 to Width/2 and -Height/2 to Height/2, and placed later by
						// Center plus axis.p1.x. Without a sill plate, the stud and grid-area
						// bottoms are lowered by the SillWallPlate dimension.
						Poly2 stud = new Poly2();
						Poly2 gridPoly = new Poly2();
						Poly2 nogging = new Poly2();
						// A field behind an opening whose upper stud starts at 0 gets no leading
						// stud. Its nogging, stud, grid area and end stud are then all skipped.
						bool noLeadingStud = timberGridField.BehindOpeningField && timberGridField.MinStudPosYUpper < 1E-05;
						// The first field's stud sits on its left edge. Its grid area runs from
						// 0.005 past the stud to 0.005 short of the right edge and is built only
						// for fields without an opening polygon.
						if (fieldIndex == 0)
						{
							stud.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
							stud.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
							stud.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth, 0.0 + timberGridField.Height / 2.0));
							stud.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0, 0.0 + timberGridField.Height / 2.0));
							if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
							{
								gridPoly.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth + 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								gridPoly.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								gridPoly.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 + timberGridField.Height / 2.0));
								gridPoly.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth + 0.005, 0.0 + timberGridField.Height / 2.0));
							}
						}
						else
						{
							if (!noLeadingStud)
							{
								double studLeft = 0.0 - timberGridField.Width / 2.0;
								double studBottom = 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true));
								// Behind an opening, the leading stud starts MinStudPosYUpper
								// higher. It shifts half a stud right when the last opening is
								// higher, and half a stud left otherwise.
								if (timberGridField.BehindOpeningField)
								{
									studBottom += timberGridField.MinStudPosYUpper;
									if (timberGridField.IsLastOpeningHigher)
									{
										studLeft += studWidth / 2.0;
									}
									else
									{
										studLeft -= studWidth / 2.0;
									}
								}
								stud.AddPoint(new Vector2(studLeft, studBottom));
								stud.AddPoint(new Vector2(studLeft + studWidth, studBottom));
								stud.AddPoint(new Vector2(studLeft + studWidth, 0.0 + timberGridField.Height / 2.0));
								stud.AddPoint(new Vector2(studLeft, 0.0 + timberGridField.Height / 2.0));
							}
							// The last field's grid area stops one stud short of its right edge,
							// leaving room for the end stud. Middle fields reach to 0.005 short of
							// the edge.
							if (fieldIndex == gridRowBase.GridFields.Count - 1)
							{
								if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
								{
									gridPoly.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth + 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									gridPoly.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - studWidth - 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									gridPoly.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - studWidth - 0.005, 0.0 + timberGridField.Height / 2.0));
									gridPoly.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth + 0.005, 0.0 + timberGridField.Height / 2.0));
								}
							}
							else if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
							{
								gridPoly.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth + 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								gridPoly.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								gridPoly.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 + timberGridField.Height / 2.0));
								gridPoly.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + studWidth + 0.005, 0.0 + timberGridField.Height / 2.0));
							}
						}
						if (!noLeadingStud)
						{
							// Noggings appear only in fields without an opening and when
							// UseNogging is set. The last field's nogging is one stud shorter:
							// with width 0.625 and stud 0.06 it is 0.565 in a middle field and
							// 0.505 in the last.
							if (!timberGridField.IsOpeningField && UseNogging)
							{
								double noggingLength = timberGridField.Width - ((fieldIndex != gridRowBase.GridFields.Count - 1) ? studWidth : (2.0 * studWidth));
								double noggingLeft = (0.0 - timberGridField.Width) / 2.0 + studWidth;
								// Height/2 is the field's top edge, so a positive noggingHeight
								// centres the nogging on it. After the sign flip, the next nogging
								// starts |h|/2 above that edge. With h = 0.06, one spans -0.03 to
								// 0.03 around the edge and the next spans 0.03 to 0.09.
								double noggingBottom = timberGridField.Height / 2.0 - noggingHeight / 2.0;
								nogging.AddPoint(new Vector2(noggingLeft, noggingBottom));
								nogging.AddPoint(new Vector2(noggingLeft + noggingLength, noggingBottom));
								nogging.AddPoint(new Vector2(noggingLeft + noggingLength, noggingBottom + Util.Abs(noggingHeight)));
								nogging.AddPoint(new Vector2(noggingLeft, noggingBottom + Util.Abs(noggingHeight)));
								nogging.Closed = true;
								noggingHeight = 0.0 - noggingHeight;
								// The nogging moves only in x, and Center.y is not applied. When
								// not mirrored, StudOffset is added to the shift.
								if (mirrored)
								{
									nogging.Scale(-1.0, 1.0);
									nogging.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, 0.0));
								}
								else
								{
									nogging.Translate(new Vector2(timberGridField.StudOffset + timberGridField.Center.x + axis.p1.x, 0.0));
								}
								V2DPolygon noggingShape = new V2DPolygon(nogging, new HatchFillProperties(turnedHatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
								FrontViewDisplayItem noggingItem = new FrontViewDisplayItem(noggingShape, allowMouseSelection: true);
								noggingItem.Tag = timberGridField;
								noggingShape.Tag = noggingItem;
								displayItems.Add(noggingItem);
							}
							stud.Closed = true;
							gridPoly.Closed = true;
							// The stud is copied before placing, so stud keeps its local
							// coordinates for reuse as the end stud. If the placed stud has no
							// valid part inside the wall polygons, the grid area and end stud of
							// this field are skipped too.
							Poly2Ex placedStud = new Poly2Ex(new Poly2(stud));
							if (mirrored)
							{
								placedStud.Scale(-1.0, 1.0);
								placedStud.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, timberGridField.Center.y));
							}
							else
							{
								placedStud.Translate(new Vector2(timberGridField.StudOffset + timberGridField.Center.x + axis.p1.x, timberGridField.Center.y));
							}
							fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, placedStud, wallPolygons, 0.005);
							if ((fieldClipped?.Count > 0) && fieldClipped[0].IsValid)
							{
								placedStud[0].CopyValuesFrom(fieldClipped[0]);
								fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, placedStud, topPlates, 0.005);
								if ((fieldClipped?.Count > 0) && fieldClipped[0].IsValid)
								{
									placedStud[0].CopyValuesFrom(fieldClipped[0]);
								}
								V2DPolygon studShape = new V2DPolygon(placedStud, new HatchFillProperties(turnedHatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
								FrontViewDisplayItem studItem = new FrontViewDisplayItem(studShape, allowMouseSelection: true);
								studItem.Tag = timberGridField;
								studShape.Tag = studItem;
								displayItems.Add(studItem);
								// The grid area has a plain fill. Its item Tag is the string
								// "gridPoly" and the field sits on the shape's Tag, unlike the
								// other items. Its placement when not mirrored leaves out
								// StudOffset.
								if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
								{
									Poly2Ex placedGridPoly = new Poly2Ex(new Poly2(gridPoly));
									if (mirrored)
									{
										placedGridPoly.Scale(-1.0, 1.0);
										placedGridPoly.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, timberGridField.Center.y));
									}
									else
									{
										placedGridPoly.Translate(new Vector2(timberGridField.Center.x + axis.p1.x, timberGridField.Center.y));
									}
									fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, placedGridPoly, wallPolygons, 0.005);
									if (fieldClipped != null && fieldClipped.Count > 0 && fieldClipped[0].IsValid)
									{
										placedGridPoly[0].CopyValuesFrom(fieldClipped[0]);
									}
									V2DPolygon gridShape = new V2DPolygon(placedGridPoly, new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem gridItem = new FrontViewDisplayItem(gridShape, allowMouseSelection: true);
									gridItem.Tag = "gridPoly";
									gridShape.Tag = timberGridField;
									displayItems.Add(gridItem);
								}
								// The end stud reuses the stud polygon on the field's right edge.
								// It is clipped to the wall polygons without tolerance, loses its
								// overlap with the top plates, and is added only when omitEndStud
								// is false.
								if (fieldIndex == gridRowBase.GridFields.Count - 1)
								{
									stud.Points.Clear();
									stud.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - studWidth, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									stud.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									stud.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0, 0.0 + timberGridField.Height / 2.0));
									stud.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - studWidth, 0.0 + timberGridField.Height / 2.0));
									stud.Closed = true;
									Poly2Ex endStud = new Poly2Ex(stud);
									if (mirrored)
									{
										endStud.Scale(-1.0, 1.0);
										endStud.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, timberGridField.Center.y));
									}
									else
									{
										endStud.Translate(new Vector2(timberGridField.Center.x + axis.p1.x, timberGridField.Center.y));
									}
									fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, endStud, wallPolygons);
									if (fieldClipped != null && fieldClipped.Count > 0 && fieldClipped[0].IsValid)
									{
										endStud[0].CopyValuesFrom(fieldClipped[0]);
										fieldClipped = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, endStud, topPlates, 0.005);
										if ((fieldClipped?.Count > 0) && fieldClipped[0].IsValid)
										{
											endStud[0].CopyValuesFrom(fieldClipped[0]);
										}
										V2DPolygon endStudShape = new V2DPolygon(endStud, new HatchFillProperties(turnedHatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
										FrontViewDisplayItem endStudItem = new FrontViewDisplayItem(endStudShape, allowMouseSelection: true);
										endStudItem.Tag = timberGridField;
										endStudShape.Tag = endStudItem;
										if (!omitEndStud)
										{
											displayItems.Add(endStudItem);
										}
									}
								}
							}
						}
					}
					// This runs at the end of each row, with the bottom-plate pieces as cut by the
					// openings met so far.
					if (bottomPlatePieces != null)
					{
						foreach (Poly2 piece in bottomPlatePieces)
						{
							V2DPolygon bottomPlateShape = new V2DPolygon(piece, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
							FrontViewDisplayItem bottomPlateItem = new FrontViewDisplayItem(bottomPlateShape, allowMouseSelection: true);
							bottomPlateShape.Tag = bottomPlateItem;
							displayItems.Add(bottomPlateItem);
						}
					}
					// Every TimberAdditionalBeam child of the wall is drawn here, also at the end
					// of each row.
					foreach (BaseWoodenBeam additionalBeam in parentWall.Children.OfType<BaseWoodenBeam>().Where(beam => beam is TimberAdditionalBeam).ToList())
					{
						// The contour is turned about the wall start by the center line angle,
						// then a quarter turn about the x axis, and converted to 2D with
						// AxisType.Z. wallLine is turned by its own angle and ordered so p1 has
						// the smaller x.
						Poly3 beamContour = new Poly3(((TimberAdditionalBeam)additionalBeam).Contour);
						Line3 wallLine = new Line3(parentWall.CenterLine);
						beamContour.Closed = true;
						wallLine.Rotate(wallLine.p1, Vector3.unitZ, wallLine.Angle);
						beamContour.Rotate(wallLine.p1, Vector3.unitZ, parentWall.CenterLine.Angle);
						beamContour.Rotate(new Vector3(0.0, 0.0, 0.0), new Vector3(1.0, 0.0, 0.0), 1.5707963267948966);
						if (wallLine.p1.x > wallLine.p2.x)
						{
							wallLine.SwapPoints();
						}
						// The contour is moved back by the turned wall start and by the x offset
						// between the turned centerLine and originalAxis, and negated in x when
						// mirrored.
						double centerLineOffset = centerLine.p1.x - originalAxis.p1.x;
						beamContour.Translate(0.0 - wallLine.p1.x - centerLineOffset, 0.0 - wallLine.p1.z, 0.0);
						if (mirrored)
						{
							foreach (Vector3 point in beamContour.Points)
							{
								point.x = 0.0 - point.x;
							}
						}
						V2DPolygon beamShape = new V2DPolygon(new Poly2(beamContour, AxisType.Z), new HatchFillProperties(turnedHatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
						FrontViewDisplayItem beamItem = new FrontViewDisplayItem(beamShape, allowMouseSelection: true);
						beamShape.Tag = beamItem;
						displayItems.Add(beamItem);
					}
				}
			}
			return displayItems;
		}
	}
}
