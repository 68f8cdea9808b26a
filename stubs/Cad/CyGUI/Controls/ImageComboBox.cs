// Stands in for the host's image combo box: a drop-down list whose items show an image beside their text.
using System.Drawing;
using System.Windows.Forms;

namespace Cad.CyGUI.Controls
{
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string text, Image image)
        {
            Text = text;
            Image = image;
        }

        public string Text { get; }

        public Image Image { get; }

        public override string ToString() { return Text; }
    }

    public class ImageComboBox : ComboBox
    {
        // Mono drops down only the first of items that vary in height, so the rows share one height: that of the
        // tallest image, taken when a click opens the list.
        public new DrawMode DrawMode
        {
            get { return base.DrawMode; }
            set { base.DrawMode = value == DrawMode.OwnerDrawVariable ? DrawMode.OwnerDrawFixed : value; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (DrawMode == DrawMode.OwnerDrawFixed)
            {
                int height = Font.Height;
                foreach (object item in Items)
                    height = System.Math.Max(height, (item as ImageComboBoxItem)?.Image?.Height ?? 0);
                ItemHeight = height + 2;
            }
            base.OnMouseDown(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                object item = Items[e.Index];
                Image image = (item as ImageComboBoxItem)?.Image;
                int x = e.Bounds.Left + 1;
                if (image != null)
                {
                    int height = System.Math.Min(image.Height, e.Bounds.Height - 2);
                    int width = image.Width * height / System.Math.Max(1, image.Height);
                    e.Graphics.DrawImage(image, x, e.Bounds.Top + 1, width, height);
                    x += width + 4;
                }
                TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, new Point(x, e.Bounds.Top + (e.Bounds.Height - e.Font.Height) / 2), e.ForeColor);
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
