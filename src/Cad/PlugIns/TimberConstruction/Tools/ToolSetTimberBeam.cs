/*
 * A two-point tool that, on receiving a wall, opens a straight section along that wall's center
 * line in a top view and then finishes. OnDataReceived stores the wall and the new section in
 * fields, and OnDeactivate removes that section from the document again. In between, input is
 * locked to the active view plane and non-timber object types are hidden.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Cad.CyUtil;
using Cad.CyCore;
using Cad.CyCore.Cursors;
using Cad.CyCore.Collections;
using Cad.CyCore.Tools;
using Cad.CyCore.Sections;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.PlugIns.TimberConstruction.Resources;
using Application = Cad.CyCore.Application;
using Cursor = Cad.CyCore.Cursors.Cursor;

namespace Cad.PlugIns.TimberConstruction.Tools {
	public class ToolSetTimberBeam : ToolTwoPoints {

		private BeamType beamType;
		private BaseWall selectedWall;
		/// <summary>
		/// Null until a section is created; OnDeactivate checks it before removing.
		/// </summary>
		private BSection section;

		public ToolSetTimberBeam(Document doc, BFoil foil, string undoText, Cursor cursor, ExclusiveMode exclusiveMode, BeamType beamType) : base(doc, foil, undoText, cursor, exclusiveMode, false) {
			this.beamType = beamType;
		}
		
		protected override Tool.Result TransferPoint(Vector3 point) {
			return base.TransferPoint(point);
		}

		public override void OnDataReceived(Tool.Result result) {
			if (resultingObject is BaseWall) {
				ViewManTopView viewMan = Application.ActiveViewMan as ViewManTopView;
				// With no top view manager the method returns without calling Finish.
				if (viewMan == null) {
					foreach (ViewMan vm in Application.ActiveDocument.ViewManContainer) {
						viewMan = vm as ViewManTopView;
						if (viewMan != null) {
							break;
						}
					}
					if (viewMan == null) {
						return;
					}
				}
				Vector3 origin = lastCurrentPoint;
				
				Vector3List resultList = new Vector3List(3);
				this.selectedWall = (BaseWall)resultingObject;
				Line2 middleLine = null;
				foreach (WallSide side in this.selectedWall.WallSides) {
					if (side.Direction == new Vector2(selectedWall.CenterLine.GetDirection(true))) {
						middleLine = side.FirstSegment;
						break;
					}
				}
				if (middleLine == null) {
					return;
				}
				// Unlike TimberConstructionTool, no offset or extension is applied and the picked
				// point is not used: the section runs from the center line's start to its end,
				// with the third point generated at 0.5 on the matching wall side.
				resultList.Add(new Vector3(selectedWall.CenterLine.p1));
				resultList.Add(new Vector3(selectedWall.CenterLine.p2));
				resultList.Add(new Vector3(middleLine.CreateCollinearPointEx(0.5)));
				this.section = ToolStraightSection.CreateAndInsertSection(viewMan[0].View, resultList, null);
				ToolConstraint toolConstraintPlane = new ToolConstraintPlane(new Plane((Application.ActiveViewMan as ViewMan2D).ViewPlane));
				ToolConstraintStack.Push(toolConstraintPlane);
				TypeList types = Application.Categories.CreateTypeList();
				if (Application.ActiveViewMan != null) {
					foreach (Type type in types) {
						if (type.Namespace == null || !type.Namespace.Contains("Cad.PlugIns.TimberConstruction")) {
							if (!Application.ActiveViewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(type)) {
								Application.ActiveViewMan?.ViewVisibilities.ExcludedBaseObjectTypes.Add(type);
							}
						}
					}
					Application.ActiveViewMan.UpdateAllViews(ViewUpdateReason.CustomVisualizationNeedsRefresh, Application.ActiveViewMan.ViewMap);
				}
			}
			// Also reached when the result is not a wall.
			this.Finish(false);
		}

		
		public override void OnDeactivate(Result result) {
			base.OnDeactivate(result);
			if (this.section != null) {
				base.Document.Remove(this.section, Document.UndoMode.Transparent);
			}
		}
	}
}
