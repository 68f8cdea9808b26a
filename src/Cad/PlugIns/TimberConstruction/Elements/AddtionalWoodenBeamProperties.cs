/*
 * Holds the editable and serialised settings of an additional timber beam: line properties, a
 * texture transform, its contour and centre line, and where it sits in the first row of a timber
 * grid. The copy constructor, Clone and CopyValuesTo all go through OnCopyValuesTo, which writes
 * into the destination's existing objects. GetObjectData writes the same keys that the
 * deserialization constructor reads. UpdateGridPosition turns the centre line into the wall's
 * local frame and finds the grid field that holds its midpoint. It then keeps the stored left and
 * right distances to that field's timber edges and rebuilds the contour, clipped to the field
 * polygon.
 */
using System;
using System.Runtime.Serialization;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;
using Cad.CyUtil;
using Cad.CyUtil.Attributes;
using Cad.PlugIns.TimberConstruction.Grid;

namespace Cad.PlugIns.TimberConstruction.Elements
{
    [Serializable]
    public class AddtionalWoodenBeamProperties : BaseWoodenBeamProperties
    {
        private LineProperties lineProps;
        private Transform3D texTransform;
        /// <summary>
        /// Distances from the beam's ends to the left and right timber edges of its grid field, and
        /// that field's index in the first grid row. TimberAdditionalBeam.CenterLinePosition sets
        /// them and UpdateGridPosition compares against them.
        /// </summary>
        private double distanceLeft;
        private double distanceRight;
        private int gridIndex;
        /// <summary>
        /// Each constructor adds the current texTransform here once, after texTransform has been
        /// set.
        /// </summary>
        readonly Transform3DList transforms = new Transform3DList(1);
        /// <summary>
        /// Outside deserialization, contour and centre line keep their instances; copies and grid
        /// updates overwrite their contents with CopyValuesFrom instead of replacing them.
        /// </summary>
        readonly Poly3 contour = new Poly3();
        readonly Line3 centerLine = new Line3();

        public AddtionalWoodenBeamProperties(bool createDefaultMaterials) : base(typeof(TimberAdditionalBeam), TimberFramePartType.AdditionalBeam, createDefaultMaterials)
        {
            // A new beam starts with a 0.06 by 0.06 section and freshly created line properties
            // and texture transform.
            Height = 0.06;
            Depth = 0.06;
            lineProps = new LineProperties();
            texTransform = new Transform3D();
            transforms.Add(texTransform);
        }

        private AddtionalWoodenBeamProperties(AddtionalWoodenBeamProperties source) : base(source)
        {
            // Line properties and texture transform are copied, not shared, so editing the clone
            // leaves the source untouched; contour, centre line, distances and field index follow.
            lineProps = new LineProperties(source.lineProps);
            texTransform = new Transform3D(source.texTransform);
            transforms.Add(texTransform);
            // This must run after lineProps and texTransform exist, because OnCopyValuesTo copies
            // into the destination's objects instead of assigning new ones.
            source.OnCopyValuesTo(this);
        }

        public AddtionalWoodenBeamProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // If an entry fails to read, the catch creates line properties only if none were read
            // and always replaces the texture transform. Fields not yet reached keep their initial
            // values: empty contour and centre line, zero distances and grid index 0.
            try
            {
                lineProps = (LineProperties)info.GetValue("LineProps", typeof(LineProperties));
                texTransform = (Transform3D)info.GetValue("texTransform", typeof(Transform3D));
                contour = info.GetValue("contour", typeof(Poly3)) as Poly3;
                centerLine = info.GetValue("centerLine", typeof(Line3)) as Line3;
                distanceLeft = info.GetDouble("distanceLeft");
                distanceRight = info.GetDouble("distanceRight");
                gridIndex = info.GetInt32("gridIndex");
            }
            catch
            {
                if (lineProps == null)
                {
                    lineProps = new LineProperties();
                }
                texTransform = new Transform3D();
            }
            finally
            {
                // Runs on success and on failure, so transforms holds whichever texture transform
                // ends up in use.
                transforms.Add(texTransform);
            }
        }

        [AssignableProperty(typeof(ResourceHelper), "strContourLineProps", AssignablePropertyType.Simple)]
        public LineProperties LineProps
        {
            get { return lineProps; }
            set { lineProps = value; }
        }

        [AssignableProperty(typeof(ResourceHelper), "strTextureTransform", AssignablePropertyType.Matrix)]
        public Transform3D TextureTransform
        {
            get { return texTransform; }
            set { texTransform = value; }
        }

        internal int GridIndex
        {
            get { return gridIndex; }
            set { gridIndex = value; }
        }

