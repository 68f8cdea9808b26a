/*
 * Works out the layout line of a timber-framed wall and then the first row of its stud fields.
 * CalculationBasis trims or extends the shared axis field at each end where a neighbouring wall
 * meets it. It sets this wall's Left/RightIntersection types and writes a matching type onto the
 * neighbour's TimberConstructionProperties. Outside the fromParent path it also collects the
 * along-wall distances of walls joining mid-span into middleIntersectionBeams. GetLocation and
 * SetNearestEndPointOfLine read or move the axis ends. SetStudsOnUserDefinedOffsets then splits
 * axis.Length into fields of Spacing or user-given widths and appends TimberGridFields to row 0 of
 * previewTimberFieldGrid, so axis changes only reach the fields if they happen first.
 */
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
		/// <summary>
		/// Reset to zero at the start of every CalculationBasis run.
		/// </summary>
		private double fixingsOffsetValue;

		private int defaultStuds;

		private Transform3DList plates;

		private double height;

		private bool unevenTop;

		private SolidCollList topPlateSolids;

		private bool unevenBottom;

		/// <summary>
		/// Layout line of the wall. CalculationBasis moves its ends at junctions, and
		/// SetStudsOnUserDefinedOffsets measures field positions and the closing remainder along
		/// it.
		/// </summary>
		private Line3 axis;

		private SolidCollList bottomPlateSolids;

		private bool sillBoardExists;

		private double spacingValue;

		private double dormerLevelDifference;

		/// <summary>
		/// Has two paths. With fromParent false it reads each neighbour's own properties, handles
		/// Right/Left end junctions and then Inferior mid-span joins, and returns. With fromParent
		/// true it uses the matching PreviewIntersections entries instead. isSingleWall only stops
		/// p2 being moved onto the right-hand crossing in that second path.
		/// </summary>
		private void CalculationBasis(BaseWall baseWall, bool fromParent = false, bool isSingleWall = false)
		{
			// Only the fromParent path uses this, to lengthen or shorten an axis end by half a
			// stud.
			double halfStudWidth = GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0;
			fixingsOffsetValue = 0.0;
			// Falls back to the active document so the neighbour lookups by guid still work for a
			// wall with no document of its own.
			Document document = baseWall.Document ?? Application.ActiveDocument;
			if (!fromParent)
			{
				// First timber properties found on the wall. Its StudX width and CenterLineOffset
				// drive the end adjustments below.
				TimberConstructionProperties wallProps = baseWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
				// Rebuilt from scratch on each run of this path, so positions of walls that no
				// longer join are dropped.
				middleIntersectionBeams.Clear();
				// Both end types go back to None when every intersection entry is Left, Right or
				// Inferior, which also holds for an empty list. Otherwise they keep their earlier
				// value.
				if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Left || x.Location == IntersectionLocation.Right || x.Location == IntersectionLocation.Inferior))
				{
					RightIntersection = IntersectionType.None;
				}
				if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Right || x.Location == IntersectionLocation.Left || x.Location == IntersectionLocation.Inferior))
				{
					LeftIntersection = IntersectionType.None;
				}
				// One entry can pass the Right block and then reach the Left check. The continue
				// at the Left check only skips the rest of that entry.
				foreach (IntersectionWall intersection in baseWall.intersectedWalls.OfType<IntersectionWall>())
				{
					if (intersection.Location == IntersectionLocation.Right)
					{
						BaseWall rightWall = document.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;
						if (rightWall != null)
						{
							TimberConstructionProperties rightProps = rightWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
							// The neighbour's own record of this wall, matched by guid hash. A
							// neighbour that does not list this wall is skipped.
							IntersectionWall rightWallIntersection = rightWall.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == baseWall.Guid.Hash);
							if (rightWallIntersection == null)
							{
								continue;
							}
							// The neighbour records this wall as Inferior. The end near the
							// crossing snaps onto it if within 0.5, then p2 is pulled back.
							// Example: length 5.0, stud width 0.06, offset 0.02 gives 5.0 - 0.03 -
							// 0.02 = 4.95.
							if (rightWallIntersection.Location == IntersectionLocation.Inferior)
							{
								IntersectionResult crossing = baseWall.CenterLine.IntersectionNew(rightWall.CenterLine);
								if (crossing.IsIntersecting && crossing.Intersection3 != null)
								{
									SetNearestEndPointOfLine(crossing, 0.5);
									if (rightProps != null)
									{
										Vector3 newEnd = axis.CreateCollinearPoint(axis.Length - wallProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - wallProps.CenterLineOffset);
										axis = new Line3(axis.p1, newEnd);
										RightIntersection = IntersectionType.Inferior;
									}
								}
							}
							else
							{
								double frontLayersWidth = 0.0;
								if (rightProps != null)
								{
									for (int i = 0; i < rightWall.LayoutProps.Layers.Count && i < rightProps.LayerIndex; i++)
									{
										frontLayersWidth += rightWall.LayoutProps.Layers[i].Width;
									}
								}
								Line3 line = new Line3(rightWall.CenterLine);
								IntersectionResult crossing = baseWall.CenterLine.IntersectionNew(line);
								if (crossing.IsIntersecting && crossing.Intersection3 != null)
								{
									SetNearestEndPointOfLine(crossing, 0.5);
									if (wallProps != null && rightProps != null)
									{
										// At the right end an unset type defaults to Superior.
										if (wallProps.RightIntersection == IntersectionType.None)
										{
											wallProps.RightIntersection = IntersectionType.Superior;
										}
										// Side of the axis the neighbour runs off to. This decides
										// whether CenterLineOffset is subtracted or added.
										Util.VectorSide location = GetLocation(rightWall);
										if (wallProps.RightIntersection == IntersectionType.Superior)
										{
											// Superior lengthens p2 by half the neighbour's stud
											// width. Example: length 4.0, stud 0.08, offset 0.01
											// gives 4.03 on the left-hand side and 4.05 otherwise.
											// The neighbour's right end then becomes Inferior, so
											// only one of the pair is lengthened.
											Vector3 newEnd = (location == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length + rightProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - wallProps.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length + rightProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + wallProps.CenterLineOffset);
											axis = new Line3(axis.p1, newEnd);
											if (rightWallIntersection.Location == IntersectionLocation.Right)
											{
												rightProps.RightIntersection = IntersectionType.Inferior;
											}
										}
										else
										{
											// Inferior shortens p2 by the same amount instead, and
											// the neighbour's right end becomes Superior.
											Vector3 newEnd = (location == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length - rightProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - wallProps.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length - rightProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + wallProps.CenterLineOffset);
											axis = new Line3(axis.p1, newEnd);
											if (rightWallIntersection.Location == IntersectionLocation.Right)
											{
												rightProps.RightIntersection = IntersectionType.Superior;
											}
										}
									}
								}
							}
						}
					}
					// Left junctions move p1. CreateCollinearPoint measures from p1, so the axis
					// is swapped, its far end is moved, and it is swapped back.
					if (intersection.Location != IntersectionLocation.Left)
					{
						continue;
					}
					BaseWall leftWall = document.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;
					if (leftWall == null)
					{
						continue;
					}
					IntersectionWall leftWallIntersection = leftWall.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == baseWall.Guid.Hash);
					TimberConstructionProperties leftProps = leftWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
					if (leftWallIntersection != null)
					{
						if (leftWallIntersection.Location == IntersectionLocation.Inferior)
						{
							IntersectionResult crossing = baseWall.CenterLine.IntersectionNew(leftWall.CenterLine);
							if (crossing.IsIntersecting && crossing.Intersection3 != null)
							{
								SetNearestEndPointOfLine(crossing, 0.5);
								if (wallProps != null)
								{
									LeftIntersection = IntersectionType.Inferior;
									axis.SwapPoints();
									Vector3 newEnd = axis.CreateCollinearPoint(axis.Length - wallProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - wallProps.CenterLineOffset);
									axis = new Line3(axis.p1, newEnd);
									axis.SwapPoints();
								}
							}
						}
						else
						{
							// timberDepth sums the left wall's layers before LayerIndex plus half
							// of that layer. Example: layers 0.02, 0.16, 0.01 with LayerIndex 1
							// give 0.02 + 0.08 = 0.10. A thickness of 0.19 then gives offset 0.095
							// - 0.10 = -0.005.
							double timberOffset = 0.0;
							double timberDepth = 0.0;
							if (leftProps != null)
							{
								for (int j = 0; j < leftWall.LayoutProps.Layers.Count; j++)
								{
									if (j >= leftProps.LayerIndex)
									{
										timberDepth += leftWall.LayoutProps.Layers[j].Width / 2.0;
										break;
									}
									timberDepth += leftWall.LayoutProps.Layers[j].Width;
								}
								timberOffset = baseWall.Thickness / 2.0 - timberDepth;
							}
							if (!timberOffset.NearEqual(0.0))
							{
								leftWall.CenterLine.CreateParallel(timberOffset);
							}
							IntersectionResult crossing = baseWall.CenterLine.IntersectionNew(leftWall.CenterLine);
							if (crossing.IsIntersecting && crossing.Intersection3 != null)
							{
								// The offset is passed on, but SetNearestEndPointOfLine applies it
								// only when p2 is the end it snaps.
								SetNearestEndPointOfLine(crossing, 0.5, timberOffset);
								if (wallProps != null && leftProps != null)
								{
									// At the left end an unset type defaults to Inferior, not
									// Superior as on the right.
									if (wallProps.LeftIntersection == IntersectionType.None)
									{
										wallProps.LeftIntersection = IntersectionType.Inferior;
									}
									Util.VectorSide location = GetLocation(leftWall);
									if (wallProps.LeftIntersection == IntersectionType.Superior)
									{
										axis.SwapPoints();
										Vector3 newEnd = (location == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length + leftProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - wallProps.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length + leftProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + wallProps.CenterLineOffset);
										axis = new Line3(axis.p1, newEnd);
										axis.SwapPoints();
										if (leftWallIntersection.Location == IntersectionLocation.Left)
										{
											leftProps.LeftIntersection = IntersectionType.Inferior;
										}
									}
									else
									{
										axis.SwapPoints();
										Vector3 newEnd = (location == Util.VectorSide.LeftHandSide) ? axis.CreateCollinearPoint(axis.Length - leftProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 - wallProps.CenterLineOffset) : axis.CreateCollinearPoint(axis.Length - leftProps.GetWoodDimension(TimberFramePartType.StudX, retrieveWidth: true) / 2.0 + wallProps.CenterLineOffset);
										axis = new Line3(axis.p1, newEnd);
										axis.SwapPoints();
										if (leftWallIntersection.Location == IntersectionLocation.Left)
										{
											leftProps.LeftIntersection = IntersectionType.Superior;
										}
									}
								}
							}
						}
					}
				}
				{
					// Second pass over walls recorded as Inferior, meaning they meet this wall
					// along its span rather than at an end.
					foreach (IntersectionWall intersection in baseWall.intersectedWalls.OfType<IntersectionWall>())
					{
						if (intersection.Location != IntersectionLocation.Inferior)
						{
							continue;
						}
						BaseWall joiningWall = document.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;
						if (joiningWall != null)
						{
							TimberConstructionProperties joiningProps = joiningWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
							// Neighbours whose properties are not marked as timber construction
							// are skipped. Neighbours with no properties fail the check at the
							// crossing test.
							if (joiningProps != null && !joiningProps.IsTimberConstruction)
							{
								continue;
							}
							IntersectionResult crossing = axis.IntersectionNew(joiningWall.CenterLine);
							if (crossing.IsIntersecting && joiningProps != null)
							{
								// Vector from p1 to the crossing, turned by minus the centerline
								// angle so its x component gives the distance along the wall. Its
								// absolute value is stored once, with near-equal duplicates
								// skipped.
								Vector3 offset = crossing.Intersection3 - axis.p1;
								offset.Rotate(Vector3.zeroVector, Vector3.unitZ, 0.0 - baseWall.CenterLine.Angle);
								if (!middleIntersectionBeams.Any((double _) => Util.NearEqual(Math.Abs(offset.x), _)))
								{
									middleIntersectionBeams.Add(Math.Abs(offset.x));
								}
								IntersectionWall joiningWallIntersection = joiningWall.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == baseWall.Guid.Hash);
								if (joiningWallIntersection != null)
								{
									// Whichever end of the joining wall touches this one becomes
									// Inferior.
									if (joiningWallIntersection.Location == IntersectionLocation.Left)
									{
										joiningProps.LeftIntersection = IntersectionType.Inferior;
									}
									if (joiningWallIntersection.Location == IntersectionLocation.Right)
									{
										joiningProps.RightIntersection = IntersectionType.Inferior;
									}
								}
							}
						}
					}
					// Ends the non-parent path, so the code below runs only when fromParent is
					// true.
					return;
				}
			}
			// In this path each end resets to None only when every entry is on that same end or
			// Inferior.
			if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Right || x.Location == IntersectionLocation.Inferior))
			{
				RightIntersection = IntersectionType.None;
			}
			if (baseWall.intersectedWalls.OfType<IntersectionWall>().All((IntersectionWall x) => x.Location == IntersectionLocation.Left || x.Location == IntersectionLocation.Inferior))
			{
				LeftIntersection = IntersectionType.None;
			}
			foreach (IntersectionWall intersection in baseWall.intersectedWalls.OfType<IntersectionWall>())
			{
				// Only neighbours with a preview entry are used. Their settings come from that
				// entry's ConstructionProperties, not from the wall.
				PreviewIntersection previewIntersection = PreviewIntersections.Find((PreviewIntersection pi) => pi.WallGuid.Hash == intersection.WallGuid.Hash);
				if (previewIntersection == null)
				{
					continue;
				}
				BaseWall neighbourWall = document.FindBaseObjectByGuid(previewIntersection.WallGuid) as BaseWall;
				if (neighbourWall == null)
				{
					continue;
				}
				// Neighbours whose solids add up to under 1E-05 in volume are skipped as having no
				// built geometry.
				double volume = 0.0;
				foreach (Solid solid in neighbourWall.Solids)
				{
					volume += solid.Volume();
				}
				if (volume < 1E-05)
				{
					continue;
				}
				TimberConstructionProperties configProps = previewIntersection.ConstructionProperties;
				IntersectionWall neighbourIntersection = neighbourWall?.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault((IntersectionWall x) => x.WallGuid.Hash == baseWall.Guid.Hash);
				if (neighbourIntersection == null)
				{
					continue;
				}
				if (intersection.Location == IntersectionLocation.Right && configProps != null)
				{
					if (RightIntersection == IntersectionType.None)
					{
						RightIntersection = IntersectionType.Superior;
					}
					// Depth to the middle of the neighbour's timber layer, as at the left junction
					// above. If LayerIndex is beyond the layer count, every layer is summed whole.
					double rightTimberDepth = 0.0;
					for (int k = 0; k < neighbourWall.LayoutProps.Layers.Count; k++)
					{
						if (k < configProps.LayerIndex)
						{
							rightTimberDepth += neighbourWall.LayoutProps.Layers[k].Width;
							continue;
						}
						rightTimberDepth += neighbourWall.LayoutProps.Layers[k].Width / 2.0;
						break;
					}
					// The sign flips once for each centerline whose 2D direction IsNegative, so
					// two flips cancel out.
					double rightTimberOffset = baseWall.Thickness / 2.0 - rightTimberDepth;
					if (new Line2(baseWall.CenterLine).GetDirection().IsNegative())
					{
						rightTimberOffset *= -1.0;
					}
					if (new Line2(neighbourWall.CenterLine).GetDirection().IsNegative())
					{
						rightTimberOffset *= -1.0;
					}
					// Line through the middle of the neighbour's timber layer. The axis end is
					// moved onto its crossing with the axis.
					Line3 rightTimberLine = neighbourWall.CenterLine.CreateParallel(rightTimberOffset);
					IntersectionResult rightCrossing = axis.IntersectionNew(rightTimberLine);
					if (!isSingleWall)
					{
						if (!rightCrossing.IsIntersecting)
						{
							continue;
						}
						axis.p2.CopyValuesFrom(rightCrossing.Intersection3);
					}
					// Extend with a positive second argument lengthens p2 by half a stud and a
					// negative one shortens it. The neighbour end touching this wall gets the
					// opposite type.
					if (RightIntersection == IntersectionType.Superior)
					{
						axis.Extend(0.0, halfStudWidth);
						if (neighbourIntersection.Location == IntersectionLocation.Right)
						{
							configProps.RightIntersection = IntersectionType.Inferior;
						}
						if (neighbourIntersection.Location == IntersectionLocation.Left)
						{
							configProps.LeftIntersection = IntersectionType.Inferior;
						}
					}
					else
					{
						axis.Extend(0.0, 0.0 - halfStudWidth);
						if (neighbourIntersection.Location == IntersectionLocation.Right)
						{
							configProps.RightIntersection = IntersectionType.Superior;
						}
						if (neighbourIntersection.Location == IntersectionLocation.Left)
						{
							configProps.LeftIntersection = IntersectionType.Superior;
						}
					}
				}
				// The left junction repeats the right-hand steps for p1, with None defaulting to
				// Inferior.
				if (intersection.Location != IntersectionLocation.Left || configProps == null)
				{
					continue;
				}
				if (LeftIntersection == IntersectionType.None)
				{
					LeftIntersection = IntersectionType.Inferior;
				}
				double leftTimberDepth = 0.0;
				for (int l = 0; l < neighbourWall.LayoutProps.Layers.Count; l++)
				{
					if (l < configProps.LayerIndex)
					{
						leftTimberDepth += neighbourWall.LayoutProps.Layers[l].Width;
						continue;
					}
					leftTimberDepth += neighbourWall.LayoutProps.Layers[l].Width / 2.0;
					break;
				}
				double leftTimberOffset = baseWall.Thickness / 2.0 - leftTimberDepth;
				if (new Line2(baseWall.CenterLine).GetDirection().IsNegative())
				{
					leftTimberOffset *= -1.0;
				}
				if (new Line2(neighbourWall.CenterLine).GetDirection().IsNegative())
				{
					leftTimberOffset *= -1.0;
				}
				Line3 leftTimberLine = neighbourWall.CenterLine.CreateParallel(leftTimberOffset);
				IntersectionResult leftCrossing = axis.IntersectionNew(leftTimberLine);
				if (leftCrossing.IsIntersecting)
				{
					axis.p1.CopyValuesFrom(leftCrossing.Intersection3);
					// Lengthens p1 by half a stud when Superior and shortens it when Inferior, but
					// only when the crossing exists.
					axis.Extend((LeftIntersection == IntersectionType.Superior) ? halfStudWidth : (0.0 - halfStudWidth), 0.0);
				}
				if (neighbourIntersection.Location == IntersectionLocation.Left)
				{
					// The neighbour end facing this wall gets the opposite of this wall's left
					// type.
					configProps.LeftIntersection = ((LeftIntersection == IntersectionType.Inferior) ? IntersectionType.Superior : IntersectionType.Inferior);
				}
				if (neighbourIntersection.Location == IntersectionLocation.Right)
				{
					configProps.RightIntersection = ((LeftIntersection == IntersectionType.Inferior) ? IntersectionType.Superior : IntersectionType.Inferior);
				}
			}
		}

		/// <summary>
		/// Gets the side of the axis on which the far end of the intersecting wall lies
		/// </summary>
		/// <param name="wall">Intersecting wall</param>
		private Util.VectorSide GetLocation(BaseWall wall)
		{
			// If the wall's p1 lies on either axis end, p2 is its far end. Otherwise p1 is taken
			// as the far end.
			if (axis.p1.NearEqual(wall.CenterLine.p1) || axis.p2.NearEqual(wall.CenterLine.p1))
			{
				return new Line2(axis).GetLocation(new Vector2(wall.CenterLine.p2));
			}
			return new Line2(axis).GetLocation(new Vector2(wall.CenterLine.p1));
		}

		/// <summary>
		/// Snaps the nearer axis end onto the crossing only when it is within snapDistance; ties go
		/// to p2. Example: distances 0.3 and 4.7 with snap 0.5 move p1. Only the p2 branch then
		/// shortens the end by targetDisplacement.
		/// </summary>
		private void SetNearestEndPointOfLine(IntersectionResult ir, double snapDistance, double targetDisplacement = 0.0)
		{
			double distanceToP1 = axis.p1.GetDistanceTo(ir.Intersection3);
			double distanceToP2 = axis.p2.GetDistanceTo(ir.Intersection3);
			if (distanceToP1 < distanceToP2)
			{
				if (distanceToP1 <= snapDistance)
				{
					axis.p1 = ir.Intersection3;
				}
			}
			else if (distanceToP2 <= snapDistance)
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
			bool hasOpening = false;
			// Only whether any opening exists matters. It stops the Superior right-end widening
			// below.
			BaseOpening baseOpening = baseWall?.Children.OfType<BaseOpening>().FirstOrDefault();
			if (baseOpening != null)
			{
				hasOpening = true;
			}
			double fieldCount = 0.0;
			// Without user sizes the count is the length over Spacing, rounded up later. Example:
			// 3.0 / 0.625 = 4.8 becomes 5.
			if (userFieldSizes.Count == 0)
			{
				fieldCount = axis.Length / Spacing;
			}
			else
			{
				// Uses up the length index by index with the user width or Spacing. The step that
				// takes remaining below zero is counted too. Example: 2.0 with 0.625 steps goes
				// 1.375, 0.75, 0.125, -0.5, giving 4.
				int index = 0;
				double remaining = axis.Length;
				while (remaining >= 0.0)
				{
					UserFieldSize userFieldSize = userFieldSizes.Find((UserFieldSize _) => _.Index == index);
					if (userFieldSize != null)
					{
						remaining -= userFieldSize.Length;
					}
					else
					{
						remaining -= Spacing;
					}
					fieldCount++;
					index++;
				}
			}
			double startOffset = 0.0;
			// Centre between the top of the bottom plate and the underside of the top plate less
			// heightOffset. Example: height 2.5, plates 0.06 and 0.12 give a field height of 2.32
			// centred at 1.22.
			double fieldCenterY = height / 2.0 + bottomPlateHeight / 2.0 + topPlateHeight / 2.0 - heightOffset / 2.0;
			double fieldHeight = height - bottomPlateHeight - topPlateHeight - heightOffset;
			double woodDimension = GetWoodDimension(TimberFramePartType.StudY, retrieveWidth: false);
			fieldCount = Math.Ceiling(fieldCount);
			for (int i = 0; i < fieldCount; i++)
			{
				UserFieldSize userFieldSize = userFieldSizes.Find((UserFieldSize _) => _.Index == i);
				double fieldWidth = (userFieldSize != null) ? userFieldSize.Length : Spacing;
				// Each field begins at the Right edge of the previous one in row 0, found by index
				// i - 1. Row 0 must therefore hold only the fields this loop adds.
				Vector3 center = new Vector3(((i == 0) ? (fieldWidth / 2.0) : (previewTimberFieldGrid.Rows[0].GridFields[i - 1].Right + fieldWidth / 2.0)) - startOffset, fieldCenterY, posZ);
				double fieldLeft = center.x - fieldWidth / 2.0;
				TimberGridField timberGridField = new TimberGridField(fieldWidth, fieldHeight, center, i, 0, defaultOpeningDistances);
				// An intersection position within one stud width of the field's left edge shifts
				// the stud, and the last such position wins. Example: stud 0.06, left 1.25,
				// position 1.30 gives edge 0.02 and offset -0.04. Position 1.25 gives edge -0.03
				// and offset 0.03.
				foreach (double position in intersectionDistances)
				{
					double edgeDistance = position - studWidth / 2.0 - fieldLeft;
					if (Util.Abs(edgeDistance) < studWidth)
					{
						if (edgeDistance > 0.0)
						{
							timberGridField.StudOffset = 0.0 - (studWidth - edgeDistance);
						}
						else
						{
							timberGridField.StudOffset = studWidth + edgeDistance;
						}
					}
				}
				timberGridField.State = FieldState.Generated;
				previewTimberFieldGrid.Rows[0].GridFields.Add(timberGridField);
				// At the second-to-last index the rest of the axis becomes one closing field and
				// the loop stops. With fewer than two fields this never runs. Example: 3.0 with
				// 0.625 spacing gives Right 2.5 at i = 3 and a remainder of 0.5.
				if (i == (int)fieldCount - 2)
				{
					double remainder = axis.Length - timberGridField.Right + startOffset;
					// With no opening and a Superior right end, the closing space must be at least
					// two studs plus StudDimensions.y. Example: 0.06 + 0.06 + 0.06 = 0.18 with a
					// remainder of 0.1 takes 0.08 off this field and moves its centre left by
					// 0.04.
					if (!hasOpening && RightIntersection == IntersectionType.Superior)
					{
						woodDimension = 2.0 * studWidth + StudDimensions.y;
						double shortfall = -(remainder - woodDimension);
						if (shortfall > 0.0)
						{
							timberGridField.Center.x -= shortfall / 2.0;
							timberGridField.Width -= shortfall;
							timberGridField.GrossWidth -= shortfall;
							remainder += shortfall;
						}
					}
					GetWoodDimension(TimberFramePartType.StudY, retrieveWidth: false);
					if (remainder > 0.0)
					{
						// A remainder of at least two stud widths becomes one closing field of
						// exactly that width.
						if (remainder >= studWidth * 2.0)
						{
							center = new Vector3(((i == 0) ? (remainder / 2.0) : (timberGridField.Right + remainder / 2.0)) - startOffset, fieldCenterY, posZ);
							timberGridField = new TimberGridField(remainder + startOffset, fieldHeight, center, i + 1, 0, defaultOpeningDistances);
							timberGridField.State = FieldState.Generated;
							previewTimberFieldGrid.Rows[0].GridFields.Add(timberGridField);
						}
						else
						{
							// Otherwise this field narrows so the closing field is two studs wide,
							// plus StudY depth when Superior, and ends flush with the axis.
							// Example: remainder 0.08, stud 0.06, not Superior: narrow by 0.04 and
							// add a 0.12 field centred at length - 0.06.
							double overlapDepth = (RightIntersection == IntersectionType.Superior) ? GetWoodDimension(TimberFramePartType.StudY, retrieveWidth: false) : 0.0;
							double narrowing = studWidth * 2.0 - remainder;
							if (RightIntersection == IntersectionType.Superior)
							{
								narrowing += overlapDepth;
							}
							previewTimberFieldGrid.Rows[0].GridFields[i].Center.x -= narrowing / 2.0;
							previewTimberFieldGrid.Rows[0].GridFields[i].Width -= narrowing;
							previewTimberFieldGrid.Rows[0].GridFields[i].GrossWidth -= narrowing;
							center = new Vector3(axis.Length - studWidth * 2.0 / 2.0 - overlapDepth / 2.0, fieldCenterY, posZ);
							timberGridField = new TimberGridField(overlapDepth + studWidth * 2.0, fieldHeight, center, i + 1, 0, defaultOpeningDistances);
							timberGridField.State = FieldState.Generated;
							previewTimberFieldGrid.Rows[0].GridFields.Add(timberGridField);
						}
					}
					else
					{
						// A remainder of zero or less means this field reaches past the axis end.
						// It shrinks by that amount, and moving the centre by half keeps its left
						// edge fixed.
						timberGridField.Width += remainder;
						timberGridField.GrossWidth += remainder;
						timberGridField.Center.x += remainder / 2.0;
					}
					break;
				}
			}
		}
	}
}
