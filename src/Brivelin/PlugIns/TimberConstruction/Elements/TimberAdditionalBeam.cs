/*
 * Defines a wall beam whose shape comes from a stored contour and centerline. Construction copies
 * both into the beam's AddtionalWoodenBeamProperties. It then files the beam under the timber grid
 * field that holds its centerline midpoint and sweeps the contour into a solid. Event handlers tie
 * the beam to its parent wall: moving the beam sets the wall's BlockChanges flag, and other wall
 * modifications trigger a timber recompute while that flag is clear.
 */
namespace Brivelin.PlugIns.TimberConstruction.Elements {
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using AEC = Brivelin.CyAEC.Elements;
	using Core = Brivelin.CyCore;
	using Geo3D = Brivelin.CyMath.Geo3D;
	using Math = Brivelin.CyMath;
	using Resources = Resources;
	using Solid = Brivelin.CySolid;
	using TimberConstruction = Brivelin.CyAEC.Elements.TimberConstruction;
	using Util = Brivelin.CyMath.Util;

	[Serializable] public class TimberAdditionalBeam : AEC.BaseWoodenBeam {
		#region definition
		/// <summary>
		/// Order matters: CenterLine must be filled before AddToTimberConstruction reads it, and
		/// Contour before ConstructSolidGeometry sweeps it. The wall must carry
		/// TimberConstructionProperties, because the looked-up object is used without a null check.
		/// </summary>
		public TimberAdditionalBeam(Core.Document doc, AddtionalWoodenBeamProperties beamProperties, Math.Transform3D transform3D, AEC.BaseWall baseWall, Geo3D.Poly3 contour, Geo3D.Line3 centerline) : base(doc, beamProperties, transform3D, baseWall) {
			AddtionalWoodenBeamProperties addProps = AdditionalBeamProps;
			addProps.CenterLine.CopyValuesFrom(centerline);
			addProps.Contour.CopyValuesFrom(contour);
			TimberConstructionProperties timberProps = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
			AddToTimberConstruction(baseWall, timberProps.TimberFieldGrid);
			ConstructSolidGeometry();
		}
		/// <summary>
		/// Scans row 0 of the wall's timber grid for the field whose range holds the centerline
		/// midpoint. It adds this beam's ObjectGuid to that field and stores the rounded gaps to
		/// the field's edges plus the field index. Every field in that row must be a
		/// TimberGridField, or the cast throws.
		/// </summary>
		internal void AddToTimberConstruction(AEC.BaseWall baseWall, CyCore.Grids.SimpleGrid grid) {
			TimberConstructionProperties timberProps = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
			AddtionalWoodenBeamProperties addProps = AdditionalBeamProps;
			
			Geo3D.Line3 mainLine = new Geo3D.Line3(baseWall.CenterLine);
			// Reorders the stored centerline in place so p1 is the end with the smaller x;
			// DistanceLeft uses p1 and DistanceRight uses p2.
			if(addProps.CenterLine.p1.x > addProps.CenterLine.p2.x) {
				addProps.CenterLine.SwapPoints();
			}
			Geo3D.Line3 addLine = new Geo3D.Line3(addProps.CenterLine);
			// Both lines turn about the wall line's start, which its own rotation leaves fixed;
			// the beam line is then shifted by that start's x and z.
			mainLine.Rotate(mainLine.p1, Math.Vector3.unitZ, addProps.CenterLine.Angle);
			addLine.Rotate(mainLine.p1, Math.Vector3.unitZ, addProps.CenterLine.Angle);
			addLine.Translate(-mainLine.p1.x, -mainLine.p1.z, 0);

			Math.Vector3 middlePoint = addLine.CreateCollinearPoint(addLine.Length / 2);
			double fieldGridOffset = timberProps.GetWoodDimension(TimberConstruction.TimberFramePartType.Bottom, true);
			// Example: Center.x 1.0, GrossWidth 0.6 and a bottom dimension of 0.06 give left 0.76
			// and right 1.3. A line from x 0.9 to 1.1 has midpoint 1.0, so DistanceLeft is 0.14
			// and DistanceRight 0.2. If several fields match, each gets the GUID and the last sets
			// the values; if none match, nothing is set.
			for(int i = 0; i < timberProps.TimberFieldGrid.Rows[0].GridFields.Count; i++) {
				CyCore.Grids.BaseGridField gridField = timberProps.TimberFieldGrid.Rows[0].GridFields[i];
				Grid.TimberGridField timberField = (Grid.TimberGridField) gridField;
				double left = gridField.Center.x - gridField.GrossWidth / 2 + fieldGridOffset;
				double right = gridField.Center.x + gridField.GrossWidth / 2;
				if(middlePoint.x >= left - 1e-05 && middlePoint.x <= right + 1e-05) {
					timberField.AdditionalBeams.Add(ObjectGuid);
					addProps.DistanceLeft = Util.Round(addLine.p1.x - left, 6);
					addProps.DistanceRight = Util.Round(right - addLine.p2.x, 6);
					addProps.GridIndex = i;
				}
			}
		}
		#endregion

		#region serialization
		public TimberAdditionalBeam(TimberAdditionalBeam source) : base(source) { }
		public TimberAdditionalBeam(SerializationInfo info, StreamingContext context) : base(info, context) {}
		#endregion

		#region properties
		/// <summary>
		/// Null when the beam has no AddtionalWoodenBeamProperties, which makes
		/// ConstructSolidGeometry build nothing.
		/// </summary>
		public Geo3D.Poly3 Contour => AdditionalBeamProps?.Contour;
		#endregion

		#region solid geometry
		protected override Solid.Solid BuildSolid(bool hull) => base.BuildSolid(hull);
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("contour", Contour);
		}
		#endregion

