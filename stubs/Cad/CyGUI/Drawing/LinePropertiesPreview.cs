// Stands in for the host's line-style preview: draws a sample line; a click picks the line colour.
using System;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyCore.Grids;

namespace Cad.CyGUI.Drawing
{
    public class PropertiesPreviewEventArgs : EventArgs { }

    public delegate void PropertiesChangedEventHandler(object sender, PropertiesPreviewEventArgs e);

    public class LinePropertiesPreview : Control
    {
        private LineProperties lineProperties;

        public event PropertiesChangedEventHandler PropertiesChanged;

        public LineProperties LineProperties
        {
            get { return lineProperties; }
            set { lineProperties = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (lineProperties == null)
                return;
            using (Pen pen = lineProperties.CreatePen())
                e.Graphics.DrawLine(pen, 4, Height / 2, Width - 4, Height / 2);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (lineProperties == null)
                return;
            using (var dialog = new ColorDialog { Color = lineProperties.LineColor })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                lineProperties.LineColor = dialog.Color;
            }
            Invalidate();
            PropertiesChanged?.Invoke(this, new PropertiesPreviewEventArgs());
        }
    }
}
