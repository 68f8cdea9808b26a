using System;
using System.Runtime.Serialization;

using Cad.CyCore.Grids;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.CyUtil.Collections;

namespace Cad.PlugIns.TimberConstruction.Grid
{    
    /// <summary>
    /// This Class inherits from the BaseGridField Class and adds necessary information for TimberGrids.
    /// </summary>
    [Serializable]
    [ClassVersion(classVersion)]
    public class TimberGridField : BaseGridField
    {        
        // ----------------------- Constants. ------------------------------------------------------------------------

        private const int classVersion = 1;

        // ----------------------- Member variables. -----------------------------------------------------------------

        private Boolean     isOpeningField      = false;                      // OpeningField Information.
        private Guid        openingGuid         = Guid.Empty;                 // Guid of Opening Extension if this field belongs to one.    
        private Poly2       openingPoly         = new Poly2();                // Polygon of Opening for this Field.
        
        private BaseList<Double>    spacingStuds;                             // Spacing of Studs on Beam.
        private OpeningDistance     openingDistances;                         // Only Distances of Beams / upper Beams 
        private BaseList<Guid>      additionalBeams;                          // Guids of additional Elements
        private Boolean             behindOpeningField = false;               // Identifier for wrong Spacing of Studs.
        private Boolean             isLastOpeningHigher = false;              // Identifier if Opening of Stud is Higher.     
        private double              openingWidth;                             // Opening-Width from Field above, if existing  
        private double              lowerOpeningWidth;                        // Opening-Width from Field below, if existing
        private double              minStudPosYUpper;                         // Pos-Offset for first Stud
        private double              minStudPosYLower;                         // Pos-Offset for first/second Stud, depends on 'IsLastOpeningHigher'


        // ----------------------- Constructors. ---------------------------------------------------------------------

        /// <summary>
        /// Creates a new Instance of a 'TimberGridField' with the given data.
        /// </summary>
        /// <param name="width">Width (X-Size) of the Field.</param>
        /// <param name="height">Height (Z-Size) of the Field.</param>
        /// <param name="fieldCenter">Center of the Field.</param>
        /// <param name="indexX">X-Index of the field.</param>
        /// <param name="indexY">Y-Index of the field.</param>
        public TimberGridField(Double width, Double height, Vector3 fieldCenter, Int32 indexX, Int32 indexY, Vector3 openingDistance) :
                               base(width, height, fieldCenter, indexX, indexY)
        {
            // Both lists start empty here, so a new field never holds null lists.
            spacingStuds = new BaseList<Double>();
            additionalBeams = new BaseList<Guid>();
            // The distances are wrapped from the given vector; this field is built only by this
            // constructor and the copy.
            openingDistances = new OpeningDistance(openingDistance);
        }

        /// <summary>
        /// Creates a new Instance of a 'TimberGridField' with the values of an other instance.
        /// </summary>
        /// <param name="source">Instance to copy the values from.</param>
        public TimberGridField(TimberGridField source) : base(source)
        {
            // The base part is copied first by base(source), then the timber values are copied
            // over.
            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Protected constructor that is provided for serialization and the cloning of the member of a 'TimberGridField' instances.
        /// </summary>
        /// <param name="info">Serialization infos.</param>
        /// <param name="context">Streaming context.</param>
        protected TimberGridField(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Keys are read in this order; if one is missing, the reading stops there. Fields read
            // before that keep their values and the rest keep their defaults.
            try
            {
                isOpeningField        = info.GetBoolean("isOpeningField");
                openingPoly           = (Poly2)info.GetValue("openingPoly", typeof(Poly2));
                spacingStuds          = (BaseList<Double>)info.GetValue("spacingStuds", typeof(BaseList<Double>));
                openingGuid           = (Guid)info.GetValue("openingGuid", typeof(Guid));
                openingDistances      = (OpeningDistance)info.GetValue("openingDistances", typeof(OpeningDistance));
                additionalBeams       = (BaseList<Guid>)info.GetValue("additionalBeams", typeof(BaseList<Guid>));
                // The key "beOpeningField" differs from the field name and has to stay equal to
                // the key written in GetObjectData, or stored fields will no longer load.
                behindOpeningField    = info.GetBoolean("beOpeningField");
                lowerOpeningWidth     = info.GetDouble("lowerOpeningWidth");
                openingWidth          = info.GetDouble("openingWidth");
                // minStudPosYUpper is stored under the key "minStudPosX". Both sides have to keep
                // this name.
                minStudPosYUpper      = info.GetDouble("minStudPosX");
                isLastOpeningHigher   = info.GetBoolean("isLastOpeningHigher");
                minStudPosYLower      = info.GetDouble("minStudPosYLower");
                IsLastOpeningIsLower  = info.GetBoolean("IsLastOpeningIsLower");
                StudOffset = info.GetDouble("StudOffset");
            }
            catch
            {
                // Lists not read before the failure start empty, so they are never null after
                // loading; lists already read keep their values.
                if (spacingStuds == null) spacingStuds = new BaseList<Double>();
                if (additionalBeams == null) additionalBeams = new BaseList<Guid>();
            }
        }

        // ----------------------- Public methods. -------------------------------------------------------------------

        /// <summary>
        /// Gets the object data of the 'TimberGridField'. (Used for serialization).
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // ****** Don't forget to update clone method after adding new Data. It uses deep-clone.

            // Get objects from base class.
            base.GetObjectData(info, context);
            
            // Serialize the data.
            info.AddValue("isOpeningField", isOpeningField);

            // Every key here must match the one read in the serialization constructor. Renaming a
            // key makes existing data fail to load from that point on.
            info.AddValue("openingWidth", openingWidth);
            info.AddValue("lowerOpeningWidth", lowerOpeningWidth);
            info.AddValue("minStudPosX", minStudPosYUpper);
            info.AddValue("minStudPosYLower", minStudPosYLower);
            info.AddValue("beOpeningField", behindOpeningField);
            info.AddValue("isLastOpeningHigher", isLastOpeningHigher);
            info.AddValue("IsLastOpeningIsLower", IsLastOpeningIsLower);
            info.AddValue("openingPoly", openingPoly);
            info.AddValue("spacingStuds", spacingStuds);
            info.AddValue("openingGuid", openingGuid);
            info.AddValue("openingDistances", openingDistances);
            info.AddValue("additionalBeams", additionalBeams);
            info.AddValue("StudOffset", StudOffset);
        }
        
