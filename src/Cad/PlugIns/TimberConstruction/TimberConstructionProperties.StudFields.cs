using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Grids;
using Cad.CyCore.Hatchures;
using Cad.CyCore.V2D;
using Cad.CyGUI;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyPlugIn;
using Cad.CySolid;
using Cad.CyUtil;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Grid;
using Infragistics.Win.UltraWinTabControl;

namespace Cad.PlugIns.TimberConstruction
{
	/// <summary>
	/// Defines the properties of the framework construction.
	/// </summary>
	public partial class TimberConstructionProperties : AECProperties, ICyDialogPageProvider, IAssignableObjectWithOptions, IAdditionalWallProperty, ICyDialogDefaultsProvider
	{
		#region methods
		void CreateStudFields(double zOffset)
		{
			double bottomPlateThickness = GetWoodDimension(TimberFramePartType.HorizontalMember, true);
			double columnStudThickness = GetWoodDimension(TimberFramePartType.LinearFrame, true);
			double connectingPieceThickness = GetWoodDimension(TimberFramePartType.ConnectingPiece, true);
			double framingThickness = GetWoodDimension(TimberFramePartType.Stud, true);
			// Vertical centre of the field between the bottom plate and the connecting piece; all
			// new fields share it. Example: height 2.5, plates 0.06, 0.06, 0.04 gives 1.25 + 0.03 +
			// 0.03 - 0.02 = 1.29.
			double linearFrameHeight = height / 2 + bottomPlateThickness / 2 + columnStudThickness / 2 - connectingPieceThickness / 2;
			// Free height between the plates. With the numbers above: 2.5 - 0.06 - 0.06 - 0.04 =
			// 2.34.
			double linearFrameThickness = height - bottomPlateThickness - columnStudThickness - connectingPieceThickness;

			List<BaseGridField> bottomRow = timberFieldGrid.Rows[0].GridFields;
			List<BaseGridField> column = previewTimberFieldGrid.Rows[0].GridFields;

			double lastInclination = 0;
			for (int j = 0; j < column.Count; j++)
			{
				TimberGridField columns = column[j] as TimberGridField;
				if (columns == null) continue;

				double leftPos = columns.Center.x - columns.Width / 2;
				double rightPos = columns.Center.x + columns.Width / 2;

				// Skips a column that lies wholly left of where the last added field ends, because
				// an earlier split already covered it.
				if ((j > 0 ? bottomRow[bottomRow.Count - 1].Width / 2 + bottomRow[bottomRow.Count - 1].Center.x : 0) > column[j].Right)
					continue;

				bool inserted = false;
				if (openingGrid.Rows.Count > 0)
				{
					for (int r = 0; r < openingGrid.Rows[0].GridFields.Count; r++)
					{
						TimberGridField headerGridField = (TimberGridField)openingGrid.Rows[0].GridFields[r];

						double nextGridLeftPos = headerGridField.Left;
						double nextGridRightPos = headerGridField.Right;
						// The 0.00001 tolerance treats edges that differ only by rounding as
						// equal, so a field that starts exactly at the opening still counts.
						if (Util.Abs(leftPos - nextGridLeftPos) < 0.00001 || leftPos < nextGridLeftPos)
						{
							if (rightPos >= nextGridRightPos)
							{
								Vector3 bottomCenter = new Vector3(leftPos + (nextGridLeftPos - leftPos) / 2, linearFrameHeight, zOffset);
								TimberGridField newColumn = new TimberGridField(nextGridLeftPos - leftPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
								((TimberGridField) newColumn).State = FieldState.Unclosedframework;
								bottomRow.Add(newColumn);
								
								bottomCenter = new Vector3(headerGridField.Center.x, linearFrameHeight, zOffset);
								newColumn = new TimberGridField(nextGridRightPos - nextGridLeftPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
								((TimberGridField) newColumn).State = FieldState.Unclosedframework;

								((TimberGridField) newColumn).IsOpeningField = true;
								if(((TimberGridField) headerGridField).OpeningPoly.Points.Count > 0)
								{
									((TimberGridField)newColumn).OpeningGuid = ((TimberGridField)headerGridField).OpeningGuid;
									((TimberGridField)newColumn).OpeningDistances = new OpeningDistance(((TimberGridField)headerGridField).OpeningDistances);
									((TimberGridField)newColumn).OpeningPoly = new Poly2(((TimberGridField)headerGridField).OpeningPoly);
								}
								else
								{
									((TimberGridField)newColumn).OpeningGuid = Guid.Empty;
									((TimberGridField)newColumn).OpeningPoly = new Poly2();
								}
									
								// Walks forward through the stud columns; each one that starts
								// inside the opening leaves a spacing stud at its left edge, and
								// the first one starting past the opening ends the walk.
								int currentGrid = 1;
								for (; j + currentGrid < column.Count; currentGrid++)
								{
									var nextColumn = column[j + currentGrid] as TimberGridField;
									var nextColumnLeft = nextColumn.Center.x - nextColumn.Width / 2;
									var nextColumnRight = nextColumn.Center.x + nextColumn.Width / 2;
									if (nextColumnLeft <= nextGridRightPos)
									{
										if (((TimberGridField)newColumn).OpeningPoly.Points.Count > 0)
										{
											((TimberGridField)newColumn).SpacingStuds.Add(nextColumnLeft);	
										}
											                                                         
										// On the last column the opening field is closed here, and
										// any part beyond the opening's right edge becomes its own
										// field; a zero-width rest adds nothing.
										if (j + currentGrid == column.Count - 1)
										{
											bottomRow.Add(newColumn);
								
											bottomCenter = new Vector3(nextGridRightPos + (nextColumnRight - nextGridRightPos) / 2, linearFrameHeight, zOffset);
											if (nextColumnRight - nextGridRightPos > 0.000) //könnte auch 0 sein
											{
												newColumn = new TimberGridField(nextColumnRight - nextGridRightPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
												((TimberGridField)newColumn).State = FieldState.Unclosedframework;
												bottomRow.Add(newColumn);
											}
										}
									}
									else
									{
										// The first column that starts past the opening closes the
										// opening field, and the gap between opening and that
										// column becomes a separate field.
										bottomRow.Add(newColumn);
											
										bottomCenter = new Vector3(nextGridRightPos + (nextColumnLeft - nextGridRightPos) / 2, linearFrameHeight, zOffset);
										newColumn = new TimberGridField(nextColumnLeft - nextGridRightPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
										((TimberGridField) newColumn).State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn);	
										break;
									}
								}
								// An opening inside the last column has no following column, so
								// the opening field and the rest beyond it are closed here.
								if (j == column.Count - 1)
								{
									bottomRow.Add(newColumn);
									if (rightPos - nextGridRightPos > 0.000)
									{
										bottomCenter = new Vector3(nextGridRightPos + (rightPos - nextGridRightPos) / 2, linearFrameHeight, zOffset);
										newColumn = new TimberGridField(rightPos - nextGridRightPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
										((TimberGridField)newColumn).State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn);
									}
								}
								// Moves j past the columns merged above; the outer loop's j++ then
								// lands on the first column not yet used.
								j += currentGrid - 1;
								inserted = true;
							}
						}

						if (Util.Abs(leftPos - nextGridLeftPos) < 0.00001 || leftPos < nextGridLeftPos)
						{
							// The field ends inside the opening, so only the part left of the
							// opening stays a plain field, and the opening field takes the
							// header's stud limits and flags.
							if (rightPos >= nextGridLeftPos && rightPos < nextGridRightPos)
							{
								double studThickness = GetWoodDimension(TimberFramePartType.Stud, true);
								double widthBeneathFirstOpening = nextGridLeftPos - leftPos;
								
								// A field starting at the opening's left edge has no part beneath
								// it, so no zero-width field is made.
								if (widthBeneathFirstOpening > 0.00001)
								{
									Vector3 bottomCenter = new Vector3(leftPos + widthBeneathFirstOpening / 2, linearFrameHeight, zOffset);
									TimberGridField newColumn = new TimberGridField(widthBeneathFirstOpening, linearFrameThickness,
										bottomCenter, j, 0, defaultOpeningDistances);
									
									bottomRow.Add(newColumn);
								}										

								// Shifted left by half a stud so the opening field lines up with
								// the stud at its left edge.
								Vector3 bottomCenter2 = new Vector3(headerGridField.Center.x - framingThickness / 2, linearFrameHeight, zOffset);
								TimberGridField newColumn2 = new TimberGridField(nextGridRightPos - nextGridLeftPos, linearFrameThickness, bottomCenter2, j, 0, defaultOpeningDistances);
								((TimberGridField) newColumn2).State = FieldState.Unclosedframework;
								newColumn2.BehindOpeningField = ((TimberGridField) headerGridField).BehindOpeningField;
								newColumn2.MinStudPosYUpper = ((TimberGridField) headerGridField).MinStudPosYUpper;
								newColumn2.IsLastOpeningHigher = ((TimberGridField) headerGridField).IsLastOpeningHigher;
								
								newColumn2.MinStudPosYLower = ((TimberGridField) headerGridField).MinStudPosYLower;
								newColumn2.IsLastOpeningIsLower = ((TimberGridField) headerGridField).IsLastOpeningIsLower;
								// For a field in front of an opening, the following fields marked
								// as behind the opening widen the upper or lower opening width up
								// to their right edge minus one stud, but only where their stud
								// limit is zero.
								if (!((TimberGridField) headerGridField).BehindOpeningField)
								{
									for (int c = r + 1; c < openingGrid.Rows[0].GridFields.Count; c++)
									{
										TimberGridField followingColumn = (TimberGridField) openingGrid.Rows[0].GridFields[c];
										if (!followingColumn.BehindOpeningField) break;
										
										if(followingColumn.MinStudPosYUpper < 0.00001)
										{
											newColumn2.UpperOpeningWidth = (followingColumn.Right - framingThickness) - (newColumn2.Left + framingThickness / 2);
										}
										
										if(followingColumn.MinStudPosYLower < 0.00001)
										{
											newColumn2.LowerOpeningWidth = (followingColumn.Right - framingThickness) - (newColumn2.Left + framingThickness /2);
										}
									}
								}
								newColumn2.IsOpeningField = true;
								if ((headerGridField).OpeningPoly.Points.Count > 0)
								{
									((TimberGridField)newColumn2).OpeningGuid = ((TimberGridField)headerGridField).OpeningGuid;
									((TimberGridField)newColumn2).OpeningDistances = new OpeningDistance(((TimberGridField)headerGridField).OpeningDistances);
									((TimberGridField)newColumn2).OpeningPoly = new Poly2(((TimberGridField)headerGridField).OpeningPoly);		
								}
								else
								{
									((TimberGridField)newColumn2).OpeningGuid = Guid.Empty;
									((TimberGridField)newColumn2).OpeningPoly = new Poly2();
								}
													
								int currentGrid = 1;
								for (; j + currentGrid < column.Count; currentGrid++)
								{
									var beneathColumnStuds = column[j + currentGrid] as TimberGridField;
									// Left edge taken half a stud further left, so studs are
									// placed relative to the stud's centre line.
									double beneathStudLeftPos = beneathColumnStuds.Center.x - beneathColumnStuds.Width / 2 - framingThickness / 2;
									double beneathStudRightPos = beneathColumnStuds.Center.x + beneathColumnStuds.Width / 2;
									if (beneathStudLeftPos <= nextGridRightPos)
									{
										double widthPartBeneathLastOpening = nextGridRightPos - beneathStudLeftPos - framingThickness;

										if (((TimberGridField)newColumn2).OpeningPoly.Points.Count > 0)
										{
											// The spacing stud is placed one stud inside the
											// opening's right edge, clamped to half a stud from
											// that edge when it would go past it.
											if (widthPartBeneathLastOpening < 0)
											{
												((TimberGridField)newColumn2).SpacingStuds.Add(nextGridRightPos - framingThickness);
											}
											else if (beneathStudLeftPos + studThickness / 2 + framingThickness >
											         nextGridRightPos - (studThickness / 2))
											{
												((TimberGridField)newColumn2).SpacingStuds.Add(nextGridRightPos - (studThickness / 2));
											}
											else
											{										
												((TimberGridField)newColumn2).SpacingStuds.Add(beneathStudLeftPos + studThickness / 2 + framingThickness);
											}
										}
											
										if (j + currentGrid == column.Count - 1)
										{
											bottomRow.Add(newColumn2);
								
											// Here the right end of the last column is used as a
											// position, not a width.
											double widthSecondPartGableOpening = (beneathStudRightPos);
											
											bottomCenter2 = new Vector3(nextGridRightPos + (widthSecondPartGableOpening - nextGridRightPos) / 2, linearFrameHeight, zOffset);
											if (widthSecondPartGableOpening - nextGridRightPos > 0.000)
											{
												newColumn2 = new TimberGridField(widthSecondPartGableOpening - nextGridRightPos, linearFrameThickness, bottomCenter2, j, 0, defaultOpeningDistances);
												((TimberGridField) newColumn2).State = FieldState.Unclosedframework;
												bottomRow.Add(newColumn2);
											}
											else
											{
                                                // With no rest past the opening, the last spacing
                                                // stud is pulled left until at least one stud width
                                                // (StudDimensions.x) remains before the end, and the
                                                // end position is then added as a stud.
                                                if (((TimberGridField)newColumn2).SpacingStuds.Count > 0)
                                                {
                                                    double lassstuds = ((TimberGridField)newColumn2).SpacingStuds.Last();
                                                    double stand2 = widthSecondPartGableOpening - lassstuds;
                                                    if (stand2 < StudDimensions.x)
                                                    {
                                                        ((TimberGridField)newColumn2).SpacingStuds[((TimberGridField)newColumn2).SpacingStuds.Count - 1] -= (StudDimensions.x - stand2);
                                                    }
                                                }
												
												((TimberGridField)newColumn2).SpacingStuds.Add(widthSecondPartGableOpening);
											}
										}
									}
									else
									{
										bottomRow.Add(newColumn2);
										
										// If another header field follows and starts before this
										// column, this column's range is moved to that header, and
										// the header is trimmed on its left by any overlap with
										// the field just added, so the two never overlap.
										if (openingGrid.Rows[0].GridFields.Count > r + 1)
										{
											if (column.Count > 2)
											{
												BaseGridField nextGrid3 = openingGrid.Rows[0].GridFields[r + 1];

												double nextGridRightPos3 = nextGrid3.Center.x - nextGrid3.Width / 2;
												if (nextGridRightPos3 < beneathStudLeftPos)
												{
													rightPos = beneathStudLeftPos;
													beneathStudLeftPos = nextGridRightPos3;
													leftPos = newColumn2.Center.x + newColumn2.Width / 2;
													if (leftPos > nextGrid3.Left)
													{
														double offset = leftPos - openingGrid.Rows[0].GridFields[r + 1].Left;
														nextGrid3.Center.x += offset/2;
														nextGrid3.Width -= offset;
													}
												}
											}
										}	
										// Width of the short field between the opening and the
										// next column, plus half a stud.
										double knockerDistance = beneathStudLeftPos - nextGridRightPos - (-framingThickness / 2);
											
										// Nothing fits between the opening and the next column, so
										// no short field is made.
										if (knockerDistance <= 0.000) break;
										Vector3 bottomCenter3 = new Vector3(nextGridRightPos + knockerDistance/2 - framingThickness / 2, linearFrameHeight, zOffset);

										// A short field narrower than one stud is widened to a
										// full stud and moved right by half the extra; the extra
										// is kept in lastInclination.
										if (knockerDistance < framingThickness && currentGrid - 1 + j < column.Count)
										{
											lastInclination = framingThickness - knockerDistance;
											bottomCenter3.x += lastInclination / 2;
											knockerDistance = framingThickness;
										}
										
										newColumn2 = new TimberGridField(knockerDistance, linearFrameThickness, bottomCenter3, j, 0, defaultOpeningDistances);
										((TimberGridField) newColumn2).State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn2);
										break;										
									}
								}
								
								j += currentGrid - 1;
								inserted = true;
							}
						}

						// A header starting left of the wall origin (negative x) is handled with
						// no plain field before it.
						if (nextGridLeftPos < 0)
						{
							if (rightPos >= nextGridLeftPos && rightPos < nextGridRightPos)
							{
								Vector3 bottomCenter = new Vector3(headerGridField.Center.x, linearFrameHeight, zOffset);
								TimberGridField newColumn = new TimberGridField(nextGridRightPos - nextGridLeftPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
								((TimberGridField) newColumn).State = FieldState.Unclosedframework;
								
								((TimberGridField) newColumn).IsOpeningField = true;
								if (((TimberGridField) headerGridField).OpeningPoly.Points.Count > 0)
								{
									((TimberGridField)newColumn).OpeningGuid = ((TimberGridField)headerGridField).OpeningGuid;
									((TimberGridField)newColumn).OpeningDistances = new OpeningDistance(((TimberGridField)headerGridField).OpeningDistances);
									((TimberGridField)newColumn).OpeningPoly = new Poly2(((TimberGridField)headerGridField).OpeningPoly);
								}
								else
								{
									((TimberGridField)newColumn).OpeningGuid = Guid.Empty;
									((TimberGridField)newColumn).OpeningPoly = new Poly2();
								}
									
								int currentGrid = 1;
								for (; j + currentGrid < column.Count; currentGrid++)
								{
									var nextColumn = column[j + currentGrid] as TimberGridField;
									var nextColumnLeft = nextColumn.Center.x - nextColumn.Width / 2;
									var nextColumnRight = nextColumn.Center.x + nextColumn.Width / 2;
									if (nextColumnLeft <= nextGridRightPos)
									{
										if (((TimberGridField)newColumn).OpeningPoly.Points.Count > 0)
										{
											((TimberGridField)newColumn).SpacingStuds.Add(nextColumnLeft);	
										}
											                                                         
										if (j + currentGrid == column.Count - 1)
										{
											bottomRow.Add(newColumn);
								
											bottomCenter = new Vector3(nextGridRightPos + (nextColumnRight - nextGridRightPos) / 2, linearFrameHeight, zOffset);
											if (nextColumnRight - nextGridRightPos > 0.000)
											{
												newColumn = new TimberGridField(nextColumnRight - nextGridRightPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
												((TimberGridField)newColumn).State = FieldState.Unclosedframework;
												bottomRow.Add(newColumn);
											}
										}
									}
									else
									{
										bottomRow.Add(newColumn);
										
										bottomCenter = new Vector3(nextGridRightPos + (nextColumnLeft - nextGridRightPos) / 2, linearFrameHeight, zOffset);
										newColumn = new TimberGridField(nextColumnLeft - nextGridRightPos, linearFrameThickness, bottomCenter, j, 0, defaultOpeningDistances);
										((TimberGridField) newColumn).State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn);
										break;
									}
								}
								
								j += currentGrid - 1;
								inserted = true;
							}
						}
					}
				}

				if (bottomRow.Count > 0)
				{
					double griRightPos = bottomRow[bottomRow.Count - 1].Center.x - bottomRow[bottomRow.Count - 1].Width / 2;
					// A column starting within one stud of the last field's left edge is marked
					// Empty, so no second stud is set there.
					if (Util.Abs((columns.Center.x - columns.Width / 2) - griRightPos) < (framingThickness - 0.00001))
					{
						columns.State = FieldState.Empty;
					}
				}

				// Columns not split by any opening go into the bottom row unchanged.
				if (!inserted)
				{
					bottomRow.Add(columns);
				}
			}
		}

		/// <summary>
		/// Returns the lower edge of the given wall side. The faces are rotated to the wall's axis
		/// so the bounding box is aligned with the wall; its min corner and the max x at min y and
		/// z form the line, which is then rotated back.
		/// </summary>
		Line3 GetWallSideLine(BaseWall wall, int nSide)
		{
			var allHazs = wall.GetWallSideFacePolys(nSide, 0, false);

			allHazs.Rotate(Vector3.zeroVector, Vector3.unitZ, -wall.CenterLine.Angle);

			var bbox = allHazs.GetBBox();
			var cls = new Cad.CyMath.Geo3D.Line3(new Cad.CyMath.Vector3(bbox.min), new Cad.CyMath.Vector3(bbox.max.x, bbox.min.y, bbox.min.z));
			cls.Rotate(Vector3.zeroVector, Vector3.unitZ, wall.CenterLine.Angle);

			return cls;
		}

		/// <summary>
		/// Adds to the elevation a green triangle and two dashed lines, one linear-frame thickness
		/// apart, at each point where another framed wall's centre line meets axis. Walls with no
		/// solid volume or no timber properties are skipped. openingFaceFlag mirrors x for the
		/// opposite face.
		/// </summary>
		void AddIntersectingWallMarkers(BaseWall wall, bool openingFaceFlag, List<FrontViewDisplayItem> openingFaceFitting, double height, Line3 lastChance)
		{
			var wallaa = wall;


			// Falls back to the active document when the wall has none.
			var doc = wallaa.Document ?? Application.ActiveDocument;
			lastChance.Rotate(lastChance.p1, Vector3.unitZ, lastChance.Angle);

			foreach (var otherWall in wallaa.intersectedWalls.OfType<IntersectionWall>())
			{
				var otherWall2 = (BaseWall)doc.FindBaseObjectByGuid(otherWall.WallGuid);


				double zxcv = 0;
				foreach (Solid zx in otherWall2.Solids)
				{
					zxcv += zx.Volume();
				}
				if (Util.Abs(zxcv) < 0.00001) continue;
				var beam2 = otherWall2.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
				if (beam2 == null) continue;
				
				var cls = new Line3(otherWall2.CenterLine);

		
				cls.Rotate(lastChance.p1, Vector3.unitZ, wallaa.CenterLine.Angle);
				// Moves the other wall's centre line into this wall's local frame with z at zero,
				// so the intersection with axis is found in plan.
				cls.Translate(-lastChance.p1.x, -lastChance.p1.y, -cls.p1.z);

				
				
				var intercaseZ = axis.IntersectionNew(cls);
				if (intercaseZ.IsIntersecting)
				{
					Vector3 op = intercaseZ.Intersection3;
					double hanan = beam2.GetWoodDimension(TimberFramePartType.LinearFrame, false);
					double posXovaj = openingFaceFlag ? -op.x : op.x;
					var lolongpoly = new Poly2()
					{
						Points =
						{
							new Vector2(0, -0.14),
							new Vector2(-beam2.GetWoodDimension(TimberFramePartType.Stud, false) / 2, -0.14 - beam2.GetWoodDimension(TimberFramePartType.Stud, false) / 2),
							new Vector2(beam2.GetWoodDimension(TimberFramePartType.Stud, false) / 2, -0.14 - beam2.GetWoodDimension(TimberFramePartType.Stud, false) / 2),
						},
						Closed = true
					};
					lolongpoly.Translate((openingFaceFlag? -1 : 1) * op.x, 0);
					var freedomPlz = new CyCore.V2D.V2DPolygon(lolongpoly, new HatchFillProperties(FillStyle.Filled, Color.Green), new LineProperties(LineStyle.Continuous) { LineColor = Color.Green}, V2DObjectBehaviorFlags.HasFill | V2DObjectBehaviorFlags.HasBorder | V2DObjectBehaviorFlags.Hit);

					// The other wall's own intersection record for this wall; its Location is put
					// in the triangle's tag, while the display item keeps this wall's record.
					var wall2 = otherWall2.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault(xx => xx.WallGuid == wallaa.Guid);

					var newPolyDisplayItem = new FrontViewDisplayItem(freedomPlz, true)
					{
						Tag = otherWall.Location
					};
					lolongpoly.Tag = wall2?.Location;

					Line2 left = new Line2();
					// The dashed lines reach 0.08 below zero and above the height, so they stand
					// out past the wall's edges.
					left.p1 = new Vector2(posXovaj - hanan / 2, -0.08);
					left.p2 = new Vector2(posXovaj - hanan / 2, height + 0.08);

					Line2 right = new Line2();
					right.p1 = new Vector2(posXovaj + hanan / 2, -0.08);
					right.p2 = new Vector2(posXovaj + hanan / 2, height + 0.08);


					LineProperties dashDot = new LineProperties(LineStyle.Continuous);
					dashDot.LineColor = Color.Green;
					dashDot.PenStyle = PenStyle.Dashed;
					var cv = new CyCore.V2D.V2DLine(left, dashDot, V2DObjectBehaviorFlags.Border);
					newPolyDisplayItem.V2DObjects.Add(cv);

					cv = new CyCore.V2D.V2DLine(right, dashDot, V2DObjectBehaviorFlags.Border);
					newPolyDisplayItem.V2DObjects.Add(cv);

					openingFaceFitting.Add(newPolyDisplayItem);
				}
			}
		}

		/// <summary>
		/// Adds the sill, bottom and top plates as beams to eventBeams. With no lines in previewLines one plate runs
		/// the whole length of axis; otherwise a plate is laid for each line in previewLines and the top plate
		/// still runs over all of axis. bottomThickness is only changed where a sill plate is used,
		/// so the caller's value stays otherwise.
		/// </summary>
		void CreatePlates(ref double bottomThickness, out double sillHeight, out double framingThickness)
		{
			Transform3D transform;
			// Both out values are set here, so they are always set even when the later branches do
			// not set them again.
			var sillBoard = CreateProperties(TimberFramePartType.LinearFrame, out sillHeight, axis.Length);
			sillBoard = CreateProperties(TimberFramePartType.ConnectingPiece, out framingThickness, axis.Length);
			if (previewLines.Count <= 0)
			{
				if (UseSillPlate)
				{
					sillBoard = CreateProperties(TimberFramePartType.HorizontalMember, out bottomThickness, axis.Length);
					transform = new Transform3D();
					transform.MoveTo(axis.p1.MidPoint(axis.p2) +
					                 new Vector3(0, CenterLineOffset, dormerBaseElevation));
					transform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);

					eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform));
				}


				
				if ((Parent as BaseWall)?.IsDormerWall == true)
				{
					double height = sillBoard.Depth;
					var dormerLines = CollectBottomPlateEdges(bottomThickness, out sillHeight, out height, out double fifthPos);
					if (dormerLines != null)
					{
						CreateBottomPlate(dormerLines, TimberFramePartType.LinearFrame, height, fifthPos);
					}
				}
				else
				{
					sillBoard = CreateProperties(TimberFramePartType.LinearFrame, out sillHeight, axis.Length);

					transform = new Transform3D();
					transform.MoveTo(axis.p1.MidPoint(axis.p2) +
					                 new Vector3(0, CenterLineOffset, bottomThickness + dormerBaseElevation));
					transform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);
					eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform));
				}

