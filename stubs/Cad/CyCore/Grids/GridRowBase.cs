// Stands in for the host's grid row: one row of grid fields laid out along an object (owner: gui).
using System;
using System.Collections.Generic;

namespace Cad.CyCore.Grids
{
    public enum GridOrientation { Horizontal, Vertical }

    [Serializable]
    public class GridRowBase
    {
        public GridRowBase(GridOrientation orientation, BaseObject owner, int index, double height)
        {
            Orientation = orientation;
            Index = index;
            Height = height;
        }

        public GridOrientation Orientation { get; }

        public int Index { get; }

        public double Height { get; }

        public List<BaseGridField> GridFields { get; } = new List<BaseGridField>();
    }
}
