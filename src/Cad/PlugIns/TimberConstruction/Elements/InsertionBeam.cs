/*
 * Pairs a wooden beam's properties with the transform at which the beam is placed; the constructor
 * sets both, and both stay settable.
 */
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyMath;

namespace Cad.PlugIns.TimberConstruction.Elements
{
    public class InsertionBeam
    {
        public InsertionBeam(BaseWoodenBeamProperties beamProperties, Transform3D transformation)
        {
            BeamProperties = beamProperties;
            Transformation = transformation;
        }

        public BaseWoodenBeamProperties BeamProperties { get; set; }

        public Transform3D Transformation { get; set; }
    }
}