        /// <summary>
        /// Copies the values of this instance to the destination object.
        /// </summary>
        /// <param name="destination">Instance to copy the values to.</param>
        public virtual void CopyValuesTo(TimberGridField destination)
        {
            if (destination == null) { throw new BaseArgumentNullException("destination"); }
            // Copying onto itself is a no-op, so its lists are not rebuilt from themselves.
            if (destination == this) { return; }

            // ****** Don't forget to update clone method after adding new Data. It uses deep-clone.
            
            destination.isOpeningField = isOpeningField;
            destination.behindOpeningField = behindOpeningField;
            destination.IsLastOpeningIsLower = IsLastOpeningIsLower;
            destination.lowerOpeningWidth = lowerOpeningWidth;
            destination.openingWidth = openingWidth;
            destination.isLastOpeningHigher = isLastOpeningHigher;
            destination.minStudPosYUpper = minStudPosYUpper;
            destination.minStudPosYLower = minStudPosYLower;
            // New collections are created so that later edits to the copy's lists, polygon or
            // distances don't change the source.
            destination.spacingStuds = new BaseList<Double>(spacingStuds);
            destination.openingPoly = new Poly2(openingPoly);
            destination.openingGuid = openingGuid;
            destination.openingDistances = new OpeningDistance(openingDistances);
            destination.additionalBeams = new BaseList<Guid>(additionalBeams);
            destination.StudOffset = StudOffset;
        }

        /// <summary>
        /// Copies the values of the given source object to this instance.
        /// </summary>
        /// <param name="source">Instance to copy the values from.</param>
        public virtual void CopyValuesFrom(TimberGridField source)
        {
            if (source == null) { throw new BaseArgumentNullException("source"); }
            if (source == this) { return; }

            // Delegates to CopyValuesTo so that the copy rules live in one place.
            source.CopyValuesTo(this);
        }

        /// <summary>
        /// Creates a clone of this instance.
        /// </summary>
        public override Object Clone()
        {
            // Goes through the copy constructor, so the clone gets the base copy plus exactly what
            // CopyValuesTo copies.
            return new TimberGridField(this);
        }
        #region TimberGrid


        /// <summary>
        /// Set 'true' if the field it is an OpeningField.
        /// </summary>
        internal Boolean IsOpeningField { get { return isOpeningField; } set { isOpeningField = value; } }

        /// <summary>
        /// Set 'true' if the field is located behind an OpeningField.
        /// </summary>
        internal Boolean BehindOpeningField { get { return behindOpeningField; } set { behindOpeningField = value; } }

        /// <summary>
        /// Set 'true' is the last Opening is higher then it should be.
        /// </summary>
        internal Boolean IsLastOpeningHigher { get { return isLastOpeningHigher; } set { isLastOpeningHigher = value; } }

        /// <summary>
        /// Gets or sets the opening width from the upper field.
        /// </summary>
        internal Double UpperOpeningWidth { get { return openingWidth; } set { openingWidth = value; } }

        /// <summary>
        /// Gets or sets the opening width from the lower field.
        /// </summary>
        internal Double LowerOpeningWidth { get { return lowerOpeningWidth; } set { lowerOpeningWidth = value; } }

        /// <summary>
        /// Gets or sets the position offset of the lower stud.
        /// </summary>
        internal Double MinStudPosYUpper { get { return minStudPosYUpper; } set { minStudPosYUpper = value; } }

        /// <summary>
        /// Gets or sets the position offset of the upper stud.
        /// </summary>
        internal Double MinStudPosYLower { get { return minStudPosYLower; } set { minStudPosYLower = value; } }

        /// <summary>
        /// Gets the spacing of the studs.
        /// </summary>
        internal BaseList<Double> SpacingStuds { get { return spacingStuds; } set { spacingStuds = value; } }

        /// <summary>
        /// Gets the guids of additional beams.
        /// </summary>
        public BaseList<Guid> AdditionalBeams { get { return additionalBeams; } set { additionalBeams = value; } }

        /// <summary>
        /// Gets or sets the opening poly.
        /// </summary>
        public Poly2 OpeningPoly { get { return openingPoly; } set { openingPoly = value; } }

        /// <summary>
        /// Gets or sets the opening distances.
        /// </summary>
        public OpeningDistance OpeningDistances { get { return openingDistances; } set { openingDistances = value; } }

        /// <summary>
        /// Gets or sets the guid of the opening.
        /// </summary>
        public Guid OpeningGuid { get { return openingGuid; } set { openingGuid = value; } }
        
        /// <summary>
        /// Gets and sets whether the field is to be removed.
        /// </summary>
        public bool ToBeRemoved { get; set; }

        /// <summary>
        /// Gets and sets the correct stud offset.
        /// </summary>
        internal double StudOffset { get; set; }
        #endregion

        /// <summary>
        /// Serialized under the key "IsLastOpeningIsLower". It can be set only from inside this
        /// assembly.
        /// </summary>
        public bool IsLastOpeningIsLower { get; internal set; }
    }
}
