/*
 * Represents an additional timber beam inside a wall, built from a contour and centre line kept in
 * its AddtionalWoodenBeamProperties. On creation it copies those into the properties, registers
 * itself with the grid field that holds its midpoint and records its distances to that field's
 * edges. It then sweeps the contour into a solid. Edits to the parent wall's properties recompute
 * the wall's timber construction. Removing the beam sets BlockChanges on that construction, which
 * also changes what Exclude reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyCore.Grids;
using Cad.CyGUI.Base;
using Cad.CyMath;
using Cad.CyMath.Geo3D;
using Cad.CySolid;
using Cad.CyUtil;
using Cad.PlugIns.TimberConstruction.Resources;
using Util = Cad.CyMath.Util;
using Cad.PlugIns.TimberConstruction.Grid;

namespace Cad.PlugIns.TimberConstruction.Elements
{
    [Serializable]
    public class TimberAdditionalBeam : BaseWoodenBeam
    {
        public TimberAdditionalBeam(Document doc, AddtionalWoodenBeamProperties beamProperties, Transform3D transform3D, BaseWall baseWall, Poly3 contour, Line3 centerline) :
            base(doc, beamProperties, transform3D, baseWall)
        {
            // The centre line must be copied before CenterLinePosition reads it, and the contour
            // before ConstructSolidGeometry sweeps it.
            var beamProps = AdditionalBeamProps;
            beamProps.CenterLine.CopyValuesFrom(centerline);
            beamProps.Contour.CopyValuesFrom(contour);

            TimberConstructionProperties timberProperties = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
            CenterLinePosition(baseWall, timberProperties.TimberFieldGrid);
            ConstructSolidGeometry();
        }

        /// <summary>
        /// Uses the same local wall frame as AddtionalWoodenBeamProperties.UpdateGridPosition, but
        /// does not check a stored field. It adds this beam's Guid to every first-row field whose
        /// timber span holds the midpoint and records distances rounded to six decimals plus the
        /// field index. If the midpoint lies within tolerance of two fields, the later field's
        /// values remain.
        /// </summary>
        internal void CenterLinePosition(BaseWall baseWall, SimpleGrid timberFieldGrid)
        {
            TimberConstructionProperties baseWallTimberProperties = baseWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;
            AddtionalWoodenBeamProperties beamProps = AdditionalBeamProps;

            Line3 localWallLine = new Line3(baseWall.CenterLine);
            // Swapping changes the stored centre line so that p1 has the smaller x, which the left
            // and right distances rely on.
            if (beamProps.CenterLine.p1.x > beamProps.CenterLine.p2.x)
            {
                beamProps.CenterLine.SwapPoints();
            }
            Line3 localBeamLine = new Line3(beamProps.CenterLine);
            localWallLine.Rotate(localWallLine.p1, Vector3.unitZ, beamProps.CenterLine.Angle);
            localBeamLine.Rotate(localWallLine.p1, Vector3.unitZ, beamProps.CenterLine.Angle);
            localBeamLine.Translate(-localWallLine.p1.x, -localWallLine.p1.z, 0);
            Vector3 collinearPoint = localBeamLine.CreateCollinearPoint(localBeamLine.Length / 2);

            // Calculate the alignment offset of the wall frame.
            double perpendicularJointOffset = baseWallTimberProperties.GetWoodDimension(TimberFramePartType.PerpendicularJoint, true);

            for (int fieldIndex = 0; fieldIndex < timberFieldGrid.Rows[0].GridFields.Count; fieldIndex++)
            {
                BaseGridField field = timberFieldGrid.Rows[0].GridFields[fieldIndex];
                TimberGridField gridfield = (TimberGridField)field;
                double gridFieldTimberPosLeft = field.Center.x - field.GrossWidth / 2 + perpendicularJointOffset;
                double gridFieldTimberPosRight = field.Center.x + field.Width / 2;

                if (collinearPoint.x >= gridFieldTimberPosLeft - 0.00001 && collinearPoint.x <= gridFieldTimberPosRight + 0.00001)
                {
                    gridfield.AdditionalBeams.Add(this.ObjectGuid);
                    // For a span of 1.56 to 2.45 and beam ends at 1.7 and 2.3, DistanceLeft
                    // becomes 0.14 and DistanceRight 0.15.
                    beamProps.DistanceLeft = Util.Round(localBeamLine.p1.x - gridFieldTimberPosLeft, 6);
                    beamProps.DistanceRight = Util.Round(gridFieldTimberPosRight - localBeamLine.p2.x, 6);
                    beamProps.GridIndex = fieldIndex;
                }
            }
        }

        public TimberAdditionalBeam(TimberAdditionalBeam source) : base(source)
        {
        }

        public TimberAdditionalBeam(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Null when the beam's properties hold no AddtionalWoodenBeamProperties, in which case
        /// ConstructSolidGeometry builds nothing.
        /// </summary>
        public Poly3 Contour
        { 
            get { return AdditionalBeamProps?.Contour; }
        }

        protected override Solid BuildSolid(bool hull)
        {
            return base.BuildSolid(hull);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Writes the contour under its own key in addition to the base data.
            info.AddValue("contour", this.Contour);
        }

        /// <summary>
        /// CloneUndo keeps the object's Guid, while Clone gives the copy a new one.
        /// </summary>
        public override object CloneUndo()
        {
            return new TimberAdditionalBeam(this);
        }

        public override object Clone()
        {
            return new TimberAdditionalBeam(this) { objectGuid = Guid.NewGuid() };
        }

        protected override void OnBaseObjectNotification(BaseObjectEventArgs eventArgs)
        {
            base.OnBaseObjectNotification(eventArgs);

            // Notifications that arrive while this object is updating are ignored.
            if (updatingObject)
            {
                return;
            }

            // Only an edit of the parent wall's properties, on a wall that carries timber
            // construction properties, leads to a recompute. Even then it runs only while the
            // construction is enabled and changes are not blocked.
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

            // When this beam is being removed, changes to the wall's timber construction are
            // blocked, which also turns this beam's Exclude to false.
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
                    return Strings.strAdditionalBeamSingular;
                case TypeNameCase.Plural:
                    return Strings.strAdditionalBeamPlural;
                case TypeNameCase.Genitive:
                    return Strings.strAdditionalBeamGenitive;
            }
            // Other cases fall back to the base name.
            return base.GetTypeName(nameCase);
        }

        /// <summary>
        /// Fills measureIntersectionLines with the edges of the beam's bottom and top rectangles,
        /// both placed by the beam transform. Matching corners are joined only when both rectangles
        /// have the same number of points, and without properties the list stays empty.
        /// </summary>
        private void BuildProfileGeometry()
        {
            measureIntersectionLines.Clear();

            BaseWoodenBeamProperties beamProps = BeamProps;
            if (beamProps == null)
            {
                return;
            }

            Poly3 beamBottom = Poly3.CreateShapeRectangular(beamProps.Width, beamProps.Depth, 0);
            beamBottom.Transform(transformation.Matrix);
            Poly3 beamTop = Poly3.CreateShapeRectangular(beamProps.Width, beamProps.Depth, beamProps.Height);
            beamTop.Transform(transformation.Matrix);

            measureIntersectionLines.AddRange(beamBottom.GetEdges());
            measureIntersectionLines.AddRange(beamTop.GetEdges());

            if (beamBottom.PointCount == beamTop.PointCount)
            {
                for (int i = 0; i < beamBottom.PointCount; i++)
                {
                    measureIntersectionLines.Add(new Line3(beamBottom.Points[i], beamTop.Points[i]));
                }
            }
        }

        /// <summary>
        /// Only posts get anchor points, the corners of the bottom and top rectangles. The other
        /// listed part types get none, and any unlisted type throws.
        /// </summary>
        private void BuildAnchorGeometry()
        {
            anchorPoints.Clear();

            BaseWoodenBeamProperties woodenBeamProps = BeamProps;
            if (woodenBeamProps == null)
            {
                return;
            }

            switch (woodenBeamProps.TimberFramePartType)
            {
                case TimberFramePartType.Post:
                    Poly3 beamBottom = Poly3.CreateShapeRectangular(woodenBeamProps.Width, woodenBeamProps.Depth, 0);
                    beamBottom.Transform(transformation.Matrix);
                    anchorPoints.AddRange(beamBottom.Points);

                    Poly3 beamTop = Poly3.CreateShapeRectangular(woodenBeamProps.Width, woodenBeamProps.Depth, woodenBeamProps.Height);
                    beamTop.Transform(transformation.Matrix);
                    anchorPoints.AddRange(beamTop.Points);
                    break;
                case TimberFramePartType.PerpendicularJoint:
                case TimberFramePartType.WindBracingFrame:
                case TimberFramePartType.ParallelJointVertical:
                case TimberFramePartType.WindBracingBoarding:
                case TimberFramePartType.ParallelJointHorizontal:
                case TimberFramePartType.AdditionalBeam:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void ConstructSolidGeometry()
        {
            // Without a contour the existing solids are kept.
            if (Contour == null)
            {
                return;
            }

            ClearSolidGeometry();
            Poly3 poly = new Poly3(Contour);
            Plane3 polyPlane = poly.GetPolygonPlane();
            polyPlane.CreateInverseMatrix();
            // Moves the world contour into the beam's local frame so that the sweep below runs
            // along the local z axis.
            poly.Transform(transformation.InverseMatrix);

            Solid beamSolid = new Solid();
            // Shifting down by half the width and then sweeping the full width centres the solid
            // on the contour plane. A width of 0.06 gives a solid from z -0.03 to 0.03.
            poly.Translate(0, 0, -BeamProps.Width / 2);
            beamSolid.Sweep(poly, new Vector3(0, 0, BeamProps.Width), 0, 0, 0);
            beamSolid.MaterialInfo = BeamProps.Material;
            this.solids.Add(beamSolid);
            // The solid is transformed back into world space after it has been added to solids.
            beamSolid.Transform(transformation.Matrix);
        }

        public override void OnReconstructSolidGeometry()
        {
            base.OnReconstructSolidGeometry();

            ConstructSolidGeometry();
        }

        public override bool IsMutableBy(Modifications modification)
        {
            // Only normal edits may modify this beam.
            return modification == Modifications.NormalEdit;
        }

        internal AddtionalWoodenBeamProperties AdditionalBeamProps
        {
            // The lookup runs on each access, so it returns null whenever no properties of that
            // type are present.
            get { return Properties.GetTypedObject(typeof(AddtionalWoodenBeamProperties)) as AddtionalWoodenBeamProperties; }
        }

        public override bool Exclude
        {
            // True when the beam has no wall parent. Otherwise it is true only when the wall has
            // timber construction properties and changes are not blocked, so setting BlockChanges
            // on removal turns it to false.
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
