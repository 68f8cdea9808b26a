// Stands in for the host's window or door in a wall: offset from the wall start, width, sill height and height.
using System;
using System.Runtime.Serialization;
using Cad.CyCore;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

namespace Cad.CyAEC.Elements
{
    [Serializable]
    public class BaseOpening : BaseObject
    {
        public enum OpeningContourType { Gross, UserSpecified }

        public BaseOpening(double offset, double width, double sillHeight, double height, bool isDoor) : base((Document)null)
        {
            Offset = offset;
            Width = width;
            SillHeight = sillHeight;
            Height = height;
            IsDoor = isDoor;
        }

        protected BaseOpening(BaseOpening source) : base(source)
        {
            Offset = source.Offset;
            Width = source.Width;
            SillHeight = source.SillHeight;
            Height = source.Height;
            IsDoor = source.IsDoor;
        }

        protected BaseOpening(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            Offset = info.GetDouble("Offset");
            Width = info.GetDouble("Width");
            SillHeight = info.GetDouble("SillHeight");
            Height = info.GetDouble("Height");
            IsDoor = info.GetBoolean("IsDoor");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Offset", Offset);
            info.AddValue("Width", Width);
            info.AddValue("SillHeight", SillHeight);
            info.AddValue("Height", Height);
            info.AddValue("IsDoor", IsDoor);
        }

        public override object Clone() => new BaseOpening(this) { objectGuid = Guid.NewGuid() };

        // Distance from the wall start to the opening's left edge, along the wall.
        public double Offset { get; set; }

        public double Width { get; set; }

        // Height of the opening's bottom above the wall's bottom.
        public double SillHeight { get; set; }

        public double Height { get; set; }

        public bool IsDoor { get; set; }

        // Frame at the bottom centre of the opening on the wall's centre line: x along the wall, y to its left, z up.
        public Transform3D Transformation
        {
            get
            {
                var matrix = new Matrix4();
                if (Parent is BaseWall wall)
                {
                    Vector3 d = wall.CenterLine.GetDirection(true);
                    Vector3 left = new Vector3(-d.y, d.x, 0).Normalized();
                    Vector3 up = d * left;
                    Vector3[] axes = { d, left, up };
                    for (int c = 0; c < 3; c++)
                    {
                        matrix[0, c] = axes[c].x;
                        matrix[1, c] = axes[c].y;
                        matrix[2, c] = axes[c].z;
                    }
                    matrix.Origin = wall.CenterLine.CreateCollinearPoint(Offset + Width / 2) + new Vector3(0, 0, SillHeight);
                }
                return new Transform3D(matrix);
            }
        }

        // The opening's contour in its frame, upright in the wall (x along the wall, z up).
        public Poly3 GetOpeningPoly3(OpeningContourType contourType)
        {
            var poly = new Poly3 { Closed = true };
            poly.Points.AddRange(new[] { new Vector3(-Width / 2, 0, 0), new Vector3(Width / 2, 0, 0), new Vector3(Width / 2, 0, Height), new Vector3(-Width / 2, 0, Height) });
            return poly;
        }

        // The contour in the wall's face plane (x along the wall, y up), relative to the opening's bottom centre.
        public Poly2 GetOpeningPoly2(OpeningContourType contourType)
        {
            var poly = new Poly2 { Closed = true };
            poly.Points.AddRange(new[] { new Vector2(-Width / 2, 0), new Vector2(Width / 2, 0), new Vector2(Width / 2, Height), new Vector2(-Width / 2, Height) });
            return poly;
        }
    }
}
