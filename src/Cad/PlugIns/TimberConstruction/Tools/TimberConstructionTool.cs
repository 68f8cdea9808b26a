/*
 * Lets the user pick a wall, or a wooden beam inside one, and opens a straight section through
 * that wall in which only timber-construction object types stay visible. The constructor and the
 * snap and current-object hooks narrow picking to walls and beams, and TransferPoint resolves
 * either to a BaseWall; any other outcome returns UNDEFINED. TransferPoint builds the section from
 * the wall's center line, shifted by CenterLineOffset and lengthened by the wall thickness, plus a
 * depth point from the pick. It then locks input to the active view plane and hides other types.
 */
using System;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Cad.CyUtil;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyCore.Cursors;
using Cad.CyCore.Tools;
using Cad.CyCore.Sections;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Collections;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.CyAEC.Elements.TimberConstruction;
using FenviVan.BatiAEC.Elements.Roof;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.TimberConstruction.Tools {
	class TimberConstructionTool : ToolChooseObject {

		#region Fields

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Detection skips floors, ceilings, chimneys, roofs and roof shapes, so a click where
		/// these cover a wall still reaches the wall.
		/// </summary>
		public TimberConstructionTool(Document doc, BFoil foil, string undoText) : base(doc, foil, undoText) {
			this.detectionArgs.IgnoreTypes.Add(typeof(BaseFloor));
			this.detectionArgs.IgnoreTypes.Add(typeof(BaseCeiling));
			this.detectionArgs.IgnoreTypes.Add(typeof(BaseChimney));
			this.detectionArgs.IgnoreTypes.Add(typeof(BaseRoof));
			this.detectionArgs.IgnoreTypes.Add(typeof(BaseRoofShape));
		}

		#endregion Constructors

		#region Overrided

		protected override Tool.Result TransferPoint(Vector3 point) {
			base.TransferPoint(point);
			BaseWall wall;
			// A picked beam is resolved to its parent; if that parent is not a BaseWall the cast
			// yields null and the pick is rejected below.
			if (resultingObject is Cad.CyAEC.Elements.BaseWoodenBeam) {
				wall = ((resultingObject as BaseWoodenBeam).Parent as BaseWall);
			}
			else {
				wall = resultingObject as BaseWall;
			}
			if (wall == null) {
				return Tool.Result.UNDEFINED;
			}
			// The section is inserted into a top view: the active view manager if it is one, else
			// the first top view manager in the document, else the pick is rejected.
			ViewManTopView viewMan = Application.ActiveViewMan as ViewManTopView;
			if (viewMan == null) {
				foreach (ViewMan vm in Application.ActiveDocument.ViewManContainer) {
					viewMan = vm as ViewManTopView;
					if (viewMan != null) {
						break;
					}
				}
				if (viewMan == null) {
					return Tool.Result.UNDEFINED;
				}
			}
			Vector3List resultList = new Vector3List(3);
			Line2 middleLine = null;
			foreach (WallSide side in wall.WallSides) {
				if (side.Direction == new Vector2(wall.CenterLine.GetDirection(true))) {
					middleLine = side.FirstSegment;
					break;
				}
			}
			if (middleLine == null) {
				return Tool.Result.UNDEFINED;
			}
			Line2 centerLine = new Line2(wall.CenterLine);
			Line2 movedCenterLine = new Line2(wall.CenterLine);
			Vector2 pnt = new Vector2(point);
			// The depth point is taken from the unshifted center line, because the offset replaces
			// movedCenterLine only further down; the perpendicular from the pick is extended by
			// 0.5 and its p2 becomes the depth point.
			Vector2 intersection = movedCenterLine.PerpendicularPoint(new Vector2(point));
			Vector3 depthPoint;
			if (!pnt.NearEqual(intersection)) {
				Line2 perpendicularLine = new Line2(new Vector2(point), intersection);
				perpendicularLine.Extend(0.0, 0.5);
				depthPoint = new Vector3(perpendicularLine.p2);
			}
			else {
				// A pick lying on the center line gives no perpendicular, so a point generated on
				// the line itself with 0.5 is used instead.
				depthPoint = new Vector3(movedCenterLine.CreateCollinearPointEx(0.5));
			}
			double distance = wall.CenterLine.GetDistanceTo(point);

			TimberConstructionProperties tcProperties = wall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
			if (tcProperties != null) {
				// Offsets within 0.00001 count as zero and leave the line unshifted; a wall
				// without TimberConstructionProperties is rejected.
				if (Util.Abs(tcProperties.CenterLineOffset) > 0.00001) {
					movedCenterLine = centerLine.CreateParallel(-tcProperties.CenterLineOffset);
				}
			}
			else {
				return Tool.Result.UNDEFINED;
			}

			double thickness = tcProperties.GetWoodDimension(TimberFramePartType.BOTTOM_SILL, false);
			if (distance < 0) {
				thickness *= (-1);
			}
			middleLine.Translate(new Line2(centerLine).GetDirection().Normalized() * tcProperties.CenterLineOffset);
			// Both ends are lengthened by the wall thickness, and the points go in as end point,
			// start point, then depth point.
			movedCenterLine.Extend(wall.Thickness, wall.Thickness);
			resultList.Add(new Vector3(movedCenterLine.p2));
			resultList.Add(new Vector3(movedCenterLine.p1));
			resultList.Add(new Vector3(depthPoint));
			BSection section = ToolStraightSection.CreateAndInsertSection(viewMan[0].View, resultList, null, Resources.Strings.strCreateAdditionalWoodSectionView);
			if (section == null) {
				return Tool.Result.UNDEFINED;
			}

			ToolConstraint toolConstraintPlane = new ToolConstraintPlane(new Plane((Application.ActiveViewMan as ViewMan2D).ViewPlane));
			ToolConstraintStack.Push(toolConstraintPlane);
			TypeList types = Application.Categories.CreateTypeList();
			if (Application.ActiveViewMan != null) {
				foreach (Type type in types) {
					// Every category type outside the timber-construction namespaces, including
					// types with no namespace, is excluded once; already excluded types are
					// skipped so the list gets no duplicates.
					if (type.Namespace == null || !type.Namespace.Contains("Cad.PlugIns.TimberConstruction")) {
						if (!Application.ActiveViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(type)) {
							Application.ActiveViewMan?.ViewVisibilities.ExcludedBaseObjectTypes.Add(type);
						}
					}
				}
				Application.ActiveViewMan.UpdateAllViews(ViewUpdateReason.CustomVisualizationNeedsRefresh, Application.ActiveViewMan.ViewMap);
				Form parentForm = Application.ActiveViewMan.ViewMap.ViewForm as Form;
				if (parentForm != null) {
					parentForm.WindowState = FormWindowState.Maximized;
				}
				(Application.ActiveViewMan.ViewMap as ViewMapGeo).ShowAll();
			}

			return Tool.Result.SUCCESS;
		}

		protected override void OnCurrentObjectChanged() {
			if (!(CurrentObject is BaseWall) && !(CurrentObject is BaseWoodenBeam)) {
				currentObject = null;
			}
		}

		protected override void CustomizeSnapInfo() {
			foreach (BaseFloor floor in Document.FindBaseObjectsByType<BaseFloor>(false)) {
				this.snapInfo.IgnoreObjects.Add(floor.GetVisualizationObject());
			}
			foreach (BaseCeiling ceiling in Document.FindBaseObjectsByType<BaseCeiling>(false)) {
				this.snapInfo.IgnoreObjects.Add(ceiling.GetVisualizationObject());
			}
			base.CustomizeSnapInfo();
		}

		public override Tool.Result OnMouseEnter(object sender, EventArgs e, IViewMapGeo viewMap) {
			// Focus is taken on entry so the view form gets keyboard input without a click.
			if (!viewMap.ViewForm.Focused) {
				viewMap.ViewForm.Focus();
			}
			viewMap.ViewForm.Cursor = Cursors.Default;
			this.UpdateAllViews(ViewUpdateReason.HighlightChanged);
			return Tool.Result.UNDEFINED;
		}

		#endregion Overrided

	}
}
