// Stands in for the host's tool cursors: a cross at the mouse point, the rubber line of two-point tools and the outline lines of the tool.
using System;
using System.Drawing;
using Cad.CyCore.Tools;
using Cad.CyMath.Collections;
using Cad.CyMath.Geo3D;
using Vector3 = Cad.CyMath.Vector3;

namespace Cad.CyCore.Cursors
{
    public class Cursor
    {
        protected int lineWidth = 1;
        protected Color lineColor = Color.Blue;

        public Cursor(Tool tool) { Tool = tool; }

        public Tool Tool { get; }

        public Line3List Lines3D { get; } = new Line3List();

        public void Lines3DClear() => Lines3D.Clear();

        public virtual void Draw(Graphics graphics, IViewMapGeo viewMap, Vector3 point)
        {
            using (GdiXorDrawing drawing = new GdiXorDrawing(graphics, lineWidth, lineColor))
            {
                Point p = viewMap.WCtoDC(point);
                drawing.DrawLine(new Point(p.X - 8, p.Y), new Point(p.X + 8, p.Y));
                drawing.DrawLine(new Point(p.X, p.Y - 8), new Point(p.X, p.Y + 8));
                if (Tool is ToolTwoPoints twoPoints && twoPoints.Count == 1)
                    drawing.DrawLine(viewMap.WCtoDC(twoPoints.StartPoint), p);
                foreach (Line3 line in Lines3D)
                    drawing.DrawLine(viewMap.WCtoDC(line.p1), viewMap.WCtoDC(line.p2));
            }
        }
    }

    // Draws the cursor lines; the view is drawn anew for every mouse move, so plain lines do what XOR lines did.
    public class GdiXorDrawing : IDisposable
    {
        private readonly Graphics graphics;
        private readonly Pen pen;

        public GdiXorDrawing(Graphics graphics, int lineWidth, Color lineColor)
        {
            this.graphics = graphics;
            pen = new Pen(lineColor, lineWidth);
        }

        public void DrawLine(Point p1, Point p2) => graphics.DrawLine(pen, p1, p2);

        public void Dispose() => pen.Dispose();
    }
}