				sillBoard = CreateProperties(TimberFramePartType.ConnectingPiece, out framingThickness, axis.Length);
				transform = new Transform3D();
				transform.MoveTo(axis.p1.MidPoint(axis.p2) +
				                 new Vector3(0, CenterLineOffset, this.height - framingThickness + dormerBaseElevation));
				transform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);

				eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform));
			}
			else
			{
				foreach (Line2 cl in previewLines)
				{
					// Skips lines with a negative x or off axis, and pieces shorter than 0.06.
					if (cl.p1.x < 0 || cl.p2.x < 0) continue;
					Line3 newcl = new CyMath.Geo3D.Line3();
					Vector3 cl1 = axis.CreateCollinearPoint(cl.p1.x);
					Vector3 cl2 = axis.CreateCollinearPoint(cl.p2.x);
					newcl.p1 = cl1;
					newcl.p2 = cl2;
					if (!axis.OnLineSegment(newcl.p1) || !axis.OnLineSegment(newcl.p2)) continue;
					if ((newcl.Length < 0.06)) continue;

					if (UseSillPlate)
					{
						sillBoard = CreateProperties(TimberFramePartType.HorizontalMember, out bottomThickness, newcl.Length);
						transform = new Transform3D();
						transform.MoveTo(newcl.p1.MidPoint(newcl.p2) + new Vector3(0, CenterLineOffset, dormerBaseElevation));
						transform.Rotate(newcl.p1.MidPoint(newcl.p2), Vector3.unitZ, -newcl.Angle);

						eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform));
					}

					sillBoard = CreateProperties(TimberFramePartType.LinearFrame, out sillHeight, newcl.Length);

					
					Transform3D transform2 = new Transform3D();
					transform2.MoveTo(newcl.p1.MidPoint(newcl.p2) + new Vector3(0, CenterLineOffset, bottomThickness + dormerBaseElevation));
					transform2.Rotate(newcl.p1.MidPoint(newcl.p2), Vector3.unitZ, -newcl.Angle);
					eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform2));
				}

				sillBoard = CreateProperties(TimberFramePartType.ConnectingPiece, out framingThickness, axis.Length);
				Transform3D transform1 = new Transform3D();
				transform1.MoveTo(axis.p1.MidPoint(axis.p2) +
				                  new Vector3(0, CenterLineOffset, height - framingThickness + dormerBaseElevation));
				
				transform1.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);
				eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform1));
			}
		}

		/// <summary>
		/// Sets a stud at each position in middleIntersectionBeams, standing on the sill plate and bottom plate and
		/// reaching up to the connecting piece.
		/// </summary>
		void CreateAdditionalStuds(double bottomThickness, double sillHeight, double framingThickness, List<double> spacing)
		{
            
			BaseWoodenBeamProperties sillBoard = (BaseWoodenBeamProperties) ((CyDialogData) Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), BasePropertiesTypeEnum.Default)).Clone();
			// Stud height is the wall height minus both plates below and the top piece. Example:
			// 2.5 - 0.06 - 0.06 - 0.04 = 2.34.
			sillBoard.Height = height - bottomThickness - sillHeight - framingThickness;
			sillBoard.Width = GetWoodDimension(TimberFramePartType.Stud, true);
			sillBoard.Depth = GetWoodDimension(TimberFramePartType.Stud, false);
			
			foreach (double p in middleIntersectionBeams)
			{
				Transform3D transform = new Transform3D();
				// Positions in middleIntersectionBeams are distances along axis from axis.p1; the rotation about p1 turns
				// them onto the wall's direction.
				transform.MoveTo(new Vector3(p, CenterLineOffset, bottomThickness + sillHeight) + axis.p1);
				transform.Rotate(axis.p1, Vector3.unitZ, -axis.Angle);

				eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(sillBoard), transform));
			}
		}
		#endregion
	}
}
