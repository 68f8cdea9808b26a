// Stands in for the roof library's roof parts: roof objects, a section per footprint edge and its crease (pitch, rafter).
using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyMath.Geo3D;

namespace FenviVan.BatiAEC.Elements.Roof
{
    [Serializable]
    public abstract class BaseRoofShape : BaseObject
    {
        protected BaseRoofShape(Document document) : base(document) { }

        protected BaseRoofShape(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class CreaseData
    {
        // Rise of the roof face from the horizontal, in radians.
        public double Pitch { get; set; }
    }

    [Serializable]
    public class RafterData
    {
        public double Width { get; set; } = 0.08;

        public double Height { get; set; } = 0.2;
    }

    [Serializable]
    public class CreaseProperties
    {
        public CreaseProperties() { }

        public CreaseProperties(CreaseProperties source)
        {
            Data.Pitch = source.Data.Pitch;
            Rafter.Width = source.Rafter.Width;
            Rafter.Height = source.Rafter.Height;
        }

        public CreaseData Data { get; } = new CreaseData();

        public RafterData Rafter { get; } = new RafterData();
    }

    [Serializable]
    public class RoofSectionData
    {
        // The eave edge of the section.
        public Line3 ReferenceEdge { get; set; }
    }

    [Serializable]
    public class RoofSectionProperties : BaseProperties
    {
        public RoofSectionProperties(Line3 referenceEdge) : base(typeof(BaseRoofSection), 0)
        {
            Data.ReferenceEdge = new Line3(referenceEdge);
        }

        public RoofSectionProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Data.ReferenceEdge = (Line3)info.GetValue("ReferenceEdge", typeof(Line3));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ReferenceEdge", Data.ReferenceEdge);
        }

        public RoofSectionData Data { get; } = new RoofSectionData();

        public override object Clone() => new RoofSectionProperties(Data.ReferenceEdge);
    }

    // One edge of a roof's footprint; its crease is a child.
    [Serializable]
    public class BaseRoofSection : BaseObject
    {
        public BaseRoofSection(Line3 referenceEdge) : base((Document)null)
        {
            Properties.Add(new RoofSectionProperties(referenceEdge));
        }

        protected BaseRoofSection(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public override object Clone() => new BaseRoofSection(((RoofSectionProperties)Properties[0]).Data.ReferenceEdge);
    }

    [Serializable]
    public class BaseRoofCrease : BaseObject
    {
        public BaseRoofCrease(double pitch) : base((Document)null)
        {
            CreaseProperties.Data.Pitch = pitch;
        }

        protected BaseRoofCrease(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            CreaseProperties = (CreaseProperties)info.GetValue("CreaseProperties", typeof(CreaseProperties));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("CreaseProperties", CreaseProperties);
        }

        public CreaseProperties CreaseProperties { get; } = new CreaseProperties();

        public override object Clone() => new BaseRoofCrease(CreaseProperties.Data.Pitch);
    }
}
