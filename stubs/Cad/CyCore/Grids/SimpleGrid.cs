// Stands in for the host's grids: fields (centre, width, height, state) in rows (GridRowBase), as laid over a wall face.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyMath;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo2D;
using Cad.CyMath.Geo3D;

namespace Cad.CyCore.Grids
{
    public enum FieldState { Empty, Open, Generated, User, Unclosedframework, Absent, Deleted }

    [Serializable]
    public class BaseGridField : ICloneable, ISerializable
    {
        public BaseGridField(double width, double height, Vector3 center, int indexX, int indexY)
        {
            Width = width;
            GrossWidth = width;
            Height = height;
            Center = new Vector3(center);
            IndexX = indexX;
            IndexY = indexY;
        }

        public BaseGridField(BaseGridField source) : this(source.Width, source.Height, source.Center, source.IndexX, source.IndexY)
        {
            GrossWidth = source.GrossWidth;
            State = source.State;
        }

        protected BaseGridField(SerializationInfo info, StreamingContext context)
        {
            Width = info.GetDouble("Width");
            GrossWidth = info.GetDouble("GrossWidth");
            Height = info.GetDouble("Height");
            Center = new Vector3(info.GetDouble("CenterX"), info.GetDouble("CenterY"), info.GetDouble("CenterZ"));
            IndexX = info.GetInt32("IndexX");
            IndexY = info.GetInt32("IndexY");
            State = (FieldState)info.GetInt32("State");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Width", Width);
            info.AddValue("GrossWidth", GrossWidth);
            info.AddValue("Height", Height);
            info.AddValue("CenterX", Center.x);
            info.AddValue("CenterY", Center.y);
            info.AddValue("CenterZ", Center.z);
            info.AddValue("IndexX", IndexX);
            info.AddValue("IndexY", IndexY);
            info.AddValue("State", (int)State);
        }

        public double Width { get; set; }

        // Width including the share of the members at its edges.
        public double GrossWidth { get; set; }

        public double Height { get; set; }

        public Vector3 Center { get; set; }

        public int IndexX { get; set; }

        public int IndexY { get; set; }

        public FieldState State { get; set; }

        public double Left => Center.x - Width / 2;

        public double Right => Center.x + Width / 2;

        // The field's rectangle in the grid plane.
        public Poly2 FieldPoly
        {
            get
            {
                var poly = new Poly2 { Closed = true };
                poly.Points.AddRange(new[] { new Vector2(Left, Center.y - Height / 2), new Vector2(Right, Center.y - Height / 2), new Vector2(Right, Center.y + Height / 2), new Vector2(Left, Center.y + Height / 2) });
                return poly;
            }
        }

        public virtual object Clone() => new BaseGridField(this);
    }

    [Serializable]
    public class SimpleGrid
    {
        public SimpleGrid() { }

        public SimpleGrid(SimpleGrid source)
        {
            BorderLeft = source.BorderLeft;
            BorderTop = source.BorderTop;
            foreach (GridRowBase r in source.Rows)
            {
                var row = new GridRowBase(r.Orientation, null, r.Index, r.Height);
                row.GridFields.AddRange(r.GridFields.Select(f => (BaseGridField)f.Clone()));
                Rows.Add(row);
            }
            Contour.AddRange(source.Contour.Select(c => new Poly3Ex(c)));
        }

        public List<GridRowBase> Rows { get; } = new List<GridRowBase>();

        public double BorderLeft { get; set; }

        public double BorderTop { get; set; }

        // Outline of the framed area.
        public Poly3ExList Contour { get; } = new Poly3ExList();

        private IEnumerable<BaseGridField> Fields => Rows.SelectMany(r => r.GridFields);

        public double RealWidth => Fields.Any() ? Fields.Max(f => f.Right) - Fields.Min(f => f.Left) : 0;

        public double RealHeight => Fields.Any() ? Fields.Max(f => f.Center.y + f.Height / 2) - Fields.Min(f => f.Center.y - f.Height / 2) : 0;
    }
}
