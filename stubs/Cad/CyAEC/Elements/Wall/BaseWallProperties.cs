// Stands in for the host's wall properties: name, wall type, thickness and height.
using System;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyGUI.Base;

namespace Cad.CyAEC.Elements.Wall
{
    [Serializable]
    public class BaseWallProperties : AECProperties
    {
        public BaseWallProperties() : base(typeof(BaseWall), 0) { }

        public BaseWallProperties(BaseWallProperties source) : base(source)
        {
            source.CopyWallValuesTo(this);
        }

        public BaseWallProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ObjectName = info.GetString("ObjectName");
            WallType = (WallType)info.GetInt32("WallType");
            Thickness = info.GetDouble("Thickness");
            Height = info.GetDouble("Height");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ObjectName", ObjectName);
            info.AddValue("WallType", (int)WallType);
            info.AddValue("Thickness", Thickness);
            info.AddValue("Height", Height);
        }

        public string ObjectName { get; set; } = "";

        public WallType WallType { get; set; }

        public double Thickness { get; set; } = 0.3;

        public double Height { get; set; } = 2.5;

        // Text for a wall type, e.g. "Exterior, Parapet".
        public static string GetTypeDescription(int wallType)
        {
            var type = (WallType)wallType;
            if (type == WallType.Standard)
                return WallType.Standard.ToString();
            return string.Join(", ", Enum.GetValues(typeof(WallType)).Cast<WallType>().Where(t => t != WallType.Standard && type.HasFlag(t)));
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is BaseWallProperties properties && properties != this)
                CopyWallValuesTo(properties);
        }

        private void CopyWallValuesTo(BaseWallProperties destination)
        {
            destination.ObjectName = ObjectName;
            destination.WallType = WallType;
            destination.Thickness = Thickness;
            destination.Height = Height;
        }

        public override object Clone() => new BaseWallProperties(this);
    }
}
