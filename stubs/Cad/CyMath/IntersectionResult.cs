// Stands in for the host's math library: result of a line intersection.
namespace Cad.CyMath
{
    public class IntersectionResult
    {
        public bool IsIntersecting { get; set; }
        public Vector2 Intersection2 { get; set; }
        public Vector3 Intersection3 { get; set; }
    }
}
