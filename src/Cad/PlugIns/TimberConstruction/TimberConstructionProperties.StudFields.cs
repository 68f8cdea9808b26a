/*
 * Builds the timber frame of a wall from its preview layout. It splits the bottom row of stud
 * fields around openings, lays the sill, bottom and top plates and extra studs as beams in
 * eventBeams, and draws markers in the elevation where other framed walls meet this one.
 * CreateStudFields reads the previewTimberFieldGrid columns and the openingGrid headers, appends
 * fields to timberFieldGrid, and can shorten later headers in openingGrid as it goes. CreatePlates
 * hands back the plate thicknesses that CreateAdditionalStuds uses to size and place its studs.
 * All of them read shared instance state such as axis, height, CenterLineOffset and the grids.
 */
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
		/// <summary>
		/// Fills the bottom row of timberFieldGrid from left to right by walking the preview
		/// columns. Where a column meets an opening header, it is replaced by a field before the
		/// opening, an opening field and a field after it, and the columns the opening covers are
		/// consumed. Columns no opening touches are added as they are. zOffset is the z of every
		/// new field's centre.
		/// </summary>
		void CreateStudFields(double zOffset)
		{
			// The true argument is the one CreateAdditionalStuds uses for a stud's Width; there,
			// false gives Depth.
			double sillThickness = GetWoodDimension(TimberFramePartType.HorizontalMember, true);
			double bottomPlateThickness = GetWoodDimension(TimberFramePartType.LinearFrame, true);
			double connectingPieceThickness = GetWoodDimension(TimberFramePartType.ConnectingPiece, true);
			double framingThickness = GetWoodDimension(TimberFramePartType.Stud, true);
			// Vertical centre of the field between the bottom plate and the connecting piece; all
			// new fields share it. Example: height 2.5, plates 0.06, 0.06, 0.04 gives 1.25 + 0.03 +
			// 0.03 - 0.02 = 1.29.
			double fieldCenterY = height / 2 + sillThickness / 2 + bottomPlateThickness / 2 - connectingPieceThickness / 2;
			// Clear height of a field: with the numbers above, 2.5 - 0.06 - 0.06 - 0.04 = 2.34.
			double fieldHeight = height - sillThickness - bottomPlateThickness - connectingPieceThickness;

			// bottomRow is the output list and is added to in place; columns is the preview layout
			// and is only read, apart from State being set to Empty.
			List<BaseGridField> bottomRow = timberFieldGrid.Rows[0].GridFields;
			List<BaseGridField> columns = previewTimberFieldGrid.Rows[0].GridFields;

			double extraWidth = 0;
			for (int j = 0; j < columns.Count; j++)
			{
				TimberGridField column = columns[j] as TimberGridField;
				if (column == null) continue;

				double leftPos = column.Center.x - column.Width / 2;
				double rightPos = column.Center.x + column.Width / 2;

				// Skips a column whose right edge lies left of the right end of the last field
				// already added, that is, one already covered by fields an earlier opening
				// produced. For j = 0 the compared value is 0, so the first column is skipped only
				// if its Right is negative.
				if ((j > 0 ? bottomRow[bottomRow.Count - 1].Width / 2 + bottomRow[bottomRow.Count - 1].Center.x : 0) > columns[j].Right)
					continue;

				// Records whether an opening branch replaced this column; if none did, the column
				// itself is added at the end.
				bool inserted = false;
				if (openingGrid.Rows.Count > 0)
				{
					for (int r = 0; r < openingGrid.Rows[0].GridFields.Count; r++)
					{
						// The cast is unconditional, so every header in openingGrid must be a
						// TimberGridField.
						TimberGridField headerGridField = (TimberGridField)openingGrid.Rows[0].GridFields[r];

						double nextGridLeftPos = headerGridField.Left;
						double nextGridRightPos = headerGridField.Right;
						// First case: the column starts at or before the opening (within 0.00001)
						// and ends at or after its right edge, so the whole opening lies in this
						// column.
						if (Util.Abs(leftPos - nextGridLeftPos) < 0.00001 || leftPos < nextGridLeftPos)
						{
							if (rightPos >= nextGridRightPos)
							{
								// Field from the column's left edge to the opening's left edge.
								// Example: column 1.0–2.0 and opening 1.3–1.8 give width 0.3
								// centred at 1.15. It is added even when that width is zero.
								Vector3 bottomCenter = new Vector3(leftPos + (nextGridLeftPos - leftPos) / 2, fieldCenterY, zOffset);
								TimberGridField newColumn = new TimberGridField(nextGridLeftPos - leftPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
								newColumn.State = FieldState.Unclosedframework;
								bottomRow.Add(newColumn);
								
								bottomCenter = new Vector3(headerGridField.Center.x, fieldCenterY, zOffset);
								newColumn = new TimberGridField(nextGridRightPos - nextGridLeftPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
								newColumn.State = FieldState.Unclosedframework;

								// The opening field takes the header's guid, distances and polygon
								// as new objects built from them. Without a polygon it gets
								// Guid.Empty and an empty Poly2, and the walk below adds no
								// spacing studs to it.
								newColumn.IsOpeningField = true;
								if(headerGridField.OpeningPoly.Points.Count > 0)
								{
									newColumn.OpeningGuid = headerGridField.OpeningGuid;
									newColumn.OpeningDistances = new OpeningDistance(headerGridField.OpeningDistances);
									newColumn.OpeningPoly = new Poly2(headerGridField.OpeningPoly);
								}
								else
								{
									newColumn.OpeningGuid = Guid.Empty;
									newColumn.OpeningPoly = new Poly2();
								}
									
								// Walks the following columns while they start at or before the
								// opening's right edge, adding each one's left edge as a spacing
								// stud. currentGrid ends as the offset of the first column past
								// the opening, or columns.Count - j when there is none.
								int currentGrid = 1;
								for (; j + currentGrid < columns.Count; currentGrid++)
								{
									var nextColumn = columns[j + currentGrid] as TimberGridField;
									var nextColumnLeft = nextColumn.Center.x - nextColumn.Width / 2;
									var nextColumnRight = nextColumn.Center.x + nextColumn.Width / 2;
									if (nextColumnLeft <= nextGridRightPos)
									{
										if (newColumn.OpeningPoly.Points.Count > 0)
										{
											newColumn.SpacingStuds.Add(nextColumnLeft);	
										}
											                                                         
										// When the last column is still under the opening, the
										// opening field is closed and the part of that column
										// right of the opening becomes its own field.
										if (j + currentGrid == columns.Count - 1)
										{
											bottomRow.Add(newColumn);
								
											bottomCenter = new Vector3(nextGridRightPos + (nextColumnRight - nextGridRightPos) / 2, fieldCenterY, zOffset);
											if (nextColumnRight - nextGridRightPos > 0.000) //könnte auch 0 sein
											{
												newColumn = new TimberGridField(nextColumnRight - nextGridRightPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
												newColumn.State = FieldState.Unclosedframework;
												bottomRow.Add(newColumn);
											}
										}
									}
									else
									{
										// The first column past the opening ends the walk: the
										// opening field is added, then a field filling the gap
										// from the opening's right edge to that column's left
										// edge.
										bottomRow.Add(newColumn);
											
										bottomCenter = new Vector3(nextGridRightPos + (nextColumnLeft - nextGridRightPos) / 2, fieldCenterY, zOffset);
										newColumn = new TimberGridField(nextColumnLeft - nextGridRightPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
										newColumn.State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn);	
										break;
									}
								}
								// An opening inside the last column has no following column, so
								// the opening field and the rest beyond it are closed here.
								if (j == columns.Count - 1)
								{
									bottomRow.Add(newColumn);
									if (rightPos - nextGridRightPos > 0.000)
									{
										bottomCenter = new Vector3(nextGridRightPos + (rightPos - nextGridRightPos) / 2, fieldCenterY, zOffset);
										newColumn = new TimberGridField(rightPos - nextGridRightPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
										newColumn.State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn);
									}
								}
								// Skips the consumed columns. Example: j = 2 with a break at
								// currentGrid 3 gives j = 4, and the loop's j++ then handles
								// column 5, the first one past the opening.
								j += currentGrid - 1;
								inserted = true;
							}
						}

						// Second case: the column starts at or before the opening but ends inside
						// it, so the opening runs on over the following columns.
						if (Util.Abs(leftPos - nextGridLeftPos) < 0.00001 || leftPos < nextGridLeftPos)
						{
							if (rightPos >= nextGridLeftPos && rightPos < nextGridRightPos)
							{
								double studThickness = GetWoodDimension(TimberFramePartType.Stud, true);
								// Field between the column's left edge and the opening. It is
								// skipped when narrower than 0.00001 and, unlike the other new
								// fields, keeps the State the constructor gives it.
								double widthBeneathFirstOpening = nextGridLeftPos - leftPos;
								
								if (widthBeneathFirstOpening > 0.00001)
								{
									Vector3 bottomCenter = new Vector3(leftPos + widthBeneathFirstOpening / 2, fieldCenterY, zOffset);
									TimberGridField newColumn = new TimberGridField(widthBeneathFirstOpening, fieldHeight,
										bottomCenter, j, 0, defaultOpeningDistances);
									
									bottomRow.Add(newColumn);
								}										

								// The opening field is as wide as the header but centred half a
								// framing thickness left of it, so both of its edges sit that far
								// left of the header's.
								Vector3 bottomCenter2 = new Vector3(headerGridField.Center.x - framingThickness / 2, fieldCenterY, zOffset);
								TimberGridField newColumn2 = new TimberGridField(nextGridRightPos - nextGridLeftPos, fieldHeight, bottomCenter2, j, 0, defaultOpeningDistances);
								newColumn2.State = FieldState.Unclosedframework;
								newColumn2.BehindOpeningField = headerGridField.BehindOpeningField;
								newColumn2.MinStudPosYUpper = headerGridField.MinStudPosYUpper;
								newColumn2.IsLastOpeningHigher = headerGridField.IsLastOpeningHigher;
								
								newColumn2.MinStudPosYLower = headerGridField.MinStudPosYLower;
								newColumn2.IsLastOpeningIsLower = headerGridField.IsLastOpeningIsLower;
								// For an opening not marked BehindOpeningField, scans the directly
								// following headers that are so marked. Each one whose
								// MinStudPosYUpper or MinStudPosYLower is near zero sets the
								// matching width, so the last such header wins. Example: field
								// left 1.0, header right 3.0, framing 0.06 give 2.94 - 1.03 =
								// 1.91.
								if (!headerGridField.BehindOpeningField)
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
									newColumn2.OpeningGuid = headerGridField.OpeningGuid;
									newColumn2.OpeningDistances = new OpeningDistance(headerGridField.OpeningDistances);
									newColumn2.OpeningPoly = new Poly2(headerGridField.OpeningPoly);		
								}
								else
								{
									newColumn2.OpeningGuid = Guid.Empty;
									newColumn2.OpeningPoly = new Poly2();
								}
													
								// Walks the following columns, taking each column's left edge half
								// a framing thickness further left, where its stud sits.
								int currentGrid = 1;
								for (; j + currentGrid < columns.Count; currentGrid++)
								{
									var beneathColumnStuds = columns[j + currentGrid] as TimberGridField;
									double beneathStudLeftPos = beneathColumnStuds.Center.x - beneathColumnStuds.Width / 2 - framingThickness / 2;
									double beneathStudRightPos = beneathColumnStuds.Center.x + beneathColumnStuds.Width / 2;
									if (beneathStudLeftPos <= nextGridRightPos)
									{
										// Room left under the opening after one framing thickness
										// past that stud line; a negative value means no room.
										double widthPartBeneathLastOpening = nextGridRightPos - beneathStudLeftPos - framingThickness;

										if (newColumn2.OpeningPoly.Points.Count > 0)
										{
											if (widthPartBeneathLastOpening < 0)
											{
												newColumn2.SpacingStuds.Add(nextGridRightPos - framingThickness);
											}
											else if (beneathStudLeftPos + studThickness / 2 + framingThickness >
											         nextGridRightPos - (studThickness / 2))
											{
												newColumn2.SpacingStuds.Add(nextGridRightPos - (studThickness / 2));
											}
											else
											{										
												newColumn2.SpacingStuds.Add(beneathStudLeftPos + studThickness / 2 + framingThickness);
											}
										}
											
										if (j + currentGrid == columns.Count - 1)
										{
											bottomRow.Add(newColumn2);
								
											double lastColumnRight = (beneathStudRightPos);
											
											bottomCenter2 = new Vector3(nextGridRightPos + (lastColumnRight - nextGridRightPos) / 2, fieldCenterY, zOffset);
											if (lastColumnRight - nextGridRightPos > 0.000)
											{
												newColumn2 = new TimberGridField(lastColumnRight - nextGridRightPos, fieldHeight, bottomCenter2, j, 0, defaultOpeningDistances);
												newColumn2.State = FieldState.Unclosedframework;
												bottomRow.Add(newColumn2);
											}
											else
											{
                                                // With nothing right of the opening, the opening
                                                // field ends the wall. Its last spacing stud is
                                                // pulled left to a full StudDimensions.x from the
                                                // end, and the end becomes a spacing stud. Example:
                                                // end 3.0, stud at 2.98, x 0.06 moves the stud to
                                                // 2.94.
                                                if (newColumn2.SpacingStuds.Count > 0)
                                                {
                                                    double lastSpacingStud = newColumn2.SpacingStuds.Last();
                                                    double gapToEnd = lastColumnRight - lastSpacingStud;
                                                    if (gapToEnd < StudDimensions.x)
                                                    {
                                                        newColumn2.SpacingStuds[newColumn2.SpacingStuds.Count - 1] -= (StudDimensions.x - gapToEnd);
                                                    }
                                                }
												
												newColumn2.SpacingStuds.Add(lastColumnRight);
											}
										}
									}
									else
									{
										// A column past the opening: the opening field is added,
										// and a short field from the opening up to that column's
										// stud line follows.
										bottomRow.Add(newColumn2);
										
										// With more than two columns, when the next opening starts
										// before that stud line, the short field ends at the next
										// opening instead. leftPos and rightPos are reset, so the
										// header iterations still to come for this column test the
										// span after this opening field. An overlapped next header
										// is trimmed on the left: leftPos 2.05 and header left 2.0
										// give offset 0.05, centre +0.025 and width -0.05, so it
										// starts at 2.05 and ends where it did.
										if (openingGrid.Rows[0].GridFields.Count > r + 1)
										{
											if (columns.Count > 2)
											{
												BaseGridField nextHeader = openingGrid.Rows[0].GridFields[r + 1];

												double nextHeaderLeft = nextHeader.Center.x - nextHeader.Width / 2;
												if (nextHeaderLeft < beneathStudLeftPos)
												{
													rightPos = beneathStudLeftPos;
													beneathStudLeftPos = nextHeaderLeft;
													leftPos = newColumn2.Center.x + newColumn2.Width / 2;
													if (leftPos > nextHeader.Left)
													{
														double offset = leftPos - openingGrid.Rows[0].GridFields[r + 1].Left;
														nextHeader.Center.x += offset/2;
														nextHeader.Width -= offset;
													}
												}
											}
										}	
										double shortFieldWidth = beneathStudLeftPos - nextGridRightPos - (-framingThickness / 2);
											
										if (shortFieldWidth <= 0.000) break;
										Vector3 bottomCenter3 = new Vector3(nextGridRightPos + shortFieldWidth/2 - framingThickness / 2, fieldCenterY, zOffset);

										// A short field narrower than one stud is widened to a
										// full stud and moved right by half the extra; the extra
										// is kept in extraWidth.
										if (shortFieldWidth < framingThickness && currentGrid - 1 + j < columns.Count)
										{
											extraWidth = framingThickness - shortFieldWidth;
											bottomCenter3.x += extraWidth / 2;
											shortFieldWidth = framingThickness;
										}
										
										newColumn2 = new TimberGridField(shortFieldWidth, fieldHeight, bottomCenter3, j, 0, defaultOpeningDistances);
										newColumn2.State = FieldState.Unclosedframework;
										bottomRow.Add(newColumn2);
										break;										
									}
								}
								
								// Same skip past consumed columns as in the first case.
								j += currentGrid - 1;
								inserted = true;
							}
						}

						// Third case: the opening starts left of the axis origin and this column
						// ends inside it. The opening field and the walk match the first case, but
						// no field is laid before the opening.
						if (nextGridLeftPos < 0)
						{
							if (rightPos >= nextGridLeftPos && rightPos < nextGridRightPos)
							{
								Vector3 bottomCenter = new Vector3(headerGridField.Center.x, fieldCenterY, zOffset);
								TimberGridField newColumn = new TimberGridField(nextGridRightPos - nextGridLeftPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
								newColumn.State = FieldState.Unclosedframework;
								
								newColumn.IsOpeningField = true;
								if (headerGridField.OpeningPoly.Points.Count > 0)
								{
									newColumn.OpeningGuid = headerGridField.OpeningGuid;
									newColumn.OpeningDistances = new OpeningDistance(headerGridField.OpeningDistances);
									newColumn.OpeningPoly = new Poly2(headerGridField.OpeningPoly);
								}
								else
								{
									newColumn.OpeningGuid = Guid.Empty;
									newColumn.OpeningPoly = new Poly2();
								}
									
								int currentGrid = 1;
								for (; j + currentGrid < columns.Count; currentGrid++)
								{
									var nextColumn = columns[j + currentGrid] as TimberGridField;
									var nextColumnLeft = nextColumn.Center.x - nextColumn.Width / 2;
									var nextColumnRight = nextColumn.Center.x + nextColumn.Width / 2;
									if (nextColumnLeft <= nextGridRightPos)
									{
										if (newColumn.OpeningPoly.Points.Count > 0)
										{
											newColumn.SpacingStuds.Add(nextColumnLeft);	
										}
											                                                         
										if (j + currentGrid == columns.Count - 1)
										{
											bottomRow.Add(newColumn);
								
											bottomCenter = new Vector3(nextGridRightPos + (nextColumnRight - nextGridRightPos) / 2, fieldCenterY, zOffset);
											if (nextColumnRight - nextGridRightPos > 0.000)
											{
												newColumn = new TimberGridField(nextColumnRight - nextGridRightPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
												newColumn.State = FieldState.Unclosedframework;
												bottomRow.Add(newColumn);
											}
										}
									}
									else
									{
										bottomRow.Add(newColumn);
										
										bottomCenter = new Vector3(nextGridRightPos + (nextColumnLeft - nextGridRightPos) / 2, fieldCenterY, zOffset);
										newColumn = new TimberGridField(nextColumnLeft - nextGridRightPos, fieldHeight, bottomCenter, j, 0, defaultOpeningDistances);
										newColumn.State = FieldState.Unclosedframework;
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

				// Marks the column Empty when its left edge lies within less than one framing
				// thickness of the last field's left edge, e.g. 1.03 against 1.0 with framing
				// 0.06. After an insertion, the comparison is with the last inserted field.
				if (bottomRow.Count > 0)
				{
					double lastFieldLeft = bottomRow[bottomRow.Count - 1].Center.x - bottomRow[bottomRow.Count - 1].Width / 2;
					if (Util.Abs((column.Center.x - column.Width / 2) - lastFieldLeft) < (framingThickness - 0.00001))
					{
						column.State = FieldState.Empty;
					}
				}

				if (!inserted)
				{
					bottomRow.Add(column);
				}
			}
		}

		/// <summary>
		/// Returns a line along the bottom edge of one face of wall. The face polygons are turned
		/// by minus the centre line's angle so the wall runs along x, and the bounding box gives
		/// the edge from min to (max.x, min.y, min.z). That line is then turned back by the same
		/// angle about the origin.
		/// </summary>
		Line3 GetWallSideLine(BaseWall wall, int nSide)
		{
			var facePolys = wall.GetWallSideFacePolys(nSide, 0, false);

			facePolys.Rotate(Vector3.zeroVector, Vector3.unitZ, -wall.CenterLine.Angle);

			var bbox = facePolys.GetBBox();
			var sideLine = new Cad.CyMath.Geo3D.Line3(new Cad.CyMath.Vector3(bbox.min), new Cad.CyMath.Vector3(bbox.max.x, bbox.min.y, bbox.min.z));
			sideLine.Rotate(Vector3.zeroVector, Vector3.unitZ, wall.CenterLine.Angle);

			return sideLine;
		}

		/// <summary>
		/// Adds to the elevation a green triangle and two dashed lines, one linear-frame thickness
		/// apart, at each point where another framed wall's centre line meets axis. Walls with no
		/// solid volume or no timber properties are skipped. mirrored mirrors x for the
		/// opposite face.
		/// </summary>
		void AddIntersectingWallMarkers(BaseWall wall, bool mirrored, List<FrontViewDisplayItem> displayItems, double height, Line3 originalAxis)
		{


			// Falls back to the active document when the wall has none.
			var doc = wall.Document ?? Application.ActiveDocument;
			// Turns originalAxis about its own start by its own angle before it is used as the
			// pivot and origin below.
			originalAxis.Rotate(originalAxis.p1, Vector3.unitZ, originalAxis.Angle);

			foreach (var wallIntersection in wall.intersectedWalls.OfType<IntersectionWall>())
			{
				// The found object is cast straight to BaseWall.
				var otherWall = (BaseWall)doc.FindBaseObjectByGuid(wallIntersection.WallGuid);


				double volume = 0;
				foreach (Solid solid in otherWall.Solids)
				{
					volume += solid.Volume();
				}
				if (Util.Abs(volume) < 0.00001) continue;
				var otherProperties = otherWall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
				if (otherProperties == null) continue;
				
				var otherCenterLine = new Line3(otherWall.CenterLine);

		
				otherCenterLine.Rotate(originalAxis.p1, Vector3.unitZ, wall.CenterLine.Angle);
				// Moves the other wall's centre line into this wall's local frame with z at zero,
				// so the intersection with axis is found in plan.
				otherCenterLine.Translate(-originalAxis.p1.x, -originalAxis.p1.y, -otherCenterLine.p1.z);

				
				
				// Intersects with the instance's axis, not with originalAxis.
				var crossing = axis.IntersectionNew(otherCenterLine);
				if (crossing.IsIntersecting)
				{
					Vector3 crossPoint = crossing.Intersection3;
					// Depth of the other wall's linear frame, which sets how far apart the two
					// dashed lines are.
					double plateDepth = otherProperties.GetWoodDimension(TimberFramePartType.LinearFrame, false);
					double markerX = mirrored ? -crossPoint.x : crossPoint.x;
					// Triangle built at x = 0 with its apex at y = -0.14 and its base half a stud
					// depth lower, one stud depth wide, then moved to the crossing. Example: stud
					// depth 0.08 puts the base at -0.18, from -0.04 to 0.04.
					var triangle = new Poly2()
					{
						Points =
						{
							new Vector2(0, -0.14),
							new Vector2(-otherProperties.GetWoodDimension(TimberFramePartType.Stud, false) / 2, -0.14 - otherProperties.GetWoodDimension(TimberFramePartType.Stud, false) / 2),
							new Vector2(otherProperties.GetWoodDimension(TimberFramePartType.Stud, false) / 2, -0.14 - otherProperties.GetWoodDimension(TimberFramePartType.Stud, false) / 2),
						},
						Closed = true
					};
					triangle.Translate((mirrored? -1 : 1) * crossPoint.x, 0);
					var trianglePolygon = new CyCore.V2D.V2DPolygon(triangle, new HatchFillProperties(FillStyle.Filled, Color.Green), new LineProperties(LineStyle.Continuous) { LineColor = Color.Green}, V2DObjectBehaviorFlags.HasFill | V2DObjectBehaviorFlags.HasBorder | V2DObjectBehaviorFlags.Hit);

					// The other wall's intersection record that points back to this wall; its
					// Location becomes the triangle's tag and is null when there is no such
					// record.
					var otherIntersection = otherWall.intersectedWalls.OfType<IntersectionWall>().FirstOrDefault(candidate => candidate.WallGuid == wall.Guid);

					var newPolyDisplayItem = new FrontViewDisplayItem(trianglePolygon, true)
					{
						Tag = wallIntersection.Location
					};
					triangle.Tag = otherIntersection?.Location;

					// The dashed lines run from 0.08 below the bottom to 0.08 above height,
					// centred on markerX. Example: crossing at 1.2 with depth 0.06 gives x = 1.17
					// and 1.23.
					Line2 left = new Line2();
					left.p1 = new Vector2(markerX - plateDepth / 2, -0.08);
					left.p2 = new Vector2(markerX - plateDepth / 2, height + 0.08);

					Line2 right = new Line2();
					right.p1 = new Vector2(markerX + plateDepth / 2, -0.08);
					right.p2 = new Vector2(markerX + plateDepth / 2, height + 0.08);


					LineProperties dashed = new LineProperties(LineStyle.Continuous);
					dashed.LineColor = Color.Green;
					dashed.PenStyle = PenStyle.Dashed;
					var dashLine = new CyCore.V2D.V2DLine(left, dashed, V2DObjectBehaviorFlags.Border);
					newPolyDisplayItem.V2DObjects.Add(dashLine);

					dashLine = new CyCore.V2D.V2DLine(right, dashed, V2DObjectBehaviorFlags.Border);
					newPolyDisplayItem.V2DObjects.Add(dashLine);

					displayItems.Add(newPolyDisplayItem);
				}
			}
		}

		/// <summary>
		/// Adds the sill, bottom and top plates as beams to eventBeams. With no lines in previewLines one plate runs
		/// the whole length of axis; otherwise a plate is laid for each line in previewLines and the top plate
		/// still runs over all of axis. sillThickness is only changed where a sill plate is used,
		/// so the caller's value stays otherwise.
		/// </summary>
		void CreatePlates(ref double sillThickness, out double bottomPlateThickness, out double topPlateThickness)
		{
			// These first calls assign both out parameters before any branch, so they hold a value
			// even when every preview line is skipped. They are recomputed below.
			Transform3D transform;
			var plateProperties = CreateProperties(TimberFramePartType.LinearFrame, out bottomPlateThickness, axis.Length);
			plateProperties = CreateProperties(TimberFramePartType.ConnectingPiece, out topPlateThickness, axis.Length);
			if (previewLines.Count <= 0)
			{
				// The sill sits at dormerBaseElevation, the bottom plate sillThickness above it,
				// and the top plate's top at height. Each beam is moved to its line's midpoint and
				// turned about it by minus the line's angle.
				if (UseSillPlate)
				{
					plateProperties = CreateProperties(TimberFramePartType.HorizontalMember, out sillThickness, axis.Length);
					transform = new Transform3D();
					transform.MoveTo(axis.p1.MidPoint(axis.p2) +
					                 new Vector3(0, CenterLineOffset, dormerBaseElevation));
					transform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);

					eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProperties), transform));
				}


				
				// Dormer walls take their bottom plate from CollectBottomPlateEdges, which also
				// supplies its thickness, depth and angle. No bottom plate is laid when it returns
				// null, and the initial bottomDepth is overwritten by the out argument.
				if ((Parent as BaseWall)?.IsDormerWall == true)
				{
					double bottomDepth = plateProperties.Depth;
					var dormerLines = CollectBottomPlateEdges(sillThickness, out bottomPlateThickness, out bottomDepth, out double dormerAngle);
					if (dormerLines != null)
					{
						CreateBottomPlate(dormerLines, TimberFramePartType.LinearFrame, bottomDepth, dormerAngle);
					}
				}
				else
				{
					plateProperties = CreateProperties(TimberFramePartType.LinearFrame, out bottomPlateThickness, axis.Length);

					transform = new Transform3D();
					transform.MoveTo(axis.p1.MidPoint(axis.p2) +
					                 new Vector3(0, CenterLineOffset, sillThickness + dormerBaseElevation));
					transform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);
					eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProperties), transform));
				}

				plateProperties = CreateProperties(TimberFramePartType.ConnectingPiece, out topPlateThickness, axis.Length);
				transform = new Transform3D();
				transform.MoveTo(axis.p1.MidPoint(axis.p2) +
				                 new Vector3(0, CenterLineOffset, this.height - topPlateThickness + dormerBaseElevation));
				transform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);

				eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProperties), transform));
			}
			else
			{
				foreach (Line2 previewLine in previewLines)
				{
					// Skips lines with a negative x or off axis, and pieces shorter than 0.06.
					if (previewLine.p1.x < 0 || previewLine.p2.x < 0) continue;
					Line3 plateLine = new CyMath.Geo3D.Line3();
					// Maps the preview line's x values to points along axis.
					Vector3 plateStart = axis.CreateCollinearPoint(previewLine.p1.x);
					Vector3 plateEnd = axis.CreateCollinearPoint(previewLine.p2.x);
					plateLine.p1 = plateStart;
					plateLine.p2 = plateEnd;
					if (!axis.OnLineSegment(plateLine.p1) || !axis.OnLineSegment(plateLine.p2)) continue;
					if ((plateLine.Length < 0.06)) continue;

					if (UseSillPlate)
					{
						plateProperties = CreateProperties(TimberFramePartType.HorizontalMember, out sillThickness, plateLine.Length);
						transform = new Transform3D();
						transform.MoveTo(plateLine.p1.MidPoint(plateLine.p2) + new Vector3(0, CenterLineOffset, dormerBaseElevation));
						transform.Rotate(plateLine.p1.MidPoint(plateLine.p2), Vector3.unitZ, -plateLine.Angle);

						eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProperties), transform));
					}

					plateProperties = CreateProperties(TimberFramePartType.LinearFrame, out bottomPlateThickness, plateLine.Length);

					
					Transform3D bottomPlateTransform = new Transform3D();
					bottomPlateTransform.MoveTo(plateLine.p1.MidPoint(plateLine.p2) + new Vector3(0, CenterLineOffset, sillThickness + dormerBaseElevation));
					bottomPlateTransform.Rotate(plateLine.p1.MidPoint(plateLine.p2), Vector3.unitZ, -plateLine.Angle);
					eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProperties), bottomPlateTransform));
				}

				// The top plate spans the whole axis, however the bottom plates were split.
				plateProperties = CreateProperties(TimberFramePartType.ConnectingPiece, out topPlateThickness, axis.Length);
				Transform3D topPlateTransform = new Transform3D();
				topPlateTransform.MoveTo(axis.p1.MidPoint(axis.p2) +
				                  new Vector3(0, CenterLineOffset, height - topPlateThickness + dormerBaseElevation));
				
				topPlateTransform.Rotate(axis.p1.MidPoint(axis.p2), Vector3.unitZ, -axis.Angle);
				eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(plateProperties), topPlateTransform));
			}
		}

		/// <summary>
		/// Sets a stud at each position in middleIntersectionBeams, standing on the sill plate and bottom plate and
		/// reaching up to the connecting piece.
		/// </summary>
		void CreateAdditionalStuds(double sillThickness, double bottomPlateThickness, double topPlateThickness, List<double> spacing)
		{
            
			// Starts from a clone of the default wooden beam properties, and each stud gets a new
			// properties object built from it.
			BaseWoodenBeamProperties studProperties = (BaseWoodenBeamProperties) ((CyDialogData) Application.BaseProps.FindBaseProperties(typeof(BaseWoodenBeam), BasePropertiesTypeEnum.Default)).Clone();
			// Stud height fills the gap between the plates, e.g. 2.5 - 0.06 - 0.06 - 0.06 = 2.32.
			studProperties.Height = height - sillThickness - bottomPlateThickness - topPlateThickness;
			studProperties.Width = GetWoodDimension(TimberFramePartType.Stud, true);
			studProperties.Depth = GetWoodDimension(TimberFramePartType.Stud, false);
			
			foreach (double p in middleIntersectionBeams)
			{
				Transform3D transform = new Transform3D();
				// Positions in middleIntersectionBeams are distances along axis from axis.p1; the rotation about p1 turns
				// them onto the wall's direction.
				transform.MoveTo(new Vector3(p, CenterLineOffset, sillThickness + bottomPlateThickness) + axis.p1);
				transform.Rotate(axis.p1, Vector3.unitZ, -axis.Angle);

				eventBeams.Add(new InsertionBeam(new BaseWoodenBeamProperties(studProperties), transform));
			}
		}
		#endregion
	}
}
