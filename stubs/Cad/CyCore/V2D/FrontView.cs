// Stands in for the host's front view preview: display items of 2D objects, objects that hand them over, a view control and a view map that draws and selects them.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cad.CyCore.Measurement;
using Cad.CyMath;
using Cad.CyMath.Interface.Math.Geometry;

namespace Cad.CyCore.V2D
{
    public class FrontViewDisplayItem
    {
        public FrontViewDisplayItem(V2DPolygon poly, bool allowMouseSelection)
        {
            Poly = poly;
            AllowMouseSelection = allowMouseSelection;
            V2DObjects.Add(poly);
        }

        public V2DPolygon Poly { get; }
        public bool AllowMouseSelection { get; set; }
        public object Tag { get; set; }
        public List<V2DObject> V2DObjects { get; } = new List<V2DObject>();
    }

    public interface IFrontViewRepresentable
    {
        List<FrontViewDisplayItem> DisplayList { get; }
        List<MeasureDisplayItem> MeasureDisplayList { get; }
        BoundingBox DisplaySize { get; }
    }

    public class DefaultFrontViewObject : IFrontViewRepresentable
    {
        public DefaultFrontViewObject(Document document) { Document = document; }

        public Document Document { get; }
        public List<FrontViewDisplayItem> DisplayList { get; set; } = new List<FrontViewDisplayItem>();
        public List<MeasureDisplayItem> MeasureDisplayList { get; set; } = new List<MeasureDisplayItem>();
        public BoundingBox DisplaySize { get; set; }
    }

    public class FrontViewForm : ViewForm
    {
        public List<IFrontViewRepresentable> Representables { get; } = new List<IFrontViewRepresentable>();

        // Shows the objects, after the ones shown already when append is set, and fits them into the view.
        public void Insert(IEnumerable<IFrontViewRepresentable> representables, bool append)
        {
            if (!append)
                Representables.Clear();
            Representables.AddRange(representables);
            ViewMap?.ShowAll();
        }
    }

    // Draws the display items of the front view control it belongs to; a left click selects the item under the mouse.
    public class FrontViewMap2D : ViewMapGeo
    {
        public FrontViewMap2D(IView view, ViewMan2D viewMan) : base(view, viewMan) { }

        public List<FrontViewDisplayItem> SelectedDisplayItems { get; } = new List<FrontViewDisplayItem>();

        private IEnumerable<IFrontViewRepresentable> Representables => (View as FrontViewForm)?.Representables ?? Enumerable.Empty<IFrontViewRepresentable>();

        private IEnumerable<FrontViewDisplayItem> DisplayItems => Representables.Where(r => r.DisplayList != null).SelectMany(r => r.DisplayList);

        public void Select(FrontViewDisplayItem item)
        {
            SelectedDisplayItems.Clear();
            if (item != null)
                SelectedDisplayItems.Add(item);
            ViewForm?.Invalidate();
        }

        public void Deselect() => Select(null);

        protected override BBox2 GetExtents()
        {
            List<Vector2> points = DisplayItems.SelectMany(i => i.V2DObjects).SelectMany(o => o.Points).ToList();
            foreach (BoundingBox box in Representables.Select(r => r.DisplaySize).Where(b => b != null))
            {
                points.Add(new Vector2(box.min.x, box.min.y));
                points.Add(new Vector2(box.max.x, box.max.y));
            }
            return points.Count == 0 ? null : new BBox2(points);
        }

        public override void Paint(Graphics graphics)
        {
            base.Paint(graphics);
            foreach (FrontViewDisplayItem item in DisplayItems)
                foreach (V2DObject obj in item.V2DObjects)
                    obj.Draw(graphics, ToDevice, SelectedDisplayItems.Contains(item));
            foreach (MeasureDisplayItem measure in Representables.Where(r => r.MeasureDisplayList != null).SelectMany(r => r.MeasureDisplayList))
                measure.Draw(graphics, ToDevice);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e, ContextMenu contextMenu)
        {
            if (e.Button == MouseButtons.Left)
            {
                Vector2 point = FromDevice(e.Location);
                Select(DisplayItems.Where(i => i.AllowMouseSelection && i.V2DObjects.Any(o => o.HitTest(point, 4 * PixelSize)))
                    .OrderBy(i => i.Poly.Poly.Area).FirstOrDefault());
            }
            base.OnMouseUp(sender, e, contextMenu);
        }
    }
}
