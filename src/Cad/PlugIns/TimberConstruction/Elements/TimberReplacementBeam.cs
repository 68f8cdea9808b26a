/*
 * Represents a replacement beam in a timber wall, adding no geometry of its own to the base wooden
 * beam. Edits to the parent wall's properties recompute the wall's timber construction, and
 * removal of the beam blocks further changes to that construction. It also reports localized type
 * names.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CySolid;
using Cad.PlugIns.TimberConstruction.Resources;

namespace Cad.PlugIns.TimberConstruction.Elements
{
    [Serializable]
    public class TimberReplacementBeam : BaseWoodenBeam
    {
        public TimberReplacementBeam(Document doc, BaseWoodenBeamProperties beamProperties, Transform3D transform3D, BaseWall baseWall) : base(doc, beamProperties, transform3D, baseWall)
        {
        }

        public TimberReplacementBeam(BaseWoodenBeam source) : base(source)
        {
        }

        public TimberReplacementBeam(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// CloneUndo keeps the object's Guid, while Clone gives the copy a new one.
        /// </summary>
        public override object CloneUndo()
        {
            return new TimberReplacementBeam(this);
        }

        public override object Clone()
        {
            return new TimberReplacementBeam(this) { objectGuid = Guid.NewGuid() };
        }

        protected override void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
            base.OnBaseObjectNotification(eventArgs);

            // Notifications that arrive while this object is updating are ignored.
            if (updatingObject)
            {
                return;
            }

            // Recomputes only for an edit of the parent wall's properties, and only when the wall
            // carries timber construction properties that are enabled and not blocked.
            if (Parent == eventArgs.Sender && eventArgs.Description == BaseObjectEventDescription.PropertiesEdited && Parent.Properties.OfType<TimberConstructionProperties>().Any())
            {
                TimberConstructionProperties timberProperties = Parent.Properties.OfType<TimberConstructionProperties>().First();
                if (timberProperties.IsTimberConstruction == true && timberProperties.BlockChanges == false)
                {
                    timberProperties.Compute(true);
                }
            }
        }

        protected override void OnDocumentBaseObjectModified(Document sender, BaseObjectEventArgs eventArgs)
        {
            base.OnDocumentBaseObjectModified(sender, eventArgs);

            if (eventArgs == null)
            {
                return;
            }

            if (eventArgs.Sender != this)
            {
                return;
            }

            // Removal of this beam sets BlockChanges on the wall's timber construction, which also
            // makes Exclude return false.
            if (eventArgs.Description == BaseObjectEventDescription.Removing)
            {
                if (Parent != null && Parent.Properties.OfType<TimberConstructionProperties>().Any())
                {
                    TimberConstructionProperties timberProperties = Parent.Properties.OfType<TimberConstructionProperties>().First();
                    timberProperties.BlockChanges = true;
                }
            }
        }

        public override string GetTypeName(TypeNameCase nameCase)
        {
            switch (nameCase)
            {
                case TypeNameCase.Singular:
                    return Strings.strReplacementSingular;
                case TypeNameCase.Plural:
                    return Strings.strReplacementPlural;
                case TypeNameCase.Genitive:
                    return Strings.strReplacementGenitive;
            }
            // Other cases fall back to the base name.
            return base.GetTypeName(nameCase);
        }

        public override bool Exclude
        {
            // True when the beam has no wall parent. Otherwise it is true only when the wall has
            // timber construction properties and changes are not blocked.
            get
            {
                BaseWall baseWall = this.Parent as BaseWall;
                if (baseWall == null) return true;
                TimberConstructionProperties timberProperties = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
                return (timberProperties != null) && !timberProperties.BlockChanges;
            }
        }
    }
}
