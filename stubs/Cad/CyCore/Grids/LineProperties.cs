// Stands in for the host's line drawing properties (colour, line and pen style, width).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Cad.CyCore.Grids
{
    public enum LineStyle { Continuous }

    public enum PenStyle { Solid, Dashed, Dotted, DashDot }

    [Serializable]
    public class LineProperties
    {
        public LineProperties() { }

        public LineProperties(LineStyle lineStyle) { LineStyle = lineStyle; }

        public LineProperties(LineProperties source) { source?.CopyValuesTo(this); }

        public LineStyle LineStyle { get; set; }
        public PenStyle PenStyle { get; set; }
        public Color LineColor { get; set; } = Color.Black;
        public float LineWidth { get; set; } = 1;

        public void CopyValuesTo(LineProperties destination)
        {
            destination.LineStyle = LineStyle;
            destination.PenStyle = PenStyle;
            destination.LineColor = LineColor;
            destination.LineWidth = LineWidth;
        }

        public Pen CreatePen(Color? color = null)
        {
            Pen pen = new Pen(color ?? LineColor, LineWidth);
            pen.DashStyle = PenStyle == PenStyle.Dashed ? DashStyle.Dash : PenStyle == PenStyle.Dotted ? DashStyle.Dot
                : PenStyle == PenStyle.DashDot ? DashStyle.DashDot : DashStyle.Solid;
            return pen;
        }
    }
}
