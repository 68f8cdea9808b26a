/*
 * Another beam type that adds no geometry and only wires wall events and display names to the
 * shared timber layout. A finished modification of the parent wall recomputes that layout while
 * the wall's BlockChanges flag is clear and the beam is not updating itself. Moving this beam
 * raises the flag, which suppresses those recomputes.
 */
namespace Brivelin.PlugIns.TimberConstruction.Elements {
	using System;
	using System.Linq;
	using System.Runtime.Serialization;
	using CyAEC = Brivelin.CyAEC.Elements;
	using TimberConstruction = Brivelin.CyAEC.Elements.TimberConstruction;

	[Serializable] public class TimberReplacementBeam : CyAEC.BaseWoodenBeam {
		public TimberReplacementBeam(CyCore.Document doc, TimberConstruction.BaseWoodenBeamProperties beamProperties, CyMath.Transform3D transform3D, CyAEC.BaseWall baseWall) : base(doc, beamProperties, transform3D, baseWall) { }
		public TimberReplacementBeam(CyAEC.BaseWoodenBeam source) : base(source)                                                                                                                          { }
		public TimberReplacementBeam(SerializationInfo info, StreamingContext context) : base(info, context)                                                                                              { }
		/// <summary>
		/// The undo copy shares the object GUID; Clone assigns a new one.
		/// </summary>
		public override object CloneUndo() => new TimberReplacementBeam(this);
		public override object Clone()     => new TimberReplacementBeam(this) {objectGuid = Guid.NewGuid()};

		/// <summary>
		/// Skipped during this beam's own update. Otherwise, an AfterModification from the parent
		/// wall recomputes its first TimberConstructionProperties, provided IsTimberConstruction is
		/// set and BlockChanges is not.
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
		/// Reacts only to non-null events about this beam. After it moves, it sets BlockChanges on
		/// the parent's timber properties, if the wall has any.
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
		/// Display names come from the replacement resource strings; other cases use the base
		/// result.
		/// </summary>
		public override string GetTypeName(CyGUI.Base.TypeNameCase nameCase) {
			switch (nameCase) {
				case CyGUI.Base.TypeNameCase.Singular: return Resources.Strings.strReplacementSingular;
				case CyGUI.Base.TypeNameCase.Plural:   return Resources.Strings.strReplacementPlural;
				case CyGUI.Base.TypeNameCase.Genitive: return Resources.Strings.strReplacementGenitive;
				default:                               return base.GetTypeName(nameCase);
			}
		}
	}
}
