// Stands in for the host's math library: plane of a 3D polygon.
using System;

namespace Cad.CyMath.Geo3D
{
    [Serializable]
    public class Plane3 : Plane
    {
        public Plane3(Vector3 origin, Vector3 normal) : base(origin, normal) { }
    }
}
