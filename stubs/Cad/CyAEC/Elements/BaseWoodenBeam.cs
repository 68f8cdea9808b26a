// Stands in for the host's wooden beam: a box of the beam's cross-section and length, placed by its transformation.
using System;
using System.Runtime.Serialization;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CySolid;

namespace Cad.CyAEC.Elements
{
    [Serializable]
    public abstract class BaseWoodenBeam : BaseObject
    {
        // Local frame of the beam. A stud stands on the origin: width along x and depth along y around it, length (Height) up z.
        // Other beams lie along x: length around the origin, depth along y around it, width up z from the origin.
        protected Transform3D transformation;

        protected BaseWoodenBeam(Document document, BaseWoodenBeamProperties beamProperties, Transform3D transform3D, BaseWall baseWall) : base(document)
        {
            transformation = new Transform3D(transform3D);
            Foil = baseWall?.Foil;
            // The beam keeps its own copy, so a tool may hand the same properties to every beam it inserts.
            Properties.Add((BaseWoodenBeamProperties)beamProperties.Clone());
            // Not the override: a beam type that shapes its own solid does so in its constructor, once its data is set.
            base.OnReconstructSolidGeometry();
        }

        protected BaseWoodenBeam(BaseWoodenBeam source) : base(source)
        {
            transformation = new Transform3D(source.transformation);
        }

        protected BaseWoodenBeam(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            transformation = new Transform3D((Matrix4)info.GetValue("transformation", typeof(Matrix4)));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("transformation", transformation.Matrix);
        }

        public BaseWoodenBeamProperties BeamProps => Properties.GetTypedObject(typeof(BaseWoodenBeamProperties)) as BaseWoodenBeamProperties;

        public Transform3D Transformation => transformation;

        protected override Solid BuildSolid(bool hull)
        {
            BaseWoodenBeamProperties props = BeamProps;
            if (props == null)
                return null;
            var solid = new Solid { MaterialInfo = props.Material };
            if (props.TimberFramePartType == TimberFramePartType.StudBeam)
                solid.Sweep(Poly3.CreateShapeRectangular(props.Width, props.Depth, 0), new Vector3(0, 0, props.Height));
            else
                solid.Sweep(Poly3.CreateShapeRectangular(props.Height, props.Depth, 0), new Vector3(0, 0, props.Width));
            solid.Transform(transformation.Matrix);
            return solid;
        }
    }
}
