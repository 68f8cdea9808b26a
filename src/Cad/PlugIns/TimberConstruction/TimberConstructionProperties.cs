using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CySolid;
using Cad.CySolid.Collections;
using Cad.PlugIns.TimberConstruction.Grid;
using System;
using System.Linq;

namespace Cad.PlugIns.TimberConstruction
{
	[Serializable]
	public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
	{
		private double fixingsOffsetValue;

		private int defaultStuds;

		private Transform3DList plates;

		private double height;

		private bool unevenTop;

		private SolidCollList topPlateSolids;

		private bool unevenBottom;

		private Line3 axis;

		private SolidCollList bottomPlateSolids;

		private bool sillBoardExists;

		private double spacingValue;

		private double dormerLevelDifference;

		/// <summary>
		/// Trims or extends the framing axis where this wall meets its neighbours and decides which
		/// wall overlaps at each end. Neighbours' properties are updated too, so the two walls of a
		/// joint take opposite overlap types. With fromParent set, the layout comes from the
		/// preview intersections instead of the walls found in the document.
		/// </summary>
		private void CalculationBasis(BaseWall b, bool fromParent = false, bool isSingleWall = false)
		{
			var baseWall = b;
			// Half a stud width: the distance the axis end is moved past or short of the joint
			// line in the preview pass.
			double pos = GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0;
			fixingsOffsetValue = 0.0;
			Document document = baseWall.Document ?? Application.ActiveDocument;
			if (!fromParent)
			{
				TimberConstructionProperties firstOrDefault = baseWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
				middleIntersectionBeams.Clear();
				// The right end counts as free unless some joint is at the left or right end of
				// the wall. Both checks accept left and right, so a left joint also resets the
				// right end.
				if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Left || x.Location == IntersectionLocation.Right || x.Location == IntersectionLocation.Inferior))
				{
					RightIntersection = IntersectionType.None;
				}
				if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Right || x.Location == IntersectionLocation.Left || x.Location == IntersectionLocation.Inferior))
				{
					LeftIntersection = IntersectionType.None;
				}
				foreach (IntersectionWall item in baseWall.intersectedWalls.OfType<IntersectionWall>())
				{
					if (item.Location == IntersectionLocation.Right)
					{
						BaseWall baseWall2 = document.FindBaseObjectByGuid(item.WallGuid) as BaseWall;
						if (baseWall2 != null)
						{
							TimberConstructionProperties firstOrDefault2 = baseWall2.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
							IntersectionWall intersectionWall = baseWall2.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == b.Guid.Hash);
							if (intersectionWall == null)
							{
								continue;
							}
							if (intersectionWall.Location == IntersectionLocation.Inferior)
							{
								// The neighbour meets this wall with its lower side, so this
								// wall's axis is pulled back by half a stud width and the centre
								// line offset.
								IntersectionResult intersectionResult = baseWall.CenterLine.IntersectionNew(baseWall2.CenterLine);
								if (intersectionResult.IsIntersecting && intersectionResult.Intersection3 != null)
								{
									SetNearestEndPointOfLine(intersectionResult, 0.5);
									if (firstOrDefault2 != null)
									{
										// Reads from this wall's first timber properties, which
										// are assumed to be present once the neighbour has them.
										Vector3 p = axis.CreateCollinearPoint(axis.Length - firstOrDefault.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - firstOrDefault.CenterLineOffset);
										axis = new Line3(axis.p1, p);
										RightIntersection = IntersectionType.Inferior;
									}
								}
							}
							else
							{
								double num = 0.0;
								if (firstOrDefault2 != null)
								{
									// Sums the widths of the neighbour's layers in front of its
									// timber layer.
									for (int i = 0; i < baseWall2.LayoutProps.Layers.Count && i < firstOrDefault2.LayerIndex; i++)
									{
										num += baseWall2.LayoutProps.Layers[i].Width;
									}
								}
								Line3 line = new Line3(baseWall2.CenterLine);
								IntersectionResult intersectionResult2 = baseWall.CenterLine.IntersectionNew(line);
								if (intersectionResult2.IsIntersecting && intersectionResult2.Intersection3 != null)
								{
									SetNearestEndPointOfLine(intersectionResult2, 0.5);
									if (firstOrDefault != null && firstOrDefault2 != null)
									{
										if (firstOrDefault.RightIntersection == IntersectionType.None)
										{
											firstOrDefault.RightIntersection = IntersectionType.Superior;
										}
										Util.VectorSide location = GetLocation(baseWall2);
										// When this wall overlaps at the right, the axis runs past
										// the joint by half the neighbour's stud width; otherwise
										// it stops short by that amount. The sign of the centre
										// line offset follows the side on which the neighbour
										// lies.
										if (firstOrDefault.RightIntersection == IntersectionType.Superior)
										{
											Vector3 p2 = (location == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length + firstOrDefault2.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - firstOrDefault.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length + firstOrDefault2.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + firstOrDefault.CenterLineOffset);
											axis = new Line3(axis.p1, p2);
											if (intersectionWall.Location == IntersectionLocation.Right)
											{
												firstOrDefault2.RightIntersection = IntersectionType.Inferior;
											}
										}
										else
										{
											Vector3 p3 = (location == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length - firstOrDefault2.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - firstOrDefault.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length - firstOrDefault2.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + firstOrDefault.CenterLineOffset);
											axis = new Line3(axis.p1, p3);
											if (intersectionWall.Location == IntersectionLocation.Right)
											{
												firstOrDefault2.RightIntersection = IntersectionType.Superior;
											}
										}
									}
								}
							}
						}
					}
					if (item.Location != IntersectionLocation.Left)
					{
						continue;
					}
					BaseWall baseWall3 = document.FindBaseObjectByGuid(item.WallGuid) as BaseWall;
					if (baseWall3 == null)
					{
						continue;
					}
					IntersectionWall intersectionWall2 = baseWall3.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == baseWall.Guid.Hash);
					TimberConstructionProperties firstOrDefault3 = baseWall3.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
					if (intersectionWall2 != null)
					{
						if (intersectionWall2.Location == IntersectionLocation.Inferior)
						{
							IntersectionResult intersectionResult3 = baseWall.CenterLine.IntersectionNew(baseWall3.CenterLine);
							if (intersectionResult3.IsIntersecting && intersectionResult3.Intersection3 != null)
							{
								SetNearestEndPointOfLine(intersectionResult3, 0.5);
								if (firstOrDefault != null)
								{
									LeftIntersection = IntersectionType.Inferior;
									// Swapping the points turns the left end into p2, so the same
									// shortening from p2 can be used; the second swap restores the
									// direction.
									axis.SwapPoints();
									Vector3 p4 = axis.CreateCollinearPoint(axis.Length - firstOrDefault.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - firstOrDefault.CenterLineOffset);
									axis = new Line3(axis.p1, p4);
									axis.SwapPoints();
								}
							}
						}
						else
						{
							double num4 = 0.0;
							double num5 = 0.0;
							if (firstOrDefault3 != null)
							{
								for (int j = 0; j < baseWall3.LayoutProps.Layers.Count; j++)
								{
									if (j >= firstOrDefault3.LayerIndex)
									{
										// Layers before the timber layer count in full and the
										// timber layer itself by half, giving the distance from
										// the wall face to the middle of the timber layer.
										num5 += baseWall3.LayoutProps.Layers[j].Width / 2.0;
										break;
									}
									num5 += baseWall3.LayoutProps.Layers[j].Width;
								}
								// Offset of the neighbour's timber layer centre from this wall's
								// centre line. Example: thickness 300, outer layer 50, timber
								// layer 160 give 150 - (50 + 80) = 20.
								num4 = baseWall.Thickness / 2.0 - num5;
							}
							if (!num4.NearEqual(0.0))
							{
								baseWall3.CenterLine.CreateParallel(num4);
							}
							IntersectionResult intersectionResult4 = baseWall.CenterLine.IntersectionNew(baseWall3.CenterLine);
							if (intersectionResult4.IsIntersecting && intersectionResult4.Intersection3 != null)
							{
								SetNearestEndPointOfLine(intersectionResult4, 0.5, num4);
								if (firstOrDefault != null && firstOrDefault3 != null)
								{
									// The left end defaults to the lower side while the right end
									// defaults to the upper side, so a wall joined at both ends
									// overlaps at one end only.
									if (firstOrDefault.LeftIntersection == IntersectionType.None)
									{
										firstOrDefault.LeftIntersection = IntersectionType.Inferior;
									}
									Util.VectorSide location2 = GetLocation(baseWall3);
									if (firstOrDefault.LeftIntersection == IntersectionType.Superior)
									{
										axis.SwapPoints();
										Vector3 p5 = (location2 == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length + firstOrDefault3.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - firstOrDefault.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length + firstOrDefault3.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + firstOrDefault.CenterLineOffset);
										axis = new Line3(axis.p1, p5);
										axis.SwapPoints();
										if (intersectionWall2.Location == IntersectionLocation.Left)
										{
											firstOrDefault3.LeftIntersection = IntersectionType.Inferior;
										}
									}
									else
									{
										axis.SwapPoints();
										Vector3 p6 = (location2 == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length - firstOrDefault3.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - firstOrDefault.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length - firstOrDefault3.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + firstOrDefault.CenterLineOffset);
										axis = new Line3(axis.p1, p6);
										axis.SwapPoints();
										if (intersectionWall2.Location == IntersectionLocation.Left)
										{
											firstOrDefault3.LeftIntersection = IntersectionType.Superior;
										}
									}
								}
							}
						}
					}
				}
				{
					// Walls meeting this one in its length become stud positions: the distance
					// from p1 along the wall direction is stored once, with near-equal values
					// treated as duplicates.
					foreach (IntersectionWall item2 in baseWall.intersectedWalls.OfType<IntersectionWall>())
					{
						if (item2.Location != IntersectionLocation.Inferior)
						{
							continue;
						}
						BaseWall baseWall4 = document.FindBaseObjectByGuid(item2.WallGuid) as BaseWall;
						if (baseWall4 != null)
						{
							TimberConstructionProperties firstOrDefault4 = baseWall4.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
							// A neighbour whose timber construction is turned off adds no
							// position.
							if (firstOrDefault4 != null && !firstOrDefault4.IsTimberConstruction)
							{
								continue;
							}
							IntersectionResult intersectionResult5 = axis.IntersectionNew(baseWall4.CenterLine);
							if (intersectionResult5.IsIntersecting && firstOrDefault4 != null)
							{
								Vector3 vector = intersectionResult5.Intersection3 - axis.p1;
								// Rotating by minus the wall angle turns the offset into wall
								// coordinates, so x is the distance along the wall.
								vector.Rotate(Vector3.zeroVector, Vector3.unitZ, 0.0 - baseWall.CenterLine.Angle);
								if (!middleIntersectionBeams.Any((double _) => Util.NearEqual(Math.Abs(vector.x), _)))
								{
									middleIntersectionBeams.Add(Math.Abs(vector.x));
								}
								IntersectionWall intersectionWall3 = baseWall4.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == b.Guid.Hash);
								if (intersectionWall3 != null)
								{
									if (intersectionWall3.Location == IntersectionLocation.Left)
									{
										firstOrDefault4.LeftIntersection = IntersectionType.Inferior;
									}
									if (intersectionWall3.Location == IntersectionLocation.Right)
									{
										firstOrDefault4.RightIntersection = IntersectionType.Inferior;
									}
								}
							}
						}
					}
					return;
				}
			}
			if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Right || x.Location == IntersectionLocation.Inferior))
			{
				RightIntersection = IntersectionType.None;
			}
			if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Left || x.Location == IntersectionLocation.Inferior))
			{
				LeftIntersection = IntersectionType.None;
			}
			foreach (IntersectionWall item3 in baseWall.intersectedWalls.OfType<IntersectionWall>())
			{
				PreviewIntersection previewIntersection = PreviewIntersections.Find((PreviewIntersection pi) => pi.WallGuid.Hash == item3.WallGuid.Hash);
				if (previewIntersection == null)
				{
					continue;
				}
				BaseWall baseWall5 = document.FindBaseObjectByGuid(previewIntersection.WallGuid) as BaseWall;
				if (baseWall5 == null)
				{
					continue;
				}
				double num6 = 0.0;
				foreach (Solid solid in baseWall5.Solids)
				{
					num6 += solid.Volume();
				}
				// Walls with almost no solid volume are skipped as not yet built.
				if (num6 < 1E-05)
				{
					continue;
				}
				TimberConstructionProperties configProps = previewIntersection.ConstructionProperties;
				IntersectionWall intersectionWall4 = baseWall5?.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == b.Guid.Hash);
				if (intersectionWall4 == null)
				{
					continue;
				}
				if (item3.Location == IntersectionLocation.Right && configProps != null)
				{
					if (RightIntersection == IntersectionType.None)
					{
						RightIntersection = IntersectionType.Superior;
					}
					double num7 = 0.0;
					for (int k = 0; k < baseWall5.LayoutProps.Layers.Count; k++)
					{
						if (k < configProps.LayerIndex)
						{
							num7 += baseWall5.LayoutProps.Layers[k].Width;
							continue;
						}
						num7 += baseWall5.LayoutProps.Layers[k].Width / 2.0;
						break;
					}
					double num8 = baseWall.Thickness / 2.0 - num7;
					// The parallel offset changes sign for each centre line pointing in the
					// negative direction, so it always lands on the same physical side of the
					// joint.
					if (new Line2(baseWall.CenterLine).GetDirection().IsNegative())
					{
						num8 *= -1.0;
					}
					if (new Line2(baseWall5.CenterLine).GetDirection().IsNegative())
					{
						num8 *= -1.0;
					}
					Line3 line2 = baseWall5.CenterLine.CreateParallel(num8);
					IntersectionResult intersectionResult6 = axis.IntersectionNew(line2);
					// For a single wall the end point is kept and only the half-stud extension is
					// applied.
					if (!isSingleWall)
					{
						if (!intersectionResult6.IsIntersecting)
						{
							continue;
						}
						axis.p2.CopyValuesFrom(intersectionResult6.Intersection3);
					}
					if (RightIntersection == IntersectionType.Superior)
					{
						axis.Extend(0.0, pos);
						if (intersectionWall4.Location == IntersectionLocation.Right)
						{
							configProps.RightIntersection = IntersectionType.Inferior;
						}
						if (intersectionWall4.Location == IntersectionLocation.Left)
						{
							configProps.LeftIntersection = IntersectionType.Inferior;
						}
					}
					else
					{
						axis.Extend(0.0, 0.0 - pos);
						if (intersectionWall4.Location == IntersectionLocation.Right)
						{
							configProps.RightIntersection = IntersectionType.Superior;
						}
						if (intersectionWall4.Location == IntersectionLocation.Left)
						{
							configProps.LeftIntersection = IntersectionType.Superior;
						}
					}
				}
				if (item3.Location != IntersectionLocation.Left || configProps == null)
				{
					continue;
				}
				if (LeftIntersection == IntersectionType.None)
				{
					LeftIntersection = IntersectionType.Inferior;
				}
				double num9 = 0.0;
				for (int l = 0; l < baseWall5.LayoutProps.Layers.Count; l++)
				{
					if (l < configProps.LayerIndex)
					{
						num9 += baseWall5.LayoutProps.Layers[l].Width;
						continue;
					}
					num9 += baseWall5.LayoutProps.Layers[l].Width / 2.0;
					break;
				}
				double num10 = baseWall.Thickness / 2.0 - num9;
				if (new Line2(baseWall.CenterLine).GetDirection().IsNegative())
				{
					num10 *= -1.0;
				}
				if (new Line2(baseWall5.CenterLine).GetDirection().IsNegative())
				{
					num10 *= -1.0;
				}
				Line3 line3 = baseWall5.CenterLine.CreateParallel(num10);
				IntersectionResult intersectionResult7 = axis.IntersectionNew(line3);
				if (intersectionResult7.IsIntersecting)
				{
					axis.p1.CopyValuesFrom(intersectionResult7.Intersection3);
					axis.Extend((LeftIntersection == IntersectionType.Superior) ? pos : (0.0 - pos), 0.0);
				}
				if (intersectionWall4.Location == IntersectionLocation.Left)
				{
					// The neighbour's end at this joint gets the opposite overlap type to this
					// wall's left end.
					configProps.LeftIntersection = ((LeftIntersection == IntersectionType.Inferior) ? IntersectionType.Superior : IntersectionType.Inferior);
				}
				if (intersectionWall4.Location == IntersectionLocation.Right)
				{
					configProps.RightIntersection = ((LeftIntersection == IntersectionType.Inferior) ? IntersectionType.Superior : IntersectionType.Inferior);
				}
			}
		}

		/// <summary>
		/// Gets the side of the axis on which the far end of the intersecting wall lies
		/// </summary>
		/// <param name="b">Intersecting wall</param>
		private Util.VectorSide GetLocation(BaseWall b)
		{
			// When the axis shares an end point with the neighbour's centre line, its far end
			// decides the side; otherwise its first point does.
			if (axis.p1.NearEqual(b.CenterLine.p1) || axis.p2.NearEqual(b.CenterLine.p1))
			{
				return new Line2(axis).GetLocation(new Vector2(b.CenterLine.p2));
			}
			return new Line2(axis).GetLocation(new Vector2(b.CenterLine.p1));
		}

		/// <summary>
		/// Moves the nearer axis end onto the intersection when it lies within snapDistance. Only a
		/// snapped p2 is then shortened by targetDisplacement; a tie in distance goes to p2.
		/// </summary>
		private void SetNearestEndPointOfLine(IntersectionResult ir, double snapDistance, double targetDisplacement = 0.0)
		{
			double distanceTo = axis.p1.GetDistanceTo(ir.Intersection3);
			double distanceTo2 = axis.p2.GetDistanceTo(ir.Intersection3);
			if (distanceTo < distanceTo2)
			{
				if (distanceTo <= snapDistance)
				{
					axis.p1 = ir.Intersection3;
				}
			}
			else if (distanceTo2 <= snapDistance)
			{
				axis.p2 = ir.Intersection3;
				axis.Extend(0.0, 0.0 - targetDisplacement);
			}
		}

		/// <summary>
		/// Sets studs, when the wall has unique stud offsets supplied by the user.
		/// </summary>
		/// <param name="bottomPlateHeight">Height taken off at the bottom of the field</param>
		/// <param name="topPlateHeight">Height taken off at the top of the field</param>
		/// <param name="heightOffset">Additional height taken off the field</param>
		/// <param name="studWidth">Width of a stud</param>
		/// <param name="posZ">Z position of the fields</param>
		private void SetStudsOnUserDefinedOffsets(double bottomPlateHeight, double topPlateHeight, double heightOffset, double studWidth, double posZ)
		{
			BaseWall baseWall = base.Parent as BaseWall;
			bool flag = false;
			BaseOpening baseOpening = baseWall?.Children.OfType<BaseOpening>().FirstOrDefault();
			if (baseOpening != null)
			{
				flag = true;
			}
			double num = 0.0;
			if (userFieldSizes.Count == 0)
			{
				// With no user field sizes the count is fractional here and rounded up below.
				// Example: 3000 / 625 = 4.8, which becomes 5.
				num = axis.Length / Spacing;
			}
			else
			{
				int index = 0;
				double num3 = axis.Length;
				// Counts fields by stepping down the remaining length until it goes negative, so
				// one more field is counted than fully fits. Example: length 3000, spacing 625 and
				// no user sizes give 5 steps to 125 and a sixth to -500, so 6 fields.
				while (num3 >= 0.0)
				{
					UserFieldSize userFieldSize = userFieldSizes.Find((UserFieldSize _) => _.Index == index);
					if (userFieldSize != null)
					{
						num3 -= userFieldSize.Length;
					}
					else
					{
						num3 -= Spacing;
					}
					num++;
					index++;
				}
			}
			double num4 = 0.0;
			// Vertical centre of every field: half the wall height, shifted up by half the bottom
			// plate and down by half the top plate and the extra offset. Example: height 2500,
			// bottom 60, top 120, offset 0 gives 1250 + 30 + 60 = 1340.
			double num6 = height / 2.0 + bottomPlateHeight / 2.0 + topPlateHeight / 2.0 - heightOffset / 2.0;
			// Clear field height left between the plates. With the same numbers, 2500 - 60 - 120 -
			// 0 = 2320.
			double num7 = height - bottomPlateHeight - topPlateHeight - heightOffset;
			double woodDimension = GetWoodDimension(TimberFramePartType.StudY, retrieveWidth: false);
			num = Math.Ceiling(num);
			for (int i = 0; i < num; i++)
			{
				UserFieldSize userFieldSize2 = userFieldSizes.Find((UserFieldSize _) => _.Index == i);
				double num8 = (userFieldSize2 != null) ? userFieldSize2.Length : Spacing;
				// Each field after the first starts at the right edge of the field added just
				// before it, so fields must be added to the first row in index order.
				Vector3 center = new Vector3(((i == 0) ? (num8 / 2.0) : (previewTimberFieldGrid.Rows[0].GridFields[i - 1].Right + num8 / 2.0)) - num4, num6, posZ);
				double num9 = center.x - num8 / 2.0;
				TimberGridField timberGridField = new TimberGridField(num8, num7, center, i, 0, defaultOpeningDistances);
				foreach (double item in intersectionDistances)
				{
					// Distance from this field's left edge to the left face of a user-set stud.
					// When that stud lies within one stud width of the edge, the field's stud is
					// shifted by the overlap, left for a positive distance and right for a
					// negative one. When several positions qualify, the last one wins.
					double num10 = item - studWidth / 2.0 - num9;
					if (Util.Abs(num10) < studWidth)
					{
						if (num10 > 0.0)
						{
							timberGridField.StudOffset = 0.0 - (studWidth - num10);
						}
						else
						{
							timberGridField.StudOffset = studWidth + num10;
						}
					}
				}
				timberGridField.State = FieldState.Generated;
				previewTimberFieldGrid.Rows[0].GridFields.Add(timberGridField);
				// Two fields before the counted end the remainder of the axis is handled here and
				// the loop stops, so the last counted field is never built from the spacing.
				if (i == (int)num - 2)
				{
					// Length still uncovered between the right edge of this field and the end of
					// the axis.
					double num11 = axis.Length - timberGridField.Right + num4;
					// A wall that overlaps its neighbour on the right with no opening needs room
					// for two studs plus the stud depth at the end. The field is narrowed by the
					// shortfall so the closing field gets that room.
					if (!flag && RightIntersection == IntersectionType.Superior)
					{
						woodDimension = 2.0 * studWidth + StudDimensions.y;
						double num12 = -(num11 - woodDimension);
						if (num12 > 0.0)
						{
							timberGridField.Center.x -= num12 / 2.0;
							timberGridField.Width -= num12;
							timberGridField.GrossWidth -= num12;
							num11 += num12;
						}
					}
					GetWoodDimension(TimberFramePartType.StudY, retrieveWidth: false);
					if (num11 > 0.0)
					{
						// A remainder of at least two stud widths becomes its own closing field.
						if (num11 >= studWidth * 2.0)
						{
							center = new Vector3(((i == 0) ? (num11 / 2.0) : (timberGridField.Right + num11 / 2.0)) - num4, num6, posZ);
							timberGridField = new TimberGridField(num11 + num4, num7, center, i + 1, 0, defaultOpeningDistances);
							timberGridField.State = FieldState.Generated;
							previewTimberFieldGrid.Rows[0].GridFields.Add(timberGridField);
						}
						else
						{
							// A shorter remainder is too narrow for a field. The previous field is
							// narrowed and a closing field of two stud widths, plus the stud depth
							// on an overlapping end, is placed flush with the axis end.
							double num13 = (RightIntersection == IntersectionType.Superior) ? GetWoodDimension(TimberFramePartType.StudY, retrieveWidth: false) : 0.0;
							double num14 = studWidth * 2.0 - num11;
							if (RightIntersection == IntersectionType.Superior)
							{
								num14 += num13;
							}
							previewTimberFieldGrid.Rows[0].GridFields[i].Center.x -= num14 / 2.0;
							previewTimberFieldGrid.Rows[0].GridFields[i].Width -= num14;
							previewTimberFieldGrid.Rows[0].GridFields[i].GrossWidth -= num14;
							center = new Vector3(axis.Length - studWidth * 2.0 / 2.0 - num13 / 2.0, num6, posZ);
							timberGridField = new TimberGridField(num13 + studWidth * 2.0, num7, center, i + 1, 0, defaultOpeningDistances);
							timberGridField.State = FieldState.Generated;
							previewTimberFieldGrid.Rows[0].GridFields.Add(timberGridField);
						}
					}
					else
					{
						// A negative remainder means the last field overruns the axis. Width and
						// centre are pulled back so the field ends exactly at the axis end.
						timberGridField.Width += num11;
						timberGridField.GrossWidth += num11;
						timberGridField.Center.x += num11 / 2.0;
					}
					break;
				}
			}
		}
	}
}
