using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyMath;

namespace Brivelin.PlugIns.TimberConstruction.Elements
{
    /// <summary>
    /// Beams to be inserted
    /// </summary>
    public class InsertionBeam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertionBeam"/> class.
        /// </summary>
        public InsertionBeam(BaseWoodenBeamProperties beamProperties, Transform3D transformation)
        {
            BeamProperties = beamProperties;
            Transformation = transformation;
        }

        /// <summary>
        /// Gets or sets the beam properties.
        /// </summary>
        /// <value>The beam.</value>
        public BaseWoodenBeamProperties BeamProperties { get; set;}

        /// <summary>
        /// Gets or sets the transformation.
        /// </summary>
        /// <value>The transformation.</value>
        public Transform3D Transformation { get; set; }
    }
}
