// Stands in for the host's layer layout of a wall: its layers from the outside face inwards and a preview picture of them.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Cad.CyGUI.Base;

namespace Cad.CyAEC.Elements.Layer
{
    public delegate void ThicknessChangedEventHandler(Cad.CyAEC.Layer.ThicknessChangedEventArgs e);

    [Serializable]
    public class LayerList : Collection<BaseLayer>
    {
        [NonSerialized] internal BaseLayoutProperties Owner;

        protected override void InsertItem(int index, BaseLayer item)
        {
            item.Owner = Owner;
            base.InsertItem(index, item);
            Owner?.OnThicknessChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Owner?.OnThicknessChanged();
        }
    }

    [Serializable]
    public class BaseLayoutProperties : AECProperties, IDeserializationCallback
    {
        private LayerList layers = new LayerList();
        private BaseLayer[] storedLayers;

        [field: NonSerialized]
        public event ThicknessChangedEventHandler ThicknessChanged;

        public BaseLayoutProperties() : base(typeof(BaseWall), 0)
        {
            layers.Owner = this;
        }

        public BaseLayoutProperties(BaseLayoutProperties source) : this()
        {
            foreach (BaseLayer layer in source.layers)
                layers.Add(new BaseLayer(layer.Name, layer.Width, layer.LoadBearing));
        }

        public BaseLayoutProperties(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            layers.Owner = this;
            storedLayers = (BaseLayer[])info.GetValue("layers", typeof(BaseLayer[]));
        }

        public void OnDeserialization(object sender)
        {
            if (storedLayers == null)
                return;
            foreach (BaseLayer layer in storedLayers)
                layers.Add(layer);
            storedLayers = null;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("layers", layers.ToArray());
        }

        public LayerList Layers => layers;

        public double Thickness => layers.Sum(l => l.Width);

        internal void OnThicknessChanged() => ThicknessChanged?.Invoke(new Cad.CyAEC.Layer.ThicknessChangedEventArgs(Thickness));

        // The layers side by side, as wide as their share of the thickness; load-bearing layers darker.
        public Image CreatePreviewImage(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                double total = layers.Sum(l => l.Width);
                double x = 0;
                for (int i = 0; i < layers.Count && total > 0; i++)
                {
                    double w = layers[i].Width / total * width;
                    Color fill = layers[i].LoadBearing ? Color.SaddleBrown : (i % 2 == 0 ? Color.LightGray : Color.Gainsboro);
                    using (var brush = new SolidBrush(fill))
                        g.FillRectangle(brush, (float)x, 0, (float)w, height);
                    g.DrawRectangle(Pens.Black, (float)x, 0, (float)w, height - 1);
                    x += w;
                }
            }
            return bitmap;
        }

        public override void CopyValuesTo(CyDialogData destination)
        {
            base.CopyValuesTo(destination);
            if (destination is BaseLayoutProperties properties && properties != this)
            {
                properties.layers.Clear();
                foreach (BaseLayer layer in layers)
                    properties.layers.Add(new BaseLayer(layer.Name, layer.Width, layer.LoadBearing));
            }
        }

        public override object Clone() => new BaseLayoutProperties(this);
    }
}
