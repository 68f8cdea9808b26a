// Stands in for the host's section object: a vertical cut along a straight line, looking to one side up to a depth.
using System;
using System.Runtime.Serialization;
using Cad.CyMath;
using Cad.CyMath.Geo3D;

namespace Cad.CyCore.Sections
{
    [Serializable]
    public class BSection : BaseObject
    {
        // start, end: the section line; side: a point on the side the section looks to, its distance is the depth.
        public BSection(Document document, Vector3 start, Vector3 end, Vector3 side) : base(document)
        {
            Vector3 a = new Vector3(start.x, start.y, 0), b = new Vector3(end.x, end.y, 0);
            Vector3 direction = (b - a).Normalized();
            Normal = new Vector3(-direction.y, direction.x, 0);
            Depth = (new Vector3(side.x, side.y, 0) - a).Dot(Normal);
            if (Depth < 0)
            {
                Normal = -Normal;
                Depth = -Depth;
            }
            // The section line runs to the right as seen by the viewer.
            Vector3 right = Normal * Vector3.unitZ;
            Line = right.Dot(b - a) >= 0 ? new Line3(a, b) : new Line3(b, a);
        }

        private BSection(BSection source) : base(source)
        {
            Name = source.Name;
            Line = new Line3(source.Line);
            Normal = new Vector3(source.Normal);
            Depth = source.Depth;
        }

        private BSection(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Name = info.GetString("Name");
            Line = (Line3)info.GetValue("Line", typeof(Line3));
            Normal = (Vector3)info.GetValue("Normal", typeof(Vector3));
            Depth = info.GetDouble("Depth");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Name", Name);
            info.AddValue("Line", Line);
            info.AddValue("Normal", Normal);
            info.AddValue("Depth", Depth);
        }

        public string Name { get; set; }
        public Line3 Line { get; }
        public Vector3 Normal { get; }
        public double Depth { get; }

        public override object Clone() => new BSection(this);

        // WC to section coordinates: x along the line, y the height, z the distance behind the cut.
        public Matrix4 CreateViewMatrix()
        {
            Vector3 right = Line.GetDirection(true);
            Matrix4 m = new Matrix4();
            m[0, 0] = right.x; m[0, 1] = right.y; m[0, 2] = 0; m[0, 3] = -right.Dot(Line.p1);
            m[1, 0] = 0; m[1, 1] = 0; m[1, 2] = 1; m[1, 3] = 0;
            m[2, 0] = Normal.x; m[2, 1] = Normal.y; m[2, 2] = 0; m[2, 3] = -Normal.Dot(Line.p1);
            return m;
        }
    }
}
