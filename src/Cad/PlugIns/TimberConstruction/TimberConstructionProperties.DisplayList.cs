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
		/// Builds the front-view display items for this timber frame; returns an empty list when
		/// the grid has no rows or the field contours have no area.
		/// </summary>
		public List<FrontViewDisplayItem> GetDisplayListPolygons(Vector2 zeroVector, ViewManFrontView viewMan, BaseWall parentWall, Color cellColor, bool loadTex)
		{
			// True when a segment is selected whose direction differs from the wall centre line;
			// every piece is then mirrored in x.
			bool flag = false;
			if (parentWall.SelectedSegment != null)
			{
				flag = !(Math.Abs(parentWall.CenterLine.Angle - parentWall.SelectedSegment.Angle) < 1E-05);
			}
			List<FrontViewDisplayItem> list = new List<FrontViewDisplayItem>();
			HatchFillProperties hatchFillProperties = new HatchFillProperties();
			HatchFillProperties hatchFillProperties2 = new HatchFillProperties();
			hatchFillProperties.FillStyle = FillStyle.SolidColor;
			// Both fills stay solid colour unless the first material has a base texture; the
			// second fill is the same texture turned by 90 degrees for pieces running the other
			// way.
			if (base.Materials.Count > 0)
			{
				if (base.Materials[0].VisuMaterial?.BaseTexture != null)
				{
					Vector3 v = new Vector3();
					Vector3 vector = new Vector3();
					Vector3 vector2 = new Vector3();
					Vector3 vector3 = new Vector3();
					ITexture texture = SceneManager.LoadTexture(base.Materials[0].VisuMaterial.BaseTexture.Name);
					Image image = texture?.CreateBitmap();
					Matrix4.Decompose(textureTransforms[0].Matrix, v, vector, vector2, vector3);
					// Texture size is the reciprocal of the mapping scale, e.g. a scale of 0.5
					// gives a tile 2 units wide.
					hatchFillProperties.TextureDimensions = new Vector2(1.0 / v.x, 1.0 / v.y);
					hatchFillProperties.Rotation = vector2.z;
					hatchFillProperties2.TextureDimensions = new Vector2(1.0 / v.x, 1.0 / v.y);
					hatchFillProperties2.Rotation = vector2.z + Util.DegreesToRadians(90.0);
					// If the texture cannot be loaded, the fills fall back to solid colour but
					// keep the computed size and rotation.
					if (texture != null)
					{
						hatchFillProperties.Image = image;
						hatchFillProperties.FillStyle = FillStyle.Image;
						hatchFillProperties2.Image = image;
						hatchFillProperties2.FillStyle = FillStyle.Image;
					}
					else
					{
						hatchFillProperties.FillStyle = FillStyle.SolidColor;
						hatchFillProperties2.FillStyle = FillStyle.SolidColor;
					}
				}
			}
			Poly2 poly = new Poly2();
			if (timberFieldGrid.Rows.Count > 0)
			{
				axis = new Line3(((BaseWall)base.Parent).CenterLine);
				// The last num polygons of this list are the contours that GetFieldContours
				// reports separately, and they are split off further down.
				Poly2ExList poly2ExList = PolyFromWallModule(parentWall, flag, out Line2 xmin, out int num);
				if (Math.Abs(poly2ExList.Area) < 1E-05)
				{
					return list;
				}
				// This call's result is discarded.
				CalculationBasis(parentWall, true, false);
				Line3 line2 = new Line3(((BaseWall)base.Parent).CenterLine);
				Line3 line3 = new Line3(axis);
				// Rotating by the axis's own angle lays both lines along x so that their x
				// difference is a pure offset along the wall.
				line3.Rotate(line2.p1, Vector3.unitZ, axis.Angle);
				line2.Rotate(line2.p1, Vector3.unitZ, axis.Angle);
				// Offset along the wall between the front view axis and the centre line; it is
				// used to shift the contours so the frame starts at x = 0.
				double num2 = line3.p1.x - line2.p1.x;
				line3.Translate(-line3.p1);
				Line3 line4 = new Line3(axis);
				axis.Rotate(axis.p1, Vector3.unitZ, axis.Angle);
				axis.Translate(-axis.p1);
				// When mirrored, the clipping span is negated and its points are swapped so that
				// p1 stays the left end.
				if (flag)
				{
					line3.p1.x *= -1.0;
					line3.p2.x *= -1.0;
					line3.SwapPoints();
				}
				// Vertical strip over the wall span, 1000 units above and below the reference
				// line, used to trim anything that reaches past the wall ends.
				Poly2 mask = new Poly2
				{
					Points = 
					{
						new Vector2(line3.p1.x, xmin.p1.y - 1000.0),
						new Vector2(line3.p2.x, xmin.p1.y - 1000.0),
						new Vector2(line3.p2.x, xmin.p1.y + 1000.0),
						new Vector2(line3.p1.x, xmin.p1.y + 1000.0)
					}
				};
				// Lowest contour y; subtracting it puts the bottom of the frame at y = 0.
				double num3 = double.MaxValue;
				foreach (Poly2Ex item in poly2ExList)
				{
					double y = item[0].GetPointMin(AxisType.Y).y;
					if (y < num3)
					{
						num3 = y;
					}
				}
				poly2ExList.Translate(new Vector2(flag ? num2 : (-num2), -num3));
				Poly2List poly2List = new Poly2List();
				foreach (Poly2Ex item2 in poly2ExList)
				{
					item2[0].Winding = WindingRule.NegativeNonZero;
					poly2List.Add(item2[0]);
				}
				// Moves the trailing num polygons off the end of the list, so their order is
				// reversed.
				Poly2List poly2List2 = new Poly2List();
				for (int i = 0; i < num; i++)
				{
					poly2List2.Add(poly2List[poly2List.Count - 1]);
					poly2List.RemoveAt(poly2List.Count - 1);
				}
				foreach (Poly2 item3 in poly2List2)
				{
					// The split-off contours are clipped to the bounding box of the main contours
					// and inflated by 0.001 so that the union below fuses them with no hairline
					// gaps.
					Poly2List poly2List3 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, item3, poly2List.GetBBox().CreatePolygon());
					if (poly2List3 != null && poly2List3.Count > 0)
					{
						poly2List3[0].Winding = WindingRule.NegativeNonZero;
						poly2List3[0].Inflate(0.001);
						poly2List.AddRange(poly2List3);
					}
				}
				poly2List = Poly2Clipper.UnifyPolygons(poly2List);
				// With a single polygon nothing is filtered. Otherwise invalid polygons and
				// slivers under 0.01 in area are dropped, and j is stepped back so the next item
				// is not skipped.
				if (poly2List.Count > 1)
				{
					for (int j = 0; j < poly2List.Count; j++)
					{
						Poly2 poly3 = poly2List[j];
						if (!poly3.IsValid || poly3.Area < 0.01)
						{
							poly2List.Remove(poly3);
							j--;
						}
						else
						{
							poly3.RemoveDuplicates();
						}
					}
				}
				// The first unified polygon serves as the wall outline; if the union returns
				// nothing, this index throws.
				poly = poly2List[0];
				// num4 becomes the highest y of all trimmed contours; it is the top edge the top
				// plate and studs hang from.
				double num4 = double.MinValue;
				poly.RemoveUnnecessaryPoints();
				foreach (Poly2 item4 in poly2List)
				{
					Poly2List poly2List4 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, item4, mask);
					if (poly2List4 != null && poly2List4.Count > 0)
					{
						item4.CopyValuesFrom(poly2List4[0]);
					}
					item4.RemoveDuplicates();
					double y2 = item4.GetPointMax(AxisType.Y).y;
					if (y2 > num4)
					{
						num4 = y2;
					}
				}
				// A zero sill height lets the bottom plate and studs stack directly on y = 0 when
				// no sill plate is used.
				double woodDimension = (UseSillPlate ? GetWoodDimension(TimberFramePartType.SillWallPlate, true) : 0.0);
				if (UseSillPlate)
				{
					// The rectangle is centred on the origin, so it is moved to the axis midpoint
					// and lifted by half its height to rest on y = 0.
					Poly2 poly4 = CreateRectangle(axis.Length, woodDimension);
					if (!flag)
					{
						poly4.Translate(axis.p1.MidPoint(axis.p2).x, woodDimension / 2.0);
					}
					else
					{
						poly4.Translate(-axis.p1.MidPoint(axis.p2).x, woodDimension / 2.0);
					}
					FrontViewDisplayItem frontViewDisplayItem = new FrontViewDisplayItem(new V2DPolygon(poly4, new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon), allowMouseSelection: true);
					poly4.Tag = frontViewDisplayItem;
					list.Add(frontViewDisplayItem);
				}
				double woodDimension2 = GetWoodDimension(TimberFramePartType.BottomPlate, true);
				Poly2 poly5 = CreateRectangle(axis.Length, woodDimension2);
				if (!flag)
				{
					poly5.Translate(axis.p1.MidPoint(axis.p2).x, woodDimension + woodDimension2 / 2.0);
				}
				else
				{
					poly5.Translate(-axis.p1.MidPoint(axis.p2).x, woodDimension + woodDimension2 / 2.0);
				}
				// The outline's extreme x points, taken before the edge walk below snaps the
				// vertical ends outward.
				Vector2 pointMin = poly.GetPointMin(AxisType.X);
				Vector2 pointMax = poly.GetPointMax(AxisType.X);
				Vector2 pointMin2 = poly5.GetPointMin(AxisType.X);
				Line2List line2List = new Line2List();
				poly.RemoveUnnecessaryPoints();
				// The edges are walked starting from the leftmost point and then wrapped around
				// from index 0. Vertical edges at the min or max x are moved out to the mask span
				// so that the ends of the outline meet the wall ends.
				int num5 = poly.Points.IndexOf(pointMin);
				for (int k = num5; k < poly.Points.Count; k++)
				{
					Line2 edge = poly.GetEdge(k, true);
					// Edges with a slope below 99999 either way count as not vertical.
					if (Util.Abs(edge.Slope) < 99999.0)
					{
						line2List.Add(poly.GetEdge(k, true));
					}
					else if (Math.Abs(edge.p1.x - pointMin.x) < 1E-05)
					{
						// This exact comparison differs from the wrapped pass, which uses `>`.
						if (pointMin.x != line3.p1.x)
						{
							int index = poly.Points.IndexOf(edge.p1);
							int index2 = poly.Points.IndexOf(edge.p2);
							poly.Points[index].x = line3.p1.x;
							poly.Points[index2].x = line3.p1.x;
						}
					}
					else if (Math.Abs(edge.p2.x - pointMax.x) < 1E-05 && pointMax.x != line3.p2.x)
					{
						int index3 = poly.Points.IndexOf(edge.p1);
						int index4 = poly.Points.IndexOf(edge.p2);
						poly.Points[index3].x = line3.p2.x;
						poly.Points[index4].x = line3.p2.x;
					}
				}
				for (int l = 0; l < num5; l++)
				{
					Line2 edge2 = poly.GetEdge(l, true);
					if (Util.Abs(edge2.Slope) < 99999.0)
					{
						line2List.Add(poly.GetEdge(l, true));
					}
					else if (Math.Abs(edge2.p1.x - pointMin.x) < 1E-05)
					{
						if (pointMin.x > line3.p1.x)
						{
							int index5 = poly.Points.IndexOf(edge2.p1);
							int index6 = poly.Points.IndexOf(edge2.p2);
							poly.Points[index5].x = line3.p1.x;
							poly.Points[index6].x = line3.p1.x;
						}
					}
					else if (Math.Abs(edge2.p2.x - pointMax.x) < 1E-05 && Math.Abs(pointMax.x - line3.p2.x) > 1E-05)
					{
						int index7 = poly.Points.IndexOf(edge2.p1);
						int index8 = poly.Points.IndexOf(edge2.p2);
						poly.Points[index7].x = line3.p2.x;
						poly.Points[index8].x = line3.p2.x;
					}
				}
				double woodDimension3 = GetWoodDimension(TimberFramePartType.SideWallPlate, true);
				// poly6 keeps the full outline, while poly is shrunk inward by the top plate depth
				// on every non-vertical edge that lies above the bottom. The difference between
				// the two is the top plate.
				Poly2 poly6 = new Poly2(poly);
				for (int m = 0; m < poly.Points.Count; m++)
				{
					double y3 = poly.GetPointMin(AxisType.Y).y;
					Line2 edge3 = poly.GetEdge(m);
					if (Util.Abs(edge3.Slope) < 10000.0 && (Util.Abs(edge3.p1.y) > y3 + 1E-05 || Util.Abs(edge3.p2.y) > y3 + 1E-05))
					{
						Poly2 poly7 = new Poly2(poly);
						double area = poly7.Area;
						// A trial offset on a copy shows which direction is inward: if the area
						// grows, the edge is moved the opposite way on the real polygon.
						poly7.MoveEdgeParallel(m, woodDimension3);
						if (poly7.Area > area)
						{
							poly.MoveEdgeParallel(m, 0.0 - woodDimension3);
						}
						else
						{
							poly.CopyValuesFrom(poly7);
						}
					}
				}
				// The outline height here is already reduced by the top plate offsets.
				AddIntersectingWallMarkers(parentWall, flag, list, poly.GetBBox().Height, line4);
				// The bottom plate is clipped to the wall span. Openings are later cut out of this
				// list, so door sills interrupt it.
				Poly2List poly2List5 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly5, mask);
				Poly2List poly2List6 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, poly6, poly);
				// If the outline produced no band, a flat top plate of thickness woodDimension3 is
				// placed just under num4.
				if (poly2List6 == null || poly2List6.Count == 0)
				{
					Poly2 poly8 = CreateRectangle(axis.Length, woodDimension3);
					if (!flag)
					{
						poly8.Translate(axis.p1.MidPoint(axis.p2).x, num4 - woodDimension3 / 2.0);
					}
					else
					{
						poly8.Translate(-axis.p1.MidPoint(axis.p2).x, num4 - woodDimension3 / 2.0);
					}
					Poly2List poly2List7 = new Poly2List();
					poly2List7.Add(poly8);
					poly2List6 = poly2List7;
				}
				else
				{
					for (int n = 0; n < poly2List6.Count; n++)
					{
						if (!poly2List6[n].IsValid)
						{
							poly2List6.Remove(poly2List6[n--]);
							continue;
						}
						// Otherwise each top plate band has the bottom plate removed, so the two
						// never overlap. Invalid results are dropped, again stepping the index
						// back.
						Poly2List poly2List8 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, poly2List6[n], poly5);
						if (poly2List8 != null)
						{
							for (int num8 = 0; num8 < poly2List8.Count; num8++)
							{
								if (!poly2List8[num8].IsValid)
								{
									poly2List8.Remove(poly2List8[num8--]);
								}
							}
							if (poly2List8.Count > 0)
							{
								poly2List6[n].CopyValuesFrom(poly2List8[0]);
							}
						}
					}
				}
				foreach (Poly2 item5 in poly2List6)
				{
					Poly2List poly2List9 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, item5, poly6);
					if (poly2List9 != null && poly2List9.Count > 0)
					{
						item5.CopyValuesFrom(poly2List9[0]);
					}
				}
				// Fragments under 0.0001 in area are discarded as clipping noise.
				for (int num9 = 0; num9 < poly2List6.Count; num9++)
				{
					if (poly2List6[num9].Area < 0.0001)
					{
						poly2List6.Remove(poly2List6[num9--]);
					}
				}
				// Rectangle from the bottom plate's x extent up to the full outline height, used
				// to keep top plate pieces inside the wall length. The max point is added twice.
				Poly2 poly9 = new Poly2();
				poly9.AddPoint(pointMin2);
				poly9.AddPoint(poly5.GetPointMax(AxisType.X));
				poly9.AddPoint(poly5.GetPointMax(AxisType.X));
				double height = poly6.GetBBox().Height;
				poly9.AddPoint(new Vector2(poly9.Points[poly9.Points.Count - 1].x, height));
				poly9.AddPoint(new Vector2(pointMin2.x, height));
				poly9.Closed = true;
				foreach (Poly2 item6 in poly2List6)
				{
					Poly2List poly2List10 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, item6, poly9);
					if (poly2List10 != null)
					{
						item6.CopyValuesFrom(poly2List10[0]);
					}
					V2DPolygon v2DPolygon = new V2DPolygon(item6, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
					FrontViewDisplayItem frontViewDisplayItem2 = new FrontViewDisplayItem(v2DPolygon, allowMouseSelection: true);
					v2DPolygon.Tag = frontViewDisplayItem2;
					list.Add(frontViewDisplayItem2);
				}
				// The top plates are taken out of poly6, but only when exactly one region remains;
				// otherwise poly6 keeps its full outline.
				Poly2List poly2List11 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, new Poly2Ex(poly6), poly2List6);
				if (poly2List11 != null && poly2List11.Count == 1)
				{
					poly6.CopyValuesFrom(poly2List11[0]);
				}
				// A general stud runs from the top of the bottom plate (sill + bottom height) up
				// to the underside of the top plate. The clip against poly6 trims it under sloped
				// tops.
				foreach (double item7 in middleIntersectionBeams)
				{
					double x = 0.0;
					double num20 = num4 - woodDimension3 - (UseSillPlate ? GetWoodDimension(TimberFramePartType.SillWallPlate, true) : 0.0) - woodDimension2;
					double woodDimension6 = GetWoodDimension(TimberFramePartType.Noggings, true);
					Poly2Ex poly2Ex = new Poly2Ex(new Poly2
					{
						Points = 
						{
							new Vector2(item7 - woodDimension6 / 2.0, num4 - woodDimension3 - num20),
							new Vector2(item7 + woodDimension6 / 2.0, num4 - woodDimension3 - num20),
							new Vector2(item7 + woodDimension6 / 2.0, num4 - woodDimension3),
							new Vector2(item7 - woodDimension6 / 2.0, num4 - woodDimension3)
						},
						Closed = true
					});
					if (flag)
					{
						poly2Ex.Scale(-1.0, 1.0);
						poly2Ex.Translate(0.0 - axis.p1.x - x, 0.0);
					}
					else
					{
						poly2Ex.Translate(axis.p1.x + x, 0.0);
					}
					poly2List11 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex[0], poly6);
					if ((poly2List11?.Count > 0) && poly2List11[0].IsValid)
					{
						poly2Ex[0].CopyValuesFrom(poly2List11[0]);
						// A tolerance of 0.005 is passed to keep studs from overlapping the top
						// plates.
						poly2List11 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, poly2Ex, poly2List6, 0.005);
						if ((poly2List11?.Count > 0) && poly2List11[0].IsValid)
						{
							poly2Ex[0].CopyValuesFrom(poly2List11[0]);
						}
						V2DPolygon v2DPolygon3 = new V2DPolygon(poly2Ex, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
						FrontViewDisplayItem frontViewDisplayItem3 = new FrontViewDisplayItem(v2DPolygon3, allowMouseSelection: true);
						v2DPolygon3.Tag = frontViewDisplayItem3;
						list.Add(frontViewDisplayItem3);
					}
				}
				for (int num10 = 0; num10 < timberFieldGrid.Rows.Count; num10++)
				{
					GridRowBase gridRowBase = (GridRowBase)timberFieldGrid.Rows[num10];
					double woodDimension4 = GetWoodDimension(TimberFramePartType.TopPlate, false);
					for (int num13 = 0; num13 < gridRowBase.GridFields.Count; num13++)
					{
						TimberGridField timberGridField = gridRowBase.GridFields[num13] as TimberGridField;
						if (timberGridField == null || timberGridField.State == FieldState.Deleted)
						{
							continue;
						}
						double woodDimension7 = GetWoodDimension(TimberFramePartType.Noggings, true);
						bool flag2 = false;
						Poly2List poly2List14;
						if (timberGridField.IsOpeningField && timberGridField.OpeningPoly?.Points.Count > 0)
						{
							// flag2 is set when the opening reaches into the field's right stud
							// zone; the closing end stud of that field is then left out.
							if (timberGridField.OpeningPoly.GetPointMax(AxisType.X).x > timberGridField.Right - StudDimensions.x)
							{
								flag2 = true;
							}
							Poly2 poly10 = new Poly2(timberGridField.OpeningPoly);
							double x2 = poly10.GetPointMax(AxisType.X).x;
							double x3 = poly10.GetPointMin(AxisType.X).x;
							double y4 = poly10.GetPointMax(AxisType.Y).y;
							double y5 = poly10.GetPointMin(AxisType.Y).y;
							// The lower lintel or sill nogging is drawn only when the opening does
							// not start at the wall's lower level, as with a door. Its height is
							// one nogging thickness below the opening minus the lower distance.
							if (Math.Abs(y5 - parentWall.LowerLevel) > 1E-06)
							{
								Poly2Ex poly2Ex2 = new Poly2Ex(new Poly2
								{
									Points = 
									{
										new Vector2(x3 - timberGridField.OpeningDistances.LateralDistance, y5 - timberGridField.OpeningDistances.LowerDistance - woodDimension7),
										new Vector2(x2 + timberGridField.OpeningDistances.LateralDistance, y5 - timberGridField.OpeningDistances.LowerDistance - woodDimension7),
										new Vector2(x2 + timberGridField.OpeningDistances.LateralDistance, y5 - timberGridField.OpeningDistances.LowerDistance),
										new Vector2(x3 - timberGridField.OpeningDistances.LateralDistance, y5 - timberGridField.OpeningDistances.LowerDistance)
									},
									Closed = true
								});
								if (flag)
								{
									poly2Ex2.Scale(-1.0, 1.0);
									// Opening coordinates are absolute heights, so the lower level
									// is subtracted to match the frame, which starts at y = 0.
									poly2Ex2.Translate(0.0 - axis.p1.x, 0.0 - parentWall.LowerLevel);
								}
								else
								{
									poly2Ex2.Translate(axis.p1.x, 0.0 - parentWall.LowerLevel);
								}
								poly2List11 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex2, poly2List, 0.005);
								if ((poly2List11?.Count > 0) && poly2List11[0].IsValid)
								{
									poly2Ex2[0].CopyValuesFrom(poly2List11[0]);
									V2DPolygon v2DPolygon4 = new V2DPolygon(poly2Ex2, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem frontViewDisplayItem4 = new FrontViewDisplayItem(v2DPolygon4, allowMouseSelection: true);
									frontViewDisplayItem4.Tag = timberGridField;
									v2DPolygon4.Tag = frontViewDisplayItem4;
									list.Add(frontViewDisplayItem4);
								}
							}
							// The header nogging sits above the opening plus the upper distance,
							// widened by the lateral distance on both sides.
							Poly2Ex poly2Ex3 = new Poly2Ex(new Poly2
							{
								Points = 
								{
									new Vector2(x3 - timberGridField.OpeningDistances.LateralDistance, y4 + timberGridField.OpeningDistances.UpperDistance),
									new Vector2(x2 + timberGridField.OpeningDistances.LateralDistance, y4 + timberGridField.OpeningDistances.UpperDistance),
									new Vector2(x2 + timberGridField.OpeningDistances.LateralDistance, y4 + timberGridField.OpeningDistances.UpperDistance + woodDimension7),
									new Vector2(x3 - timberGridField.OpeningDistances.LateralDistance, y4 + timberGridField.OpeningDistances.UpperDistance + woodDimension7)
								},
								Closed = true
							});
							if (flag)
							{
								poly2Ex3.Scale(-1.0, 1.0);
								poly2Ex3.Translate(0.0 - axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							else
							{
								poly2Ex3.Translate(axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex3[0], poly6);
							if ((poly2List14?.Count > 0) && poly2List14[0].IsValid)
							{
								poly2Ex3[0].CopyValuesFrom(poly2List14[0]);
							}
							V2DPolygon v2DPolygon5 = new V2DPolygon(poly2Ex3, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
							FrontViewDisplayItem frontViewDisplayItem5 = new FrontViewDisplayItem(v2DPolygon5, allowMouseSelection: true);
							frontViewDisplayItem5.Tag = timberGridField;
							v2DPolygon5.Tag = frontViewDisplayItem5;
							list.Add(frontViewDisplayItem5);
							Poly2Ex poly2Ex4 = new Poly2Ex(poly10);
							if (flag)
							{
								poly2Ex4.Scale(-1.0, 1.0);
								poly2Ex4.Translate(0.0 - axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							else
							{
								poly2Ex4.Translate(axis.p1.x, 0.0 - parentWall.LowerLevel);
							}
							// The opening is cut out of every bottom plate piece. Pieces left over
							// from earlier fields carry over, so openings accumulate across the
							// loop.
							Poly2List poly2List12 = new Poly2List();
							foreach (Poly2 item8 in poly2List5)
							{
								Poly2List poly2List13 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, item8, poly2Ex4[0]);
								if (poly2List13 != null && poly2List13.Count > 0)
								{
									poly2List12.AddRange(poly2List13);
								}
							}
							poly2List5.Clear();
							if (poly2List12 != null)
							{
								poly2List5.AddRange(poly2List12);
							}
							V2DPolygon v2DPolygon6 = new V2DPolygon(poly2Ex4, new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
							FrontViewDisplayItem frontViewDisplayItem6 = new FrontViewDisplayItem(v2DPolygon6, allowMouseSelection: true);
							// The opening outline is tagged with its field, and its display item
							// is tagged with the outline rather than the field.
							frontViewDisplayItem6.Tag = poly2Ex4;
							poly2Ex4.Tag = timberGridField;
							v2DPolygon6.Tag = frontViewDisplayItem6;
							list.Add(frontViewDisplayItem6);
							foreach (double item9 in (List<double>)timberGridField.SpacingStuds)
							{
								// A cripple stud above the header reaches from the header's top
								// edge up to the underside of the top plate.
								double num14 = num4 - woodDimension3 - (timberGridField.OpeningPoly.GetPointMax(AxisType.Y).y - parentWall.LowerLevel + timberGridField.OpeningDistances.UpperDistance + GetWoodDimension(TimberFramePartType.Noggings, true));
								double woodDimension8 = GetWoodDimension(TimberFramePartType.Noggings, true);
								Poly2Ex poly2Ex5 = new Poly2Ex(new Poly2
								{
									Points = 
									{
										new Vector2(item9 - woodDimension8 / 2.0, num4 - woodDimension3 - num14),
										new Vector2(item9 + woodDimension8 / 2.0, num4 - woodDimension3 - num14),
										new Vector2(item9 + woodDimension8 / 2.0, num4 - woodDimension3),
										new Vector2(item9 - woodDimension8 / 2.0, num4 - woodDimension3)
									},
									Closed = true
								});
								if (flag)
								{
									poly2Ex5.Scale(-1.0, 1.0);
									// Spacing stud positions are centre based, so they are shifted
									// by half a width, and in the opposite direction when
									// mirrored.
									poly2Ex5.Translate(0.0 - axis.p1.x + woodDimension8 / 2.0, 0.0);
								}
								else
								{
									poly2Ex5.Translate(axis.p1.x - woodDimension8 / 2.0, 0.0);
								}
								poly2List11 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex5, poly2List, 0.0005);
								if ((poly2List11?.Count > 0) && poly2List11[0].IsValid)
								{
									poly2Ex5[0].CopyValuesFrom(poly2List11[0]);
									V2DPolygon v2DPolygon7 = new V2DPolygon(poly2Ex5, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem frontViewDisplayItem7 = new FrontViewDisplayItem(v2DPolygon7, allowMouseSelection: true);
									frontViewDisplayItem7.Tag = timberGridField;
									v2DPolygon7.Tag = frontViewDisplayItem7;
									list.Add(frontViewDisplayItem7);
								}
								if (Math.Abs(y5 - parentWall.LowerLevel) > 1E-06)
								{
									// A cripple stud below the opening reaches from the top of the
									// bottom plate up to the lower nogging. StudDimensions.x is
									// subtracted as that nogging's height.
									num14 = y5 - parentWall.LowerLevel - timberGridField.OpeningDistances.LowerDistance - StudDimensions.x - woodDimension - woodDimension2;
									Poly2Ex poly2Ex6 = new Poly2Ex(new Poly2
									{
										Points = 
										{
											new Vector2(item9 - woodDimension8 / 2.0, woodDimension + woodDimension2),
											new Vector2(item9 + woodDimension8 / 2.0, woodDimension + woodDimension2),
											new Vector2(item9 + woodDimension8 / 2.0, woodDimension + woodDimension2 + num14),
											new Vector2(item9 - woodDimension8 / 2.0, woodDimension + woodDimension2 + num14)
										},
										Closed = true
									});
									if (flag)
									{
										poly2Ex6.Scale(-1.0, 1.0);
										poly2Ex6.Translate(0.0 - axis.p1.x, 0.0);
									}
									else
									{
										poly2Ex6.Translate(axis.p1.x, 0.0);
									}
									poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex6[0], poly6);
									if ((poly2List14?.Count > 0) && poly2List14[0].IsValid)
									{
										poly2Ex6[0].CopyValuesFrom(poly2List14[0]);
									}
									V2DPolygon v2DPolygon8 = new V2DPolygon(poly2Ex6, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem frontViewDisplayItem8 = new FrontViewDisplayItem(v2DPolygon8, allowMouseSelection: true);
									frontViewDisplayItem8.Tag = timberGridField;
									v2DPolygon8.Tag = frontViewDisplayItem8;
									list.Add(frontViewDisplayItem8);
								}
							}
						}
						Poly2 poly11 = new Poly2();
						Poly2 poly12 = new Poly2();
						Poly2 poly13 = new Poly2();
						// Fields behind an opening whose studs start at height zero get no leading
						// stud and no nogging.
						bool flag4 = timberGridField.BehindOpeningField && timberGridField.MinStudPosYUpper < 1E-05;
						// Field geometry is built centred on the origin and then moved to the
						// field centre. Without a sill plate, studs are extended down by the sill
						// height.
						if (num13 == 0)
						{
							poly11.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
							poly11.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
							poly11.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7, 0.0 + timberGridField.Height / 2.0));
							poly11.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0, 0.0 + timberGridField.Height / 2.0));
							if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
							{
								// The grid selection polygon is inset 0.005 from the studs so it
								// does not share edges with them. It is built only for fields with
								// no opening outline.
								poly12.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7 + 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								poly12.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								poly12.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 + timberGridField.Height / 2.0));
								poly12.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7 + 0.005, 0.0 + timberGridField.Height / 2.0));
							}
						}
						else
						{
							if (!flag4)
							{
								double num15 = 0.0 - timberGridField.Width / 2.0;
								double num16 = 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true));
								if (timberGridField.BehindOpeningField)
								{
									// Behind an opening the stud starts at MinStudPosYUpper and is
									// shifted half a nogging width toward the higher side.
									num16 += timberGridField.MinStudPosYUpper;
									if (timberGridField.IsLastOpeningHigher)
									{
										num15 += woodDimension7 / 2.0;
									}
									else
									{
										num15 -= woodDimension7 / 2.0;
									}
								}
								poly11.AddPoint(new Vector2(num15, num16));
								poly11.AddPoint(new Vector2(num15 + woodDimension7, num16));
								poly11.AddPoint(new Vector2(num15 + woodDimension7, 0.0 + timberGridField.Height / 2.0));
								poly11.AddPoint(new Vector2(num15, 0.0 + timberGridField.Height / 2.0));
							}
							if (num13 == gridRowBase.GridFields.Count - 1)
							{
								if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
								{
									poly12.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7 + 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									// In the last field the selection polygon also stops before
									// the closing end stud.
									poly12.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - woodDimension7 - 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									poly12.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - woodDimension7 - 0.005, 0.0 + timberGridField.Height / 2.0));
									poly12.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7 + 0.005, 0.0 + timberGridField.Height / 2.0));
								}
							}
							else if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
							{
								poly12.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7 + 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								poly12.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
								poly12.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - 0.005, 0.0 + timberGridField.Height / 2.0));
								poly12.AddPoint(new Vector2(0.0 - timberGridField.Width / 2.0 + woodDimension7 + 0.005, 0.0 + timberGridField.Height / 2.0));
							}
						}
						if (!flag4)
						{
							if (!timberGridField.IsOpeningField && UseNogging)
							{
								// The nogging spans the field minus the leading stud, and minus
								// both studs in the last field. It is centred at the field's top
								// edge.
								double num17 = timberGridField.Width - ((num13 != gridRowBase.GridFields.Count - 1) ? woodDimension7 : (2.0 * woodDimension7));
								double x4 = (0.0 - timberGridField.Width) / 2.0 + woodDimension7;
								double num18 = timberGridField.Height / 2.0 - woodDimension4 / 2.0;
								poly13.AddPoint(new Vector2(x4, num18));
								poly13.AddPoint(new Vector2(x4 + num17, num18));
								poly13.AddPoint(new Vector2(x4 + num17, num18 + Util.Abs(woodDimension4)));
								poly13.AddPoint(new Vector2(x4, num18 + Util.Abs(woodDimension4)));
								poly13.Closed = true;
								// Flipping the sign has no effect on later rectangles, since Abs
								// is used, apart from the starting y of the next nogging.
								woodDimension4 = 0.0 - woodDimension4;
								if (flag)
								{
									poly13.Scale(-1.0, 1.0);
									poly13.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, 0.0));
								}
								else
								{
									// StudOffset is applied only when not mirrored, and only to
									// studs and noggings.
									poly13.Translate(new Vector2(timberGridField.StudOffset + timberGridField.Center.x + axis.p1.x, 0.0));
								}
								V2DPolygon v2DPolygon9 = new V2DPolygon(poly13, new HatchFillProperties(hatchFillProperties2), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
								FrontViewDisplayItem frontViewDisplayItem9 = new FrontViewDisplayItem(v2DPolygon9, allowMouseSelection: true);
								frontViewDisplayItem9.Tag = timberGridField;
								v2DPolygon9.Tag = frontViewDisplayItem9;
								list.Add(frontViewDisplayItem9);
							}
							poly11.Closed = true;
							poly12.Closed = true;
							Poly2Ex poly2Ex7 = new Poly2Ex(new Poly2(poly11));
							if (flag)
							{
								poly2Ex7.Scale(-1.0, 1.0);
								poly2Ex7.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, timberGridField.Center.y));
							}
							else
							{
								poly2Ex7.Translate(new Vector2(timberGridField.StudOffset + timberGridField.Center.x + axis.p1.x, timberGridField.Center.y));
							}
							poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex7, poly2List, 0.005);
							if ((poly2List14?.Count > 0) && poly2List14[0].IsValid)
							{
								poly2Ex7[0].CopyValuesFrom(poly2List14[0]);
								// Studs are trimmed where they would overlap the top plates.
								poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, poly2Ex7, poly2List6, 0.005);
								if ((poly2List14?.Count > 0) && poly2List14[0].IsValid)
								{
									poly2Ex7[0].CopyValuesFrom(poly2List14[0]);
								}
								V2DPolygon v2DPolygon10 = new V2DPolygon(poly2Ex7, new HatchFillProperties(hatchFillProperties2), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
								FrontViewDisplayItem frontViewDisplayItem10 = new FrontViewDisplayItem(v2DPolygon10, allowMouseSelection: true);
								frontViewDisplayItem10.Tag = timberGridField;
								v2DPolygon10.Tag = frontViewDisplayItem10;
								list.Add(frontViewDisplayItem10);
								if (!timberGridField.IsOpeningField || !(timberGridField.OpeningPoly?.Points.Count > 0))
								{
									Poly2Ex poly2Ex8 = new Poly2Ex(new Poly2(poly12));
									if (flag)
									{
										poly2Ex8.Scale(-1.0, 1.0);
										poly2Ex8.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, timberGridField.Center.y));
									}
									else
									{
										poly2Ex8.Translate(new Vector2(timberGridField.Center.x + axis.p1.x, timberGridField.Center.y));
									}
									poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex8, poly2List, 0.005);
									if (poly2List14 != null && poly2List14.Count > 0 && poly2List14[0].IsValid)
									{
										poly2Ex8[0].CopyValuesFrom(poly2List14[0]);
									}
									V2DPolygon v2DPolygon11 = new V2DPolygon(poly2Ex8, new HatchFillProperties(), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
									FrontViewDisplayItem frontViewDisplayItem11 = new FrontViewDisplayItem(v2DPolygon11, allowMouseSelection: true);
									// The grid polygon is the item picked for field selection; the
									// tags are arranged the opposite way from those of the timber
									// pieces.
									frontViewDisplayItem11.Tag = "gridPoly";
									v2DPolygon11.Tag = timberGridField;
									list.Add(frontViewDisplayItem11);
								}
								// The last field also gets a closing stud at its right edge.
								if (num13 == gridRowBase.GridFields.Count - 1)
								{
									poly11.Points.Clear();
									poly11.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - woodDimension7, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									poly11.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0, 0.0 - timberGridField.Height / 2.0 - (UseSillPlate ? 0.0 : GetWoodDimension(TimberFramePartType.SillWallPlate, true))));
									poly11.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0, 0.0 + timberGridField.Height / 2.0));
									poly11.AddPoint(new Vector2(0.0 + timberGridField.Width / 2.0 - woodDimension7, 0.0 + timberGridField.Height / 2.0));
									poly11.Closed = true;
									Poly2Ex poly2Ex9 = new Poly2Ex(poly11);
									if (flag)
									{
										poly2Ex9.Scale(-1.0, 1.0);
										poly2Ex9.Translate(new Vector2(0.0 - timberGridField.Center.x - axis.p1.x, timberGridField.Center.y));
									}
									else
									{
										poly2Ex9.Translate(new Vector2(timberGridField.Center.x + axis.p1.x, timberGridField.Center.y));
									}
									poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, poly2Ex9, poly2List);
									if (poly2List14 != null && poly2List14.Count > 0 && poly2List14[0].IsValid)
									{
										poly2Ex9[0].CopyValuesFrom(poly2List14[0]);
										poly2List14 = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, poly2Ex9, poly2List6, 0.005);
										if ((poly2List14?.Count > 0) && poly2List14[0].IsValid)
										{
											poly2Ex9[0].CopyValuesFrom(poly2List14[0]);
										}
										V2DPolygon v2DPolygon12 = new V2DPolygon(poly2Ex9, new HatchFillProperties(hatchFillProperties2), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
										FrontViewDisplayItem frontViewDisplayItem12 = new FrontViewDisplayItem(v2DPolygon12, allowMouseSelection: true);
										frontViewDisplayItem12.Tag = timberGridField;
										v2DPolygon12.Tag = frontViewDisplayItem12;
										if (!flag2)
										{
											list.Add(frontViewDisplayItem12);
										}
									}
								}
							}
						}
					}
					// Bottom plate pieces are added once per row, after all openings in that row
					// have been cut from them.
					if (poly2List5 != null)
					{
						foreach (Poly2 item10 in poly2List5)
						{
							V2DPolygon v2DPolygon13 = new V2DPolygon(item10, new HatchFillProperties(hatchFillProperties), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
							FrontViewDisplayItem frontViewDisplayItem13 = new FrontViewDisplayItem(v2DPolygon13, allowMouseSelection: true);
							v2DPolygon13.Tag = frontViewDisplayItem13;
							list.Add(frontViewDisplayItem13);
						}
					}
					// Extra beams are turned into the wall's frame: they are rotated about the
					// wall start, turned up by 90 degrees about x so that z becomes height, and
					// moved by the same axis offset used for the contours.
					foreach (BaseWoodenBeam item11 in parentWall.Children.OfType<BaseWoodenBeam>().Where(beam => beam is TimberAdditionalBeam).ToList())
					{
						Poly3 poly14 = new Poly3(((TimberAdditionalBeam)item11).Contour);
						Line3 line5 = new Line3(parentWall.CenterLine);
						poly14.Closed = true;
						line5.Rotate(line5.p1, Vector3.unitZ, line5.Angle);
						poly14.Rotate(line5.p1, Vector3.unitZ, parentWall.CenterLine.Angle);
						poly14.Rotate(new Vector3(0.0, 0.0, 0.0), new Vector3(1.0, 0.0, 0.0), 1.5707963267948966);
						if (line5.p1.x > line5.p2.x)
						{
							line5.SwapPoints();
						}
						double num19 = line2.p1.x - line4.p1.x;
						poly14.Translate(0.0 - line5.p1.x - num19, 0.0 - line5.p1.z, 0.0);
						// Mirroring negates x without an extra shift, matching the mirrored axis
						// translation used for the other pieces.
						if (flag)
						{
							foreach (Vector3 point in poly14.Points)
							{
								point.x = 0.0 - point.x;
							}
						}
						V2DPolygon v2DPolygon14 = new V2DPolygon(new Poly2(poly14, AxisType.Z), new HatchFillProperties(hatchFillProperties2), new LineProperties(), V2DObjectBehaviorFlags.ObjectSelectionOnLineStroke | V2DObjectBehaviorFlags.ObjectStrokeOnMaxZoom | V2DObjectBehaviorFlags.AllowMouseSelection | V2DObjectBehaviorFlags.AutoClosePolygon);
						FrontViewDisplayItem frontViewDisplayItem14 = new FrontViewDisplayItem(v2DPolygon14, allowMouseSelection: true);
						v2DPolygon14.Tag = frontViewDisplayItem14;
						list.Add(frontViewDisplayItem14);
					}
				}
			}
			return list;
		}
	}
}
