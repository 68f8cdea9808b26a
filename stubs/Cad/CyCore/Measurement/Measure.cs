// Stands in for the host's dimension lines: measure properties and a measure shown in 2D views.
using System;
using System.Drawing;
using Cad.CyMath;

namespace Cad.CyCore.Measurement
{
    public enum MeasureType { Detailed }

    public class TextData
    {
        public double Height { get; set; } = 2;
    }

    public class TextProperties
    {
        public TextData TextData { get; } = new TextData();
    }

    public class MeasureProperties
    {
        public MeasureProperties(MeasureType type) { Type = type; }

        public MeasureType Type { get; }
        public TextProperties TextProps { get; } = new TextProperties();
        public bool ShowMeasureUnit { get; set; }
        public double ExtensionLength { get; set; }
        public double GuideLength { get; set; }
    }

    public class MeasureDisplayItem
    {
        public MeasureDisplayItem(MeasureProperties properties, Vector3 p1, Vector3 p2, double offset, int level = 0)
        {
            Properties = properties;
            P1 = p1;
            P2 = p2;
            Offset = offset;
            Level = level;
        }

        public MeasureProperties Properties { get; }
        public Vector3 P1 { get; }
        public Vector3 P2 { get; }
        public double Offset { get; }
        public int Level { get; }

        // Draws the dimension line moved by Offset to the right of P1->P2 (a negative Offset to the left), its extension lines and the length.
        public void Draw(Graphics graphics, Func<Vector2, PointF> toDevice)
        {
            Vector2 a = new Vector2(P1), b = new Vector2(P2);
            Vector2 d = b - a;
            if (d.Length < 1e-9)
                return;
            Vector2 n = new Vector2(d.y, -d.x).Normalized();
            Vector2 a2 = a + n * Offset, b2 = b + n * Offset;
            Vector2 ext = n * (Offset < 0 ? -Properties.ExtensionLength : Properties.ExtensionLength);
            using (Pen pen = new Pen(Color.DimGray))
            using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
            {
                graphics.DrawLine(pen, toDevice(a2), toDevice(b2));
                graphics.DrawLine(pen, toDevice(a), toDevice(a2 + ext));
                graphics.DrawLine(pen, toDevice(b), toDevice(b2 + ext));
                string text = d.Length.ToString("0.000") + (Properties.ShowMeasureUnit ? " m" : "");
                graphics.DrawString(text, font, Brushes.DimGray, toDevice((a2 + b2) / 2));
            }
        }
    }
}
