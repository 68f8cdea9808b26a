// Stands in for the host's timber base types: beam part types, the properties of a wooden beam and how a plate is trimmed.
using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyMath;

namespace Cad.CyAEC.Elements.TimberConstruction
{
    // Parts of a timber frame. Names of one value are the same kind of beam: studs (standing, the default subtype), sill
    // plates, bottom plates, top plates, noggings and lintels (lying along the wall); the others are parts of added beams.
    // The program sizes the studs of the front view by Noggings, and the plate that studs above an opening and the field
    // measures stop under by SolePlate and Rafter: that is the top plate.
    public enum TimberFramePartType
    {
        StudBeam = 0, Stud = 0, StudX = 0, StudY = 0, CommonStud = 0, EndStud = 0, CornerPost = 0, TrussBlock = 0, Header = 0, Noggings = 0,
        SillBeam = 1, SillPlate = 1, HorizontalMember = 1, SillWallPlate = 1, Sill = 1, BOTTOM_SILL = 1,
        BottomBeam = 2, BottomPlate = 2, LinearFrame = 2,
        TopBeam = 3, TopPlate = 3, ConnectingPiece = 3, SideWallPlate = 3, SolePlate = 3, Rafter = 3,
        NoggingBeam = 4, Nogging = 4, GableEndStud = 4,
        ReplacementBeam = 5, Lintel = 5,
        AdditionalBeam = 6, Additional = 6,
        Post = 7, PerpendicularJoint = 8, ParallelJointVertical = 9, ParallelJointHorizontal = 10, WindBracingFrame = 11,
        WindBracingBoarding = 12, HorizontalBracingPrefab = 13, LathBatten = 14, RoomBox = 16
    }

    // Subtypes of the timber construction properties registered for walls.
    public static class TimberConstructionType
    {
        public const int Exterior = (int)BaseProperties.BaseObjectSubTypeList.Wall;
        public const int Interior = 10;
        public const int MonolithicCeiling = 11;
        public const int TimberFrameWallFillingElement = 12;
        public const int TimberFrameWall = 13;
    }

    // Order in which plates under a roof are trimmed against each other, the side they lie on, and whether the plate is the higher one.
    [Serializable]
    public class TopPlateClipInstruction
    {
        public TopPlateClipInstruction(int order, Util.VectorSide vectorSide, bool isHigher = false)
        {
            Order = order;
            VectorSide = vectorSide;
            IsHigher = isHigher;
        }

        public int Order { get; }

        public Util.VectorSide VectorSide { get; }

        public bool IsHigher { get; }
    }

    // Cross-section (Width along the face, Depth across the wall) and length (Height) of a wooden beam of one part type.
    [Serializable]
    public class BaseWoodenBeamProperties : AECProperties
    {
        public BaseWoodenBeamProperties(TimberFramePartType partType, bool createDefaultMaterials) : this(typeof(BaseWoodenBeam), partType, createDefaultMaterials) { }

        public BaseWoodenBeamProperties(Type baseObjectType, TimberFramePartType partType, bool createDefaultMaterials) : base(baseObjectType, (int)partType)
        {
            TimberFramePartType = partType;
            if (createDefaultMaterials)
                CreateDefaultMaterials();
        }

        public BaseWoodenBeamProperties(BaseWoodenBeamProperties source) : base(source)
        {
            source.CopyBeamValuesTo(this);
        }

        public BaseWoodenBeamProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Width = info.GetDouble("Width");
            Depth = info.GetDouble("Depth");
            Height = info.GetDouble("Height");
            TimberFramePartType = (TimberFramePartType)info.GetInt32("TimberFramePartType");
            TopPlateClipInstruction = (TopPlateClipInstruction)info.GetValue("TopPlateClipInstruction", typeof(TopPlateClipInstruction));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Width", Width);
            info.AddValue("Depth", Depth);
            info.AddValue("Height", Height);
            info.AddValue("TimberFramePartType", (int)TimberFramePartType);
            info.AddValue("TopPlateClipInstruction", TopPlateClipInstruction);
        }

        public double Width { get; set; } = 0.06;

        public double Depth { get; set; } = 0.16;

        public double Height { get; set; } = 1.0;

        public TimberFramePartType TimberFramePartType { get; set; }

        public TopPlateClipInstruction TopPlateClipInstruction { get; set; }

        public override void CreateDefaultMaterials()
        {
            materials.Clear();
            materials.Add(AECManager.MaterialDatabase.CreateMaterial(AECManager.MaterialDatabase.GetDefaultMaterialName("aecMatRoofRafter"), false, true));
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is BaseWoodenBeamProperties properties && properties != this)
                CopyBeamValuesTo(properties);
        }

        private void CopyBeamValuesTo(BaseWoodenBeamProperties destination)
        {
            destination.Width = Width;
            destination.Depth = Depth;
            destination.Height = Height;
            destination.TimberFramePartType = TimberFramePartType;
            destination.TopPlateClipInstruction = TopPlateClipInstruction;
        }

        public override object Clone() => new BaseWoodenBeamProperties(this);
    }
}
