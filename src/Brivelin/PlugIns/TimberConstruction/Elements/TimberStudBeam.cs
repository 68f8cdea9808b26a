/*
 * A wall beam type without extra geometry or state; it forwards parent wall events to the timber
 * layout and supplies display names. An AfterModification from the parent wall triggers Compute
 * unless BlockChanges is set or this beam is updating. An AfterMove of this beam sets BlockChanges
 * on the wall.
 */
namespace Brivelin.PlugIns.TimberConstruction.Elements {
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using AEC = Brivelin.CyAEC.Elements;
	using TimberConstruction = Brivelin.CyAEC.Elements.TimberConstruction;

	[Serializable] public class TimberStudBeam : AEC.BaseWoodenBeam {
		public TimberStudBeam(CyCore.Document doc, TimberConstruction.BaseWoodenBeamProperties beamProperties, CyMath.Transform3D transform3D, AEC.BaseWall baseWall) : base(doc, beamProperties, transform3D, baseWall) { }
		public TimberStudBeam(AEC.BaseWoodenBeam source) : base(source)                                                                                                                          { }
		public TimberStudBeam(SerializationInfo info, StreamingContext context) : base(info, context)                                                                                            { }
		/// <summary>
		/// CloneUndo reuses the object GUID; Clone gives the new copy a fresh one.
		/// </summary>
		public override object CloneUndo() => new TimberStudBeam(this);
		public override object Clone()     => new TimberStudBeam(this) {objectGuid = Guid.NewGuid()};

		/// <summary>
		/// Nothing happens while this beam is updating. An AfterModification from the parent wall
		/// recomputes the wall's first TimberConstructionProperties when it is a timber
		/// construction and BlockChanges is false.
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
		/// Only a non-null event about this beam passes. When that event is AfterMove and the wall
		/// has timber properties, BlockChanges is set, which silences the recompute above.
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

		/// <summary>
		/// Stud names come from resources; other cases use the base name.
		/// </summary>
		public override string GetTypeName(CyGUI.Base.TypeNameCase nameCase) {
			switch (nameCase) {
				case CyGUI.Base.TypeNameCase.Singular: return Resources.Strings.strStudSingular;
				case CyGUI.Base.TypeNameCase.Plural:   return Resources.Strings.strStudPlural;
				case CyGUI.Base.TypeNameCase.Genitive: return Resources.Strings.strStudGenitive;
				default:                               return base.GetTypeName(nameCase);
			}
		}
	}
}
