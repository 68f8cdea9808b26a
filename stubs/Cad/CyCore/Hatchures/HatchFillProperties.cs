// Stands in for the host's area fill properties (none, solid colour or image).
using System;
using System.Drawing;
using Cad.CyMath;

namespace Cad.CyCore.Hatchures
{
    public enum FillStyle { None, Filled, SolidColor, Image }

    [Serializable]
    public class HatchFillProperties
    {
        public HatchFillProperties() { }

        public HatchFillProperties(FillStyle fillStyle, Color fillColor)
        {
            FillStyle = fillStyle;
            FillColor = fillColor;
        }

        public HatchFillProperties(HatchFillProperties source)
        {
            FillStyle = source.FillStyle;
            FillColor = source.FillColor;
            Image = source.Image;
            TextureDimensions = source.TextureDimensions == null ? null : new Vector2(source.TextureDimensions);
            Rotation = source.Rotation;
        }

        public FillStyle FillStyle { get; set; }
        public Color FillColor { get; set; } = Color.Tan;
        public Image Image { get; set; }
        public Vector2 TextureDimensions { get; set; }
        public double Rotation { get; set; }

        public Brush CreateBrush(Color? color = null)
        {
            if (FillStyle == FillStyle.None)
                return null;
            if (FillStyle == FillStyle.Image && Image != null && color == null)
                return new TextureBrush(Image);
            return new SolidBrush(Color.FromArgb(96, color ?? FillColor));
        }
    }
}
