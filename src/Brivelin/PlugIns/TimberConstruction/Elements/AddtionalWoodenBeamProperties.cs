using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore;
using Brivelin.CyCore.Grids;
using Brivelin.CyCore.TimberConstruction.Grid;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.Drawing;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo2D;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Attributes;
using Brivelin.CyUtil.Diagnostics;
using Brivelin.PlugIns.TimberConstruction.Grid;
using Brivelin.PlugIns.TimberConstruction.Properties;
using Brivelin.PlugIns.TimberConstruction.Resources;

namespace Brivelin.PlugIns.TimberConstruction.Elements
{
    /// <summary>
    /// The addtional beam properties.
    /// </summary>
    [Serializable]
    public class AddtionalWoodenBeamProperties : BaseWoodenBeamProperties
    {
        #region fields

        private LineProperties mLineProps;
        private Transform3D mTextureTransform;
        private double mDistanceLeft;
        private double mDistanceRight;
        private int mGridIndex;

        /// <summary>
        /// Holds exactly the texture transform, so it must be refilled in every constructor path.
        /// </summary>
        private readonly Transform3DList mTransform3Ds = new Transform3DList(1);
        private readonly Poly3 mContour = new Poly3();
        private readonly Line3 mCenterLine = new Line3();

        #endregion

        #region construction
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AddtionalWoodenBeamProperties" /> class.
        /// </summary>
        /// <param name="createDefaultMaterials">if set to <c>true</c> default materials will be created.</param>
        public AddtionalWoodenBeamProperties(bool createDefaultMaterials)
            : base(typeof(TimberAdditionalBeam), Brivelin.CyAEC.Elements.TimberConstruction.TimberFramePartType.Nogging, createDefaultMaterials)
        {
            // The default cross section is 0.06 by 0.06 in model units.
            Height = 0.06;
            Depth = 0.06;

            mLineProps = new LineProperties();
            mTextureTransform = new Transform3D();
            mTransform3Ds.Add(mTextureTransform);
        }

        private AddtionalWoodenBeamProperties(AddtionalWoodenBeamProperties source)
            : base(source)
        {
            // Line and texture settings are deep copied so the clone does not share them with the
            // source; contour, center line, distances and grid index follow.
            mLineProps = new LineProperties(source.mLineProps);
            mTextureTransform = new Transform3D(source.mTextureTransform);
            mTransform3Ds.Add(mTextureTransform);
            source.CopyValuesLocal(this);
        }

        #endregion

        #region ISerializable interface
        /// <summary>
        /// Initializes a new instance of the <see cref="AddtionalWoodenBeamProperties"/> class.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Stream context.</param>
        public AddtionalWoodenBeamProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // If any value is missing in older data, the values read after it keep their defaults.
            try
            {
                mLineProps = (LineProperties)info.GetValue("LineProps", typeof(LineProperties));
                mTextureTransform = (Transform3D)info.GetValue("texTransform", typeof(Transform3D));

                //Pentagon object contour data
                mContour = info.GetValue("contour", typeof(Poly3)) as Poly3;
                mCenterLine = info.GetValue("centerLine", typeof(Line3)) as Line3;

                mDistanceLeft = info.GetDouble("distanceLeft");
                mDistanceRight = info.GetDouble("distanceRight");

                mGridIndex = info.GetInt32("gridIndex");

            }
            catch
            {
                // Line settings and texture transform read before the failure are kept; only
                // missing ones are created new.
                if (mLineProps == null) mLineProps = new LineProperties();
                if (mTextureTransform == null) mTextureTransform = new Transform3D();
            }
            finally
            {
                // Runs in every case so the transform list always holds the current texture
                // transform.
                mTransform3Ds.Add(mTextureTransform);
            }
        }

        /// <summary>
        /// Writes the serialization data of this object.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Stream context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys written here must match the keys read in the deserialization constructor.
            base.GetObjectData(info, context);
            info.AddValue("LineProps", mLineProps);
            info.AddValue("texTransform", mTextureTransform);
            info.AddValue("contour", mContour);
            info.AddValue("centerLine", mCenterLine);
            info.AddValue("distanceLeft", mDistanceLeft);
            info.AddValue("distanceRight", mDistanceRight);
            info.AddValue("gridIndex", mGridIndex);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets properties to display the outlines of nogging beams.
        /// </summary>
        [AssignableProperty(typeof(ResourceHelper), "strContourLineProps", AssignablePropertyType.General)]
        public LineProperties LineProps
        {
            get { return mLineProps; }
            set { mLineProps = value; }
        }


        /// <summary>
        /// Gets or sets the top transfrom of the given pentagon lines.
        /// </summary>
        /// <value>The top transform.</value>
        [AssignableProperty(typeof(ResourceHelper), "strTextureTransform", AssignablePropertyType.Page)]
        public Transform3D TextureTransform
        {
            get { return mTextureTransform; }
            set { mTextureTransform = value; }
        }

