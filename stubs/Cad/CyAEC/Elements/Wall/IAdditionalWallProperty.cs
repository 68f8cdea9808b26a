// Stands in for the host's mark of properties a plug-in adds to walls.
namespace Cad.CyAEC.Elements.Wall
{
    public interface IAdditionalWallProperty
    {
        // Called by the wall after roofs have cut it.
        void AfterWallClipped();
    }
}
