/*
 * Places an extra timber beam on a wall with two clicks in a section view. The picked wall or beam
 * arrives through OnDataReceived, which sets the wall and the beam size. The first click records
 * the start and the snap line under it (Snapline1), mouse moves refresh Snapline2, and
 * CursorAdditionalBeam draws the trimmed outline from these. The second click calls Insert, which
 * builds the beam from the cursor's last outline and then resets the point count for the next
 * beam.
 */
using System;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Resources;


namespace Cad.PlugIns.TimberConstruction.Tools
{
	public class ToolAdditionalWood : ToolTwoPoints
	{
		private readonly AddtionalWoodenBeamProperties beamProps;
		private BaseWall baseWall;

		internal AdditonalBeamToolType InsertType { get; private set; }

		internal ToolAdditionalWood(Cad.CyCore.Document doc, BFoil foil, AdditonalBeamToolType insertType)
			: base(doc, foil, Strings.strAdditionalBeamSingular)
		{
			InsertType = insertType;
			restrictToWorkingPlane = false;
			// Uses the registered property set for basic additional beams; if there is none, a new
			// default set is made so that beamProps is never null.
			beamProps = (AddtionalWoodenBeamProperties)CyCore.Application.BaseProps.FindBaseProperties(typeof(TimberAdditionalBeam), (int)BaseProperties.BaseObjectSubTypeList.BasicWooden);

			if (beamProps == null)
			{
				beamProps = new AddtionalWoodenBeamProperties(true);
			}


			this.cursor = new CursorAdditionalBeam(this, CursorAdditionalBeam.CursorType.RubberLine);

		}

		/// <summary>
		/// The beam's depth serves as the on-screen band width that the cursor draws.
		/// </summary>
		internal double Width => beamProps.Depth;

		protected override Result TransferPoint(Vector3 point)
		{
			base.TransferPoint(point);

			// The second point finishes a beam; count goes back to 0, so the following clicks
			// start a new beam with the same wall.
			if (Count >= 2)
			{
				Insert();
				count = 0;
			}

			// After the first click, the end-point snap line, if any, is turned into world
			// coordinates and kept as the start-side trimming line for the outline.
			if (count == 1)
			{
				if (this.SnapInfo != null)
				{
					var viewman = startViewMap.ViewMan as ViewManSection;
					if (viewman != null)
					{
						var snapData = this.snapInfo.GetSnapData(Cad.CyCore.SnapData.SnapType.EndPoint);
						if (snapData != null)
						{
							var snapStart = viewman.ViewManCtoWC(snapData.SnapLine.p1);
							var snapEnd = viewman.ViewManCtoWC(snapData.SnapLine.p2);
							this.Snapline1 = new Line3(snapStart, snapEnd);
						}
					}
				}
			}

			return Result.Processing;
		}
		

		internal Line3 Snapline1 { get; private set; }
		internal Line3 Snapline2 { get; private set; }

		public override BasePropertiesCollList Properties => new BasePropertiesCollList() { beamProps };


