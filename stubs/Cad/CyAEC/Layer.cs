// Stands in for the host's layer events: the notice that the layers of a layout changed their total thickness.
using System;

namespace Cad.CyAEC
{
    public static class Layer
    {
        public class ThicknessChangedEventArgs : EventArgs
        {
            public ThicknessChangedEventArgs(double thickness) { Thickness = thickness; }

            public double Thickness { get; }
        }
    }
}
