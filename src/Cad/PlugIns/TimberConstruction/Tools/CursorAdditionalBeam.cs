/*
 * Draws the live preview for the extra-beam tool in section views: a rubber line from the tool's
 * start point to the mouse, and a green outline of a band as wide as the beam around that line.
 * The band's ends are trimmed to the tool's snap lines, and the band is then cut back by every
 * wooden beam it overlaps. DrawPoly and P2 hold the last drawn outline and end point, and
 * ToolAdditionalWood reads both when it inserts the beam, so the beam matches what was shown last.
 */
using System.Drawing;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyCore.V2D;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;


namespace Cad.PlugIns.TimberConstruction.Tools
{
	/// <summary>
	/// Rubber-band cursor for the extra beam: after the first point it draws the beam outline,
	/// clipped to the field between the wooden beams that holds the start point.
	/// </summary>
	public class CursorAdditionalBeam : Cursor
	{
		protected CursorType cursorType;
		protected bool isActive = true;

		public CursorAdditionalBeam(Tool tool, CursorType cursorType)
			: base(tool)
		{
			this.cursorType = cursorType;
		}

		public override void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
		{
			// P2 is updated on every call, even outside section views, so the tool always sees the
			// latest mouse point.
			P2 = new Vector3(point);

			// Nothing is drawn outside section views; only they show the beam outline.
			if (!(viewMap.ViewMan is ViewManSection))
				return;


			using (GdiXorDrawing drawing = new GdiXorDrawing(graphics, lineWidth, lineColor))
			{
				var tool = this.Tool as ToolAdditionalWood;
				// The outline is drawn only while exactly one point is placed, that is, between
				// the first click and the second.
				if (tool != null && tool.Count == 1)
				{
					// Horizontal keeps the end at the start's height; Vertical pins x and y to the
					// start so that only z follows the mouse.
					if (tool.InsertType == AdditonalBeamToolType.Horizontal)
					{
						P2.z = tool.StartPoint.z;
					}
					else if (tool.InsertType == AdditonalBeamToolType.Vertical)
					{
						P2.y = tool.StartPoint.y;
						P2.x = tool.StartPoint.x;
					}

					System.Drawing.Point p1 = viewMap.WCtoDC(tool.StartPoint);
					System.Drawing.Point p2 = viewMap.WCtoDC(P2);
					drawing.DrawLine(p1, p2);


					// The polygon object is reused across redraws instead of being rebuilt each
					// time.
					if (DrawPoly == null)
					{
						DrawPoly = new Poly3();
					}
					else
					{
						DrawPoly.Points.Clear();
					}

					// A width below 0.00001, such as an unset depth, falls back to 0.06 so the
					// outline still has an area.
					var width = tool.Width < 0.00001 ? 0.06 : tool.Width;


					var line = new Line3(tool.StartPoint, P2);
					// edge lies width/2 to one side of the centre line, and shifting it by -width
					// puts line width/2 on the other side; with width 0.06 the two lie 0.03 either
					// side of the centre.
					var edge = line.CreateParallelEx(width / 2, ((ViewMan2D) viewMap.ViewMan).ViewPlane);
					line = edge.CreateParallel(-width, ((ViewMan2D) viewMap.ViewMan).ViewPlane);


					// Snapline1 trims the start ends of both long sides to where they cross the
					// line snapped at the first click; with no crossing, the end stays as it was.
					if (tool.Snapline1 != null)
					{
						var snapLine = new Line3(tool.Snapline1);

						var intersection = line.Intersection(snapLine);
						if (intersection.Intersection3 != null)
						{
							line.p1.CopyValuesFrom(intersection.Intersection3);
						}

						intersection = edge.Intersection(snapLine);
						if (intersection.Intersection3 != null)
						{
							edge.p1.CopyValuesFrom(intersection.Intersection3);
						}
					}

					// Snapline2 trims the far ends in the same way, using the line snapped under
					// the mouse.
					if (tool.Snapline2 != null)
					{
						var snapLine = new Line3(tool.Snapline2);

						var intersection = line.Intersection(snapLine);
						if (intersection.Intersection3 != null)
						{
							line.p2.CopyValuesFrom(intersection.Intersection3);
						}

						intersection = edge.Intersection(snapLine);
						if (intersection.Intersection3 != null)
						{
							edge.p2.CopyValuesFrom(intersection.Intersection3);
						}
					}

					// The corners are added in this order (side one forward, side two backward) so
					// the four points form a closed quadrilateral and not a crossed one.
					DrawPoly.Points.Add(edge.p1);
					DrawPoly.Points.Add(edge.p2);
					DrawPoly.Points.Add(line.p2);
					DrawPoly.Points.Add(line.p1);


					var viewman = viewMap.ViewMan as ViewManSection;

					// The outline and the start point are moved into the section's 2D coordinates
					// so that they can be clipped against the beam polygons held by the view.
					var boundPoly = new Poly2(viewman.WCtoViewManC(DrawPoly), Cad.CyMath.Util.AxisType.Z);

					var pos = new Vector2(viewman.WCtoViewManC(tool.StartPoint));

					foreach (var pair in viewman.ObjectV2DDictionary)
					{
						if (pair.Key is BaseWoodenBeam)
						{
							foreach (var v2dObject in pair.Value)
							{
								var poly = v2dObject as V2DPolygon;
								if (poly != null && poly.Poly.ContourCount > 0)
								{
									// Each wooden beam that touches the outline cuts it away, and
									// the piece holding the start point becomes the new outline.
									if (boundPoly.IsAnyPointInside(poly.Poly[0]) ||
									    boundPoly.IsIntersecting(poly.Poly[0]))
									{
										var clippedPolyList = Poly2Clipper.Clip(Poly2Clipper.OperationType.Difference, boundPoly, poly.Poly[0]);
										if (clippedPolyList != null && clippedPolyList.Count > 0)
										{
											foreach (Poly2 piece in clippedPolyList)
											{
												if (piece.IsPointInside(pos, true,true))
												{
													// Keeping only the piece that holds the start point
													// means that, for a start between two beams, each
													// beam removes the part beyond it and the field
													// between them is what remains.
													boundPoly.CopyValuesFrom(piece);
													break;
												}
											}
										}
									}
								}
							}
						}
					}

					this.lineWidth = 2;
					System.Drawing.Color rubberColor = this.lineColor;
					this.lineColor = System.Drawing.Color.Green;
					// DrawPoly is replaced by the clipped outline in world coordinates; this is
					// the polygon that Insert later uses.
					DrawPoly = viewman.ViewManCtoWC(boundPoly);
					using (GdiXorDrawing outline = new GdiXorDrawing(graphics, lineWidth, lineColor))
					for (int i = 0; i < DrawPoly.Points.Count; i++)
					{
						System.Drawing.Point corner = viewMap.WCtoDC(DrawPoly.Points[i]);
						System.Drawing.Point nextCorner =
							viewMap.WCtoDC((i < DrawPoly.Points.Count - 1 ? DrawPoly.Points[i + 1] : DrawPoly.Points[0]));
						outline.DrawLine(corner, nextCorner);
					}
					// The colour is restored for the next rubber line; the width goes back to 1
					// below, once the outer drawing block ends.
					this.lineColor = rubberColor;
				}

				this.lineWidth = 1;
			}
		}

		internal Poly3 DrawPoly { get; private set; }
		internal Vector3  P2 { get; private set; }

		public enum CursorType
		{
			None,
			CrossWire,
			RubberLine,
			RubberArrow,
			Rectangle
		}
	}
}