        /// <summary>
        /// Index of the grid field in the first grid row that the board belongs to.
        /// </summary>
        internal int GridIndex
        {
            get { return mGridIndex; }
            set { mGridIndex = value; }
        }

        /// <summary>
        /// Saved gap between the end of the board and the right edge of its field; used to detect
        /// field resizing.
        /// </summary>
        internal double DistanceRight
        {
            get { return mDistanceRight; }
            set { mDistanceRight = value; }
        }

        /// <summary>
        /// Saved gap between the start of the board and the usable left edge of its field.
        /// </summary>
        internal double DistanceLeft
        {
            get { return mDistanceLeft; }
            set { mDistanceLeft = value; }
        }

        /// <summary>
        /// Real centerline of nogging beam
        /// </summary>
        internal Line3 CenterLine { get { return mCenterLine; } }

        /// <summary>
        /// Real contour of nogging beam
        /// </summary>
        public Poly3 Contour
        {
            get { return mContour; }
        }

        #endregion
        #region overrides

        #region dialog pages

        /// <summary>
        /// Add all dialog pages to the CyDialogPageArgs container.
        /// </summary>
        /// <param name="args">CyDialogPageArgs container.</param>
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            AddDialogPagesEventArgs addArgs = new AddDialogPagesEventArgs(args);
            // No own page is added; only the adding and added events are raised so listeners can
            // add pages.
            FireAddingDialogPages(addArgs);

