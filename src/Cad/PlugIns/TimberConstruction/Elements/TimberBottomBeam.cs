using System;
using System.Linq;
using System.Runtime.Serialization;

using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.PlugIns.TimberConstruction.Resources;


namespace Cad.PlugIns.TimberConstruction.Elements
{
    /// <summary>
    /// Timber bottom beam class
    /// </summary>
    [Serializable]
    public class TimberBottomBeam :
        BaseWoodenBeam
    {

        /// <summary>
        /// Constructor for timber bottom beam class
        /// </summary>
        /// <param name="doc">Document</param>
        /// <param name="beamProperties">Beam properties</param>
        /// <param name="transform3D">3D transform</param>
        /// <param name="baseWall">Base wall</param>
        public TimberBottomBeam(Document doc, BaseWoodenBeamProperties beamProperties, Transform3D transform3D, BaseWall baseWall) :
            base(doc, beamProperties, transform3D, baseWall)
        {
        }


        /// <summary>
        /// Copy constructor for timber bottom beam class
        /// </summary>
        /// <param name="source">Source element</param>
        public TimberBottomBeam (BaseWoodenBeam source) : 
            base(source)
        {
        }


        /// <summary>
        /// Initializes a new instance of the timber beam
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Streaming context</param>
        public TimberBottomBeam(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }


        /// <summary>
        /// Gets the CloneUndo object
        /// </summary>
        /// <returns>Object</returns>
        public override object CloneUndo()
        {
            // The undo copy keeps the same object GUID, so undo can match it back to the element
            // it replaces.
            return new TimberBottomBeam(this);
        }


        /// <summary>
        /// Gets a clone of the element
        /// </summary>
        /// <returns>Object</returns>
        public override object Clone()
        {
            // Unlike CloneUndo, a clone is a separate element and takes a fresh GUID so two
            // elements never share one.
            TimberBottomBeam clone = new TimberBottomBeam(this);
            clone.objectGuid = Guid.NewGuid();
            return clone;
        }


        /// <summary>
        /// Method is called when the base object node event happens (e.g. a child has been removed).
        /// </summary>
        /// <param name="eventArgs">Event arguments</param>
        protected override void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
            //Call before handling the message so that a new property can be added fist and this method can synchronize this beam.
            base.OnBaseObjectNotification(eventArgs);
            //Check if the object is being updated
            if (this.updatingObject)
                return;
            // Only a change to the parent wall itself triggers a recompute; notifications from
            // siblings or other objects are ignored.
            if (this.Parent == eventArgs.Sender && eventArgs.Description == BaseObjectEventDescription.ObjectModified)
            {
                //Check if the building story has some timber construction properties
                if (this.Parent.Properties.OfType<TimberConstructionProperties>().Any())
                {
                    //Get the timber construction properties
                    TimberConstructionProperties properties = this.Parent.Properties.OfType<TimberConstructionProperties>().First();
                    //Check if it is a timber construction so that the beam is not okay anymore
                    if (properties.IsTimberConstruction && !properties.BlockChanges)
                    {
                        //Lets make some updates
                        properties.Compute(true);
                    }
                }
            }
        }


        /// <summary>
        /// Method is called in response to a DocumentBaseObjectModifiedNotification notification message
        /// </summary>
        /// <param name="sender">Sender document</param>
        /// <param name="eventArgs">Event Arguments</param>
        protected override void OnDocumentBaseObjectModified(Document sender, BaseObjectEventArgs eventArgs)
        {
            //Call the base method
            base.OnDocumentBaseObjectModified(sender, eventArgs);
            //Check the event arguments
            if (eventArgs == null || eventArgs.Sender != this)
                return;
            //Check the description
            if (eventArgs.Description == BaseObjectEventDescription.ObjectDeleted)
            {
                //Did the parent exist
                if (this.Parent != null)
                {
                    //Check if the building story has some timber construction properties
                    if (this.Parent.Properties.OfType<TimberConstructionProperties>().Any())
                    {
                        //Get the timber construction properties
                        TimberConstructionProperties properties = this.Parent.Properties.OfType<TimberConstructionProperties>().First();
                        //Block any changes in the timber, we are going to need them when trying to undo
                        properties.BlockChanges = true;
                    }
                }
            }
        }


        /// <summary>
        /// Gets whether or not the element is excluded from calculations
        /// </summary>
        public override bool Exclude
        {
            get
            {
                // A plate that is not hosted by a wall is always excluded.
                BaseWall wall = this.Parent as BaseWall;
                if (wall == null)
                    return true;
                // Excluded while the wall's framing is live and recomputed; once BlockChanges
                // freezes it, the beam counts in calculations like a normal element.
                TimberConstructionProperties properties = wall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
                return properties != null && !properties.BlockChanges;
            }
        }


        /// <summary>
        /// Gets the string representing the type name
        /// </summary>
        /// <param name="nameCase">Name case</param>
        /// <returns>Type name</returns>
        public override string GetTypeName(TypeNameCase nameCase)
        {
            // Cases not listed here fall back to the base type name.
            switch (nameCase)
            {
                case TypeNameCase.Singular:
                    return Strings.strBottomPlateSingular;
                case TypeNameCase.Plural:
                    return Strings.strBottomPlatePlural;
                case TypeNameCase.Genitive:
                    return Strings.strBottomPlateGenitive;
                default:
                    return base.GetTypeName(nameCase);
            }
        }
    }
}
