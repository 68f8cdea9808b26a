using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyCore;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.CyUtil.Diagnostics;

namespace Brivelin.PlugIns.TimberConstruction.Elements
{
    /// <summary>
    /// General TimberNoggingBeam
    /// </summary>
    [Serializable]
    public class TimberNoggingBeam : BaseWoodenBeam 
    {
        #region -----------------Constructors--------------------

        /// <summary>
        /// Normal Constructor
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="beamProperties">Timber beam properties</param>
        /// <param name="transform3D">3D Transformation</param>
        /// <param name="baseWall">Base Wall of the Beam</param>
        public TimberNoggingBeam(Document doc,
            BaseWoodenBeamProperties beamProperties, 
            Transform3D transform3D, 
            BaseWall baseWall)
            : base(doc, beamProperties, transform3D, baseWall)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimberNoggingBeam"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public TimberNoggingBeam(BaseWoodenBeam source) : base(source)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimberNoggingBeam"/> class.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Stream context.</param>
        public TimberNoggingBeam(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
        #endregion


        /// <summary>
        /// The undo copy keeps the same object id so undo restores the same object.
        /// </summary>
        public override object CloneUndo()
        {
            return new TimberNoggingBeam(this);
        }

        public override object Clone()
        {
            // A regular clone gets a new id so it is a separate object in the document.
            return new TimberNoggingBeam(this) { objectGuid = Guid.NewGuid() };
        }

        #region notification handling
        /// <summary>
        /// Recomputes the parent's timber construction when its properties changed.
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
            base.OnBaseObjectNotification(eventArgs);

            // Notifications that arrive while this object is updating are ignored to avoid
            // recomputing in a loop.
            if (updatingObject) return;

            if (Parent == eventArgs.Sender)
            {
                BaseObjectEventDescription description = eventArgs.Description;

                // Kick update of parent's component if the parent's properties changed
                if (description == BaseObjectEventDescription.PropertiesChanged 
                    && Parent.Properties.OfType<TimberConstructionProperties>().Any())
                {
                    TimberConstructionProperties timberProps = Parent.Properties.OfType<TimberConstructionProperties>().First();
                    // The wall is recomputed only when it is a timber construction and changes are
                    // not blocked.
                    if (timberProps.IsTimberConstruction && !timberProps.BlockChanges)
                        timberProps.Compute(true);
                }

            }
        }

        /// <summary>
        /// This method handles the OnDocumentBaseObjectModified notification.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">source event arguments</param>
        /// <remarks>The specified method is called after this object was modified.</remarks>
        protected override void OnDocumentBaseObjectModified(Document sender, BaseObjectEventArgs eventArgs)
        {
            base.OnDocumentBaseObjectModified(sender, eventArgs);
      
            // Reacts only to changes of this beam itself.
            if (eventArgs == null || eventArgs.Sender != this) return;
            BaseObjectEventDescription description = eventArgs.Description;

            // Block changes of parent's component if the object was moved
            if (description == BaseObjectEventDescription.ObjectTransformed && Parent != null
                && Parent.Properties.OfType<TimberConstructionProperties>().Any())
            {
                // Once a nogging beam is moved by hand, its wall stops recomputing, so the manual
                // position is not overwritten.
                Parent.Properties.OfType<TimberConstructionProperties>().First().BlockChanges = true;
            }
        }
        #endregion

        #region overrides
        /// <summary>
        /// Returns the name of this type.
        /// </summary>
        /// <param name="nameCase">sepcifies case of the name to return</param>
        public override string GetTypeName(TypeNameCase nameCase)
        {
            switch (nameCase)
            {
                case TypeNameCase.Singular:
                    return Resources.Strings.strNoggingSingular;
                case TypeNameCase.Plural:
                    return Resources.Strings.strNoggingPlural;
                case TypeNameCase.Genitive:
                    return Resources.Strings.strNoggingGenitive;
                default:
                    return base.GetTypeName(nameCase);
            }
        }


        #endregion
    }
}