        internal double DistanceRight
        {
            get { return distanceRight; }
            set { distanceRight = value; }
        }

        internal double DistanceLeft
        {
            get { return distanceLeft; }
            set { distanceLeft = value; }
        }

        /// <summary>
        /// There is only a getter; callers change the line in place, and the grid code swaps its
        /// points so p1 has the smaller x.
        /// </summary>
        internal Line3 CenterLine
        {
            get { return centerLine; }
        }

        public Poly3 Contour
        {
            get { return contour; }
        }

        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            // No pages are added here. Listeners get the adding and then the added event with the
            // same arguments, and the method always reports success.
            AddDialogPagesEventArgs eventArgs = new AddDialogPagesEventArgs(args);
            FireAddingDialogPages(eventArgs);
            FireAddedDialogPages(eventArgs);
            return true;
        }

        public override object Clone()
        {
            return new AddtionalWoodenBeamProperties(this);
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            // A null destination throws, copying onto itself does nothing, and a destination of
            // another type fails at the cast below.
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }

            if (destination == this)
            {
                return;
            }

            AddtionalWoodenBeamProperties properties = (AddtionalWoodenBeamProperties)destination;
            if (properties == null)
            {
                throw new BaseArgumentException("Parameter has not type 'BaseSupportProperties'.", "destination");
            }

            // This type's fields are copied before the base values.
            OnCopyValuesTo(properties);
            base.CopyValuesTo(destination);
        }

        private void OnCopyValuesTo(AddtionalWoodenBeamProperties destination)
        {
            // Writes into the destination's existing objects, so references already held to its
            // contour or centre line stay valid.
            lineProps.CopyValuesTo(destination.lineProps);
            texTransform.CopyValuesTo(destination.texTransform);
            destination.contour.CopyValuesFrom(this.contour);
            destination.centerLine.CopyValuesFrom(this.centerLine);
            destination.distanceLeft = distanceLeft;
            destination.distanceRight = distanceRight;
            destination.gridIndex = gridIndex;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Key names here must match the ones the deserialization constructor reads.
            base.GetObjectData(info, context);
            info.AddValue("LineProps", lineProps);
            info.AddValue("texTransform", texTransform);
            info.AddValue("contour", contour);
            info.AddValue("centerLine", centerLine);
            info.AddValue("distanceLeft", distanceLeft);
            info.AddValue("distanceRight", distanceRight);
            info.AddValue("gridIndex", gridIndex);
        }

        /// <summary>
        /// Returns false when the beam's midpoint now lies in a field other than GridIndex, or when
        /// the rebuilt outline does not overlap that field's polygon; in both cases the contour is
        /// left unchanged. Returns true when no field holds the midpoint, when the stored distances
        /// already match, or after the contour is rebuilt.
        /// </summary>
        public bool UpdateGridPosition(BaseWall wall, SimpleGrid timberFieldGrid)
        {
            TimberConstructionProperties timberProperties = wall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;

            Line3 localWallLine = new Line3(wall.CenterLine);
            // Swapping changes the stored centre line itself so that p1 has the smaller x, which
            // the left and right distances below rely on.
            if (centerLine.p1.x > centerLine.p2.x)
            {
                centerLine.SwapPoints();
            }
            Line3 localBeamLine = new Line3(centerLine);
            // Both lines are turned about the wall start by the beam's angle, and the beam is
            // shifted by the wall start, before its x values are compared with the grid field
            // positions.
            localWallLine.Rotate(localWallLine.p1, Vector3.unitZ, centerLine.Angle);
            localBeamLine.Rotate(localWallLine.p1, Vector3.unitZ, centerLine.Angle);
            localBeamLine.Translate(-localWallLine.p1.x, -localWallLine.p1.z, 0);
            Vector3 collinearPoint = localBeamLine.CreateCollinearPoint(localBeamLine.Length / 2);

            double perpendicularJointOffset = timberProperties.GetWoodDimension(TimberFramePartType.PerpendicularJoint, true);

            for (int fieldIndex = 0; fieldIndex < timberFieldGrid.Rows[0].GridFields.Count; fieldIndex++)
            {
                BaseGridField field = timberFieldGrid.Rows[0].GridFields[fieldIndex];
                TimberGridField gridField = (TimberGridField)field;
                // A field's timber span runs from its gross left edge plus the perpendicular joint
                // dimension to its centre plus half its net width. For example, centre 2.0, gross
                // width 1.0, width 0.9 and offset 0.06 give 1.56 to 2.45, and the 0.00001
                // tolerance also accepts a midpoint on either edge.
                double gridFieldTimberPosLeft = field.Center.x - field.GrossWidth / 2 + perpendicularJointOffset;
                double gridFieldTimberPosRight = field.Center.x + field.Width / 2;

                if (collinearPoint.x >= gridFieldTimberPosLeft - 0.00001 && collinearPoint.x <= gridFieldTimberPosRight + 0.00001)
                {
                    if (fieldIndex != gridIndex)
                    {
                        return false;
                    }

                    // With beam ends at 1.7 and 2.3 in that span, the new distances are 0.14 and
                    // 0.15. The deltas show how far these drift from the stored distances once the
                    // field has moved.
                    double newDistanceLeft = localBeamLine.p1.x - gridFieldTimberPosLeft;
                    double newDistanceRight = gridFieldTimberPosRight - localBeamLine.p2.x;
                    double deltaLeft = newDistanceLeft - distanceLeft;
                    double deltaRight = newDistanceRight - distanceRight;
                    // Nothing changed within 0.00001, so the loop stops and the contour is kept as
                    // it is.
                    if (Math.Abs(deltaRight) < 0.00001 && Math.Abs(deltaLeft) < 0.00001)
                    {
                        break;
                    }

                    // Only a nearly level beam is stretched or shortened so its ends keep the
                    // stored distances; a sloped beam keeps its length and only its outline is
                    // rebuilt.
                    if (Math.Abs(centerLine.Slope) < 0.00001)
                    {
                        localBeamLine.p1.x -= deltaLeft;
                        localBeamLine.p2.x += deltaRight;
                    }

                    double beamHeight = timberProperties.GetWoodDimension(TimberFramePartType.AdditionalBeam, true);
                    // The rectangle spans the beam's length in x and the section height in z,
                    // offset in y by half the section width from the centre line.
                    Poly3 beamOutline = new Poly3();
                    // The stretched beam line, shifted back so the outline below is turned like the
                    // wall about its start.
                    Line3 rotatedCenterLine = new Line3(localBeamLine);
                    rotatedCenterLine.Translate(localWallLine.p1.x, localWallLine.p1.z, 0);
                    double beamWidth = timberProperties.GetWoodDimension(TimberFramePartType.AdditionalBeam, false);
                    beamOutline.Points.Add(new Vector3(rotatedCenterLine.p1.x, rotatedCenterLine.p1.y - beamWidth / 2, rotatedCenterLine.p1.z - beamHeight / 2));
                    beamOutline.Points.Add(new Vector3(rotatedCenterLine.p2.x, rotatedCenterLine.p1.y - beamWidth / 2, rotatedCenterLine.p1.z - beamHeight / 2));
                    beamOutline.Points.Add(new Vector3(rotatedCenterLine.p2.x, rotatedCenterLine.p1.y - beamWidth / 2, rotatedCenterLine.p1.z + beamHeight / 2));
                    beamOutline.Points.Add(new Vector3(rotatedCenterLine.p1.x, rotatedCenterLine.p1.y - beamWidth / 2, rotatedCenterLine.p1.z + beamHeight / 2));
                    beamOutline.Closed = true;
                    // The outline's y is saved so it can be put back after the 2D round trip.
                    double outlineY = beamOutline.Points[0].y;

                    beamOutline.Translate(-localWallLine.p1.x, -localWallLine.p1.z, 0);
                    // A quarter turn about x brings the rectangle into a plane where dropping z
                    // gives a 2D polygon that can be compared with the field polygon.
                    beamOutline.Rotate(new Vector3(0, 0, 0), new Vector3(1, 0, 0), Math.PI / 2);
                    Poly2 outline2D = new Poly2(beamOutline, Util.AxisType.Z);
                    // Only the first piece of the intersection becomes the new outline.
                    Poly2List clippedOutlines = Poly2Clipper.Clip(Poly2Clipper.OperationType.Intersection, outline2D, field.FieldPoly);
                    if (clippedOutlines == null || clippedOutlines.Count == 0)
                    {
                        return false;
                    }

                    outline2D.CopyValuesFrom(clippedOutlines[0]);
                    beamOutline = new Poly3(outline2D);
                    // Undoes the quarter turn, shifts by the wall start x and the saved y, and
                    // then turns by the negative beam angle before the result is stored as the
                    // contour.
                    beamOutline.Rotate(new Vector3(0, 0, 0), new Vector3(1, 0, 0), -Math.PI / 2);
                    beamOutline.Translate(localWallLine.p1.x, outlineY, 0);
                    beamOutline.Rotate(localWallLine.p1, Vector3.unitZ, -centerLine.Angle);
                    contour.CopyValuesFrom(beamOutline);
                }
            }

            return true;
        }
    }
}