		private void Insert()
		{
			// Undo recording in all views is paused during insertion and turned back on in
			// finally, but only when it was on before.
			var undoEnable = document.DisableAllViewMans(ViewManEnableToggleFlags.Undo);

			try
			{
				var beamCursor = (CursorAdditionalBeam)cursor;
				var transMat = new Transform3D();

				// The outline comes from the cursor's last Draw, so the beam matches the clipped
				// outline that the user last saw.
				var poly =new Poly3(beamCursor.DrawPoly);

				beamCursor.DrawPoly.GetPolygonPlane().CreateInverseMatrix();
				var centerLine = new Line3(this.startPoint, beamCursor.P2);

				transMat.Transform(poly.GetPolygonPlane().CreateInverseMatrix().Inverse());

				// The beam height is the straight distance between the two clicked points.
				this.beamProps.Height = Cad.CyMath.Util.Abs(this.startPoint.GetDistanceTo(this.currentPoint));

				var rotatedPoly = new Poly3(poly);

				// The outline and the centre line are rotated about the wall's start point by the
				// wall's angle around Z, so the x-range comparison below works in that rotated
				// frame.
				rotatedPoly.Rotate(this.baseWall.CenterLine.p1, Vector3.unitZ, this.baseWall.CenterLine.Angle);
				centerLine.Rotate(this.baseWall.CenterLine.p1, Vector3.unitZ, this.baseWall.CenterLine.Angle);

				// The points are ordered by x so that p1 is the low end and p2 the high end for
				// the clamping below.
				if (centerLine.p1.x > centerLine.p2.x)
				{
					centerLine.SwapPoints();
				}

				var maxXPoint = rotatedPoly.GetPointMax(Cad.CyMath.Util.AxisType.X);
				// Each end sticking out past the outline is cut back at a vertical line at the
				// outline's x extent; for example, with the outline spanning x 0 to 2 and the
				// centre line running from -0.5 to 3, the ends move to 0 and 2.
				if (centerLine.p2.x > maxXPoint.x + 0.00001)
				{
					var cutter = new Line3(new Vector3(maxXPoint.x, centerLine.p1.y, -10000), new Vector3(maxXPoint.x, centerLine.p1.y, 10000));
					var intersection = centerLine.Intersection(cutter);
					if (intersection.IsIntersecting)
					{
						centerLine.p2.CopyValuesFrom(intersection.Intersection3);
					}
				}

				var minXPoint = rotatedPoly.GetPointMin(Cad.CyMath.Util.AxisType.X);
				if (centerLine.p1.x < minXPoint.x - 0.00001)
				{
					var cutter = new Line3(new Vector3(minXPoint.x, centerLine.p1.y, -10000), new Vector3(minXPoint.x, centerLine.p1.y, 10000));
					var intersection = centerLine.Intersection(cutter);
					if (intersection.IsIntersecting)
					{
						centerLine.p1.CopyValuesFrom(intersection.Intersection3);
					}
				}



				// The clamped centre line is rotated back into the wall's own frame before the
				// beam is built.
				centerLine.Rotate(this.baseWall.CenterLine.p1, Vector3.unitZ, -this.baseWall.CenterLine.Angle);

				var beam = new TimberAdditionalBeam(document, beamProps, transMat, baseWall, poly, centerLine);


				var prop = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;

				// After insertion, the wall's timber properties are flagged with BlockChanges, and
				// the beam is added as a child of the wall.
				document.Insert(beam, foil, undoText);
				if (prop != null)
				{
					prop.BlockChanges = true;
				}

				this.baseWall.AddChildElement(beam, false);
			}
			catch (Exception ex)
			{
				Logging.Log(this, ex);
			}
			finally
			{
				if (undoEnable)
				{
					document.EnableAllViewMans(true);
				}
			}
		}

		public override void OnDataReceived(Result result)
		{
			// A picked wooden beam stands for its parent wall; otherwise the picked object itself
			// is taken as the wall.
			var timberBeam = resultingObject as BaseWoodenBeam;
			if (timberBeam != null)
			{
				this.baseWall = timberBeam.Parent as BaseWall;
			}
			else
			{
				this.baseWall = resultingObject as BaseWall;
			}

			var prop = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
			if (prop != null)
			{
				// Depth and width of the extra beam come from the wall's timber settings for
				// additional parts, with the flag true for depth and false for width.
				beamProps.Depth = prop.GetWoodDimension(TimberFramePartType.Additional, true);
				beamProps.Width = prop.GetWoodDimension(TimberFramePartType.Additional, false);
			}

			base.OnDataReceived(result);

		}

		public override Result OnMouseMove(object sender, MouseEventArgs e, IViewMapGeo viewMap)
		{
			// Snapline2 is cleared on every move and set again only while a snap line lies under
			// the mouse, so a snap that is gone no longer trims the outline.
			Snapline2 = null;
			if (count == 1)
			{
				if (this.SnapInfo != null)
				{
					var viewman = startViewMap.ViewMan as ViewManSection;
					var snapData = this.snapInfo.GetSnapData(Cad.CyCore.SnapData.SnapType.EndPoint);
					if (viewman != null && snapData != null)
					{
						var snapStart = viewman.ViewManCtoWC(snapData.SnapLine.p1);
						var snapEnd = viewman.ViewManCtoWC(snapData.SnapLine.p2);
						this.Snapline2 = new Line3(snapStart, snapEnd);
					}
				}
			}

			return base.OnMouseMove(sender, e, viewMap);
		}
	}
}
