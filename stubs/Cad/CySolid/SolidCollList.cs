// Stands in for the host's list of solids.
using System;
using System.Collections.Generic;
using Cad.CyMath;

namespace Cad.CySolid.Collections
{
    [Serializable]
    public class SolidCollList : List<Solid>
    {
        public SolidCollList() { }

        public void ClearAndDispose()
        {
            foreach (Solid solid in this)
                solid?.Dispose();
            Clear();
        }

        public void Rotate(Vector3 center, Vector3 axis, double angle)
        {
            Matrix4 rotation = Matrix4.CreateRotation(center, axis, angle);
            foreach (Solid solid in this)
                solid.Transform(rotation);
        }

        // Cuts every solid of the list by every given solid.
        public void SubtractSolids(SolidCollList cutters)
        {
            foreach (Solid solid in this)
                foreach (Solid cutter in cutters)
                    solid.SubtractSolid(cutter);
        }
    }
}