		#region clone
		/// <summary>
		/// CloneUndo keeps the object GUID, while Clone gives the copy a new one.
		/// </summary>
		public override object CloneUndo() => new TimberAdditionalBeam(this);
		public override object Clone()     => new TimberAdditionalBeam(this) {objectGuid = Guid.NewGuid()};
		#endregion

		#region event handling

		/// <summary>
		/// Acts only on AfterModification events sent by the parent wall, and not while this beam
		/// is updating. The wall recomputes only if IsTimberConstruction is set and BlockChanges is
		/// clear.
		/// </summary>
		protected override void OnBaseObjectNotification(CyCore.BaseObjectEventArgs eventArgs) {
			base.OnBaseObjectNotification(eventArgs);
			if(updatingObject) {
				return;
			}
			if(Parent == eventArgs.Sender) {
				CyCore.BaseObjectEventDescription description = eventArgs.Description;
				if(description == CyCore.BaseObjectEventDescription.AfterModification) {
					if(Parent.Properties.OfType<TimberConstructionProperties>().Any()) {
						TimberConstructionProperties timberProperties = Parent.Properties.OfType<TimberConstructionProperties>().First();
						if(timberProperties.IsTimberConstruction
						&& !timberProperties.BlockChanges) {
							timberProperties.Compute(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// After this beam is moved, sets BlockChanges on the wall's first
		/// TimberConstructionProperties, so the handler above skips Compute while the flag stays
		/// set.
		/// </summary>
		protected override void OnDocumentBaseObjectModified(CyCore.Document sender, CyCore.BaseObjectEventArgs eventArgs) {
			base.OnDocumentBaseObjectModified(sender, eventArgs);
			if(eventArgs == null
			|| eventArgs.Sender != this) {
				return;
			}
			CyCore.BaseObjectEventDescription description = eventArgs.Description;
			if(description == CyCore.BaseObjectEventDescription.AfterMove
			&& Parent != null
			&& Parent.Properties.OfType<TimberConstructionProperties>().Any()) {
				Parent.Properties.OfType<TimberConstructionProperties>().First().BlockChanges = true;
			}
		}
		#endregion

		#region element name
		/// <summary>
		/// Singular, plural and genitive names come from resources; other cases use the base name.
		/// </summary>
		public override string GetTypeName(CyGUI.Base.TypeNameCase nameCase) {
			switch (nameCase) {
				case CyGUI.Base.TypeNameCase.Singular: return Resources.Strings.strAdditionalBeamSingular;
				case CyGUI.Base.TypeNameCase.Plural:   return Resources.Strings.strAdditionalBeamPlural;
				case CyGUI.Base.TypeNameCase.Genitive: return Resources.Strings.strAdditionalBeamGenitive;
				default:                               return base.GetTypeName(nameCase);
			}
		}
		#endregion

		#region Measure Intersection Logic
		/// <summary>
		/// Collects the edges of a Width by Depth rectangle at heights 0 and Height, both moved by
		/// the beam's transform. When the corner counts match, it also adds one line joining each
		/// pair of matching corners. Without BeamProps the list stays empty.
		/// </summary>
		private void GetMeasureIntersectionLines() {
			measureIntersectionLines.Clear();
			TimberConstruction.BaseWoodenBeamProperties beamProperties = BeamProps;
			if(beamProperties == null) {
				return;
			}
			Geo3D.Poly3 bottom = Geo3D.Poly3.CreateShapeRectangular(beamProperties.Width, beamProperties.Depth, 0);
			bottom.Transform(transformation.Matrix);
			Geo3D.Poly3 top = Geo3D.Poly3.CreateShapeRectangular(beamProperties.Width, beamProperties.Depth, beamProperties.Height);
			top.Transform(transformation.Matrix);
			measureIntersectionLines.AddRange(bottom.GetEdges());
			measureIntersectionLines.AddRange(top.GetEdges());
			if(bottom.PointCount == top.PointCount) {
				for(int i = 0; i < bottom.PointCount; i++) {
					measureIntersectionLines.Add(new Geo3D.Line3(bottom.Points[i], top.Points[i]));
				}
			}
		}
		/// <summary>
		/// Only Additional beams receive anchor points, the transformed bottom and top corners; the
		/// other listed part types leave the list empty, and any unlisted value throws.
		/// </summary>
		private void GetAnchorPoints() {
			anchorPoints.Clear();
			TimberConstruction.BaseWoodenBeamProperties beamProperties = BeamProps;
			if(beamProperties == null) {
				return;
			}
			switch (beamProperties.TimberFramePartType) {
				case TimberConstruction.TimberFramePartType.Additional: {
					Geo3D.Poly3 bottom = Geo3D.Poly3.CreateShapeRectangular(beamProperties.Width, beamProperties.Depth, 0);
					bottom.Transform(transformation.Matrix);
					anchorPoints.AddRange(bottom.Points);
					Geo3D.Poly3 top = Geo3D.Poly3.CreateShapeRectangular(beamProperties.Width, beamProperties.Depth, beamProperties.Height);
					top.Transform(transformation.Matrix);
					anchorPoints.AddRange(top.Points);
					return;
				}
				default: throw new ArgumentOutOfRangeException();
				case TimberConstruction.TimberFramePartType.Bottom:
				case TimberConstruction.TimberFramePartType.Top:
				case TimberConstruction.TimberFramePartType.Sill:
				case TimberConstruction.TimberFramePartType.Stud:
				case TimberConstruction.TimberFramePartType.Bracing:
				case TimberConstruction.TimberFramePartType.Replacement:
					return;
			}
		}
		#endregion

		#region solid geometry

		internal AddtionalWoodenBeamProperties AdditionalBeamProps => Properties.GetTypedObject(typeof(AddtionalWoodenBeamProperties)) as AddtionalWoodenBeamProperties;
		/// <summary>
		/// A null contour returns before ClearSolidGeometry, so old solids stay. Otherwise a
		/// contour copy goes into local space through the inverse matrix, drops half the width and
		/// is swept Width along z, giving a slab centred on the contour plane; the solid then
		/// returns to world space.
		/// </summary>
		public void ConstructSolidGeometry() {
			if(Contour == null) {
				return;
			}
			ClearSolidGeometry();
			Geo3D.Poly3 addShape = new Geo3D.Poly3(Contour);
			addShape.GetPolygonPlane().CreateInverseMatrix();
			addShape.Transform(transformation.InverseMatrix);
			Solid.Solid solid = new Solid.Solid();
			addShape.Translate(0, 0, -BeamProps.Width / 2);
			solid.Sweep(addShape, new Math.Vector3(0, 0, BeamProps.Width), Solid.Solid.StretchOptions.None, Solid.Solid.SweepOptions.None, Solid.Solid.BooleanOption.Union);
			solid.MaterialInfo = BeamProps.Material;
			solids.Add(solid);
			solid.Transform(transformation.Matrix);
		}
		/// <summary>
		/// Base reconstruction runs first, then the contour solid is rebuilt on top.
		/// </summary>
		public override void OnReconstructSolidGeometry() {
			base.OnReconstructSolidGeometry();
			ConstructSolidGeometry();
		}

		#endregion

		#region modify

		/// <summary>
		/// Only size changes are accepted; every other modification kind returns false.
		/// </summary>
		public override bool IsMutableBy(CyCore.Modifications modification) {
			return modification == CyCore.Modifications.Size;
		}
		#endregion
	}
}