            FireAddedDialogPages(addArgs);
            return true;
        }

        #endregion

        /// <summary>
        /// Creates an object that is a copy of the current <see cref="Object"/> instance.
        /// </summary>
        public override object Clone()
        {
            return new AddtionalWoodenBeamProperties(this);
        }

        /// <summary>
        /// Copy all property values to the specified destination object.
        /// </summary>
        /// <param name="destination">The destination object <see cref="AddtionalWoodenBeamProperties"/> copy to.</param>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null) throw new BaseArgumentNullException("destination");
            if (ReferenceEquals(destination, this)) return;

            // The cast throws on a wrong type, so the following null check only guards against
            // null.
            AddtionalWoodenBeamProperties dest = (AddtionalWoodenBeamProperties)destination;
            if (dest == null) throw new BaseArgumentException("Parameter has not type 'BaseSupportProperties'.", "destination");

            // Local values are copied before the base values.
            CopyValuesLocal(dest);

            base.CopyValuesTo(destination);
            // Remarks for CopyValues():
            // If you expand the object with additional properties you must 
            // reload all dialog pages and have to call the bypass method 
            // BypassAllDialogPages of the active page in the certain OnLoad method!
        }

        /// <summary>
        /// Copy all property values to the specified destination object.
        /// </summary>
        /// <param name="destination">The destination object copy to.</param>
        private void CopyValuesLocal(AddtionalWoodenBeamProperties destination)
        {
            // Values are copied into the existing destination objects, so the destination keeps
            // its own instances.
            mLineProps.CopyValuesTo(destination.mLineProps);
            mTextureTransform.CopyValuesTo(destination.mTextureTransform);

            //pentagon contour
            destination.mContour.CopyValuesFrom(mContour);
            destination.mCenterLine.CopyValuesFrom(mCenterLine);

            destination.mDistanceLeft = mDistanceLeft;
            destination.mDistanceRight = mDistanceRight;
            destination.mGridIndex = mGridIndex;
        }

        #endregion

        #region methods

        /// <summary>
        /// Adjusts the wooden board according to the grid
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="timberFieldGrid"></param>
        public bool UpdateGridPosition(BaseWall wall, SimpleGrid timberFieldGrid)
        {
            // Assumes the wall has timber construction properties; without them the dimension
            // lookups below fail.
            var timberConstructionProps = wall.Properties.GetTypedObject(typeof (TimberConstructionProperties)) as TimberConstructionProperties;

            //
            // Determine left and right point on baseline of wall
            //
            var wallUnrotatedCenterLine = new Line3(wall.CenterLine);

            // The points are ordered by x so p1 is always the left end for the distance math.
            if (mCenterLine.p1.x > mCenterLine.p2.x)
                mCenterLine.SwapPoints();

            Line3 unrotatedCenterLine = new Line3(mCenterLine);

            // Unrotate wall center line into x-z-plane
            wallUnrotatedCenterLine.Rotate(wallUnrotatedCenterLine.p1, Vector3.unitZ, mCenterLine.Angle);

            // Unrotate stud to match x-value of wall
            unrotatedCenterLine.Rotate(wallUnrotatedCenterLine.p1, Vector3.unitZ, mCenterLine.Angle);
            // Shifts the board so that distances are measured from the start of the wall.
            unrotatedCenterLine.Translate(-wallUnrotatedCenterLine.p1.x, -wallUnrotatedCenterLine.p1.z, 0);

            // The middle of the board decides which field it belongs to.
            Vector3 collinearPoint = unrotatedCenterLine.CreateCollinearPoint(unrotatedCenterLine.Length / 2);


            // Width of the boarding at the left edge of a field; the usable interval starts after
            // it.
            double boardingWidth = timberConstructionProps.GetWoodDimension(TimberFramePartType.VirtualBoarding, true);


            // Only the first grid row is searched.
            for (int i = 0; i < timberFieldGrid.Rows[0].GridFields.Count; i++)
            {
                BaseGridField field = timberFieldGrid.Rows[0].GridFields[i];

                var gridField = (TimberGridField)field;

                // Example: a field centered at 1.0 with gross width 0.8 and boarding width 0.02
                // starts its usable range at 0.62.
                double leftInterval = field.Center.x - field.GrossWidth / 2 + boardingWidth;
                double rightInterval = field.Center.x + field.GrossWidth / 2;

                // A tolerance of 0.00001 keeps a board lying exactly on a field edge inside the
                // field.
                if (collinearPoint.x >= leftInterval - 0.00001 && collinearPoint.x <= rightInterval + 0.00001)
                {
                    // A board that falls in a different field than saved is not moved.
                    if (i != mGridIndex)
                        return false;

                    double newDistanceLeft = unrotatedCenterLine.p1.x - leftInterval;
                    double newDistanceRight = rightInterval - unrotatedCenterLine.p2.x;

                    double deltaLeft = newDistanceLeft - mDistanceLeft;
                    double deltaRight = newDistanceRight - mDistanceRight;

                    // Unchanged distances mean the field did not change, so the contour is left as
                    // is.
                    if (Math.Abs(deltaRight) < 0.00001 && Math.Abs(deltaLeft) < 0.00001)
                        break;

                    //diagonal boards not important
                    if (Math.Abs(mCenterLine.Slope) < 0.00001)
                    {
                        unrotatedCenterLine.p1.x -= deltaLeft;
                        unrotatedCenterLine.p2.x += deltaRight;
                    }

                    //
                    // Apply new orign to stud contour
                    //
                    double contourThickness = timberConstructionProps.GetWoodDimension(TimberFramePartType.Nogging, true);

                    var contour = new Poly3();

                    var unrotatedContourCenterLine = new Line3(unrotatedCenterLine);
                    unrotatedContourCenterLine.Translate(wallUnrotatedCenterLine.p1.x, wallUnrotatedCenterLine.p1.z, 0);

                    double height = timberConstructionProps.GetWoodDimension(TimberFramePartType.Nogging, false);

                    contour.Points.Add(new Vector3(unrotatedContourCenterLine.p1.x, unrotatedContourCenterLine.p1.y - height / 2, unrotatedContourCenterLine.p1.z - contourThickness / 2));
                    contour.Points.Add(new Vector3(unrotatedContourCenterLine.p2.x, unrotatedContourCenterLine.p1.y - height / 2, unrotatedContourCenterLine.p1.z - contourThickness / 2));
                    contour.Points.Add(new Vector3(unrotatedContourCenterLine.p2.x, unrotatedContourCenterLine.p1.y - height / 2, unrotatedContourCenterLine.p1.z + contourThickness / 2));
                    contour.Points.Add(new Vector3(unrotatedContourCenterLine.p1.x, unrotatedContourCenterLine.p1.y - height / 2, unrotatedContourCenterLine.p1.z + contourThickness / 2));
                    contour.Closed = true;

                    // Keeps the height of the contour so it can be put back after the 2D clipping.
                    double contourLevel = contour.Points[0].y;

                    //
                    // Remove stud that is clipped
                    //

                    // translate long into wall coordinates
                    contour.Translate(-wallUnrotatedCenterLine.p1.x, -wallUnrotatedCenterLine.p1.z, 0);
                    // The contour is turned into the wall plane so it can be clipped against the
                    // field polygon in 2D.
                    contour.Rotate(new Vector3(0, 0, 0), new Vector3(1, 0, 0), Math.PI / 2);

                    var outline2D = new Poly2(contour, CyMath.Util.AxisType.Z);
                    Poly2List clippedOutlines = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, outline2D, field.FieldPoly);

                    // A board with no overlap with its field is rejected without changing the
                    // stored contour.
                    if (clippedOutlines == null || clippedOutlines.Count == 0)
                        return false;

                    // Only the first clipped piece is kept when the clip splits the board.
                    outline2D.CopyValuesFrom(clippedOutlines[0]);

                    contour = new Poly3(outline2D);
                    contour.Rotate(new Vector3(0, 0, 0), new Vector3(1, 0, 0), -Math.PI / 2);

                    // Reverses the earlier translation and rotation to bring the clipped contour
                    // back into model space.
                    contour.Translate(wallUnrotatedCenterLine.p1.x, contourLevel, 0);
                    contour.Rotate(wallUnrotatedCenterLine.p1, Vector3.unitZ, -mCenterLine.Angle);

                    //
                    // Apply to current object
                    //
                    mContour.CopyValuesFrom(contour);
                }

            }

            return true;
        }

        #endregion
    }


}
