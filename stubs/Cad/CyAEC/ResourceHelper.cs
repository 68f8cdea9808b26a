// Stands in for the host's resource strings that name assignable properties (owner: gui).
namespace Cad.CyAEC
{
    public static class ResourceHelper
    {
        public static string strContourLineProps => "Contour line";

        public static string strTextureTransform => "Texture transform";
    }
}
