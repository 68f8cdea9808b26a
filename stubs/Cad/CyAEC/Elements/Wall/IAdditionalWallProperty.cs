// Stands in for the host's mark of properties a plug-in adds to walls.
namespace Cad.CyAEC.Elements.Wall
{
    public interface IAdditionalWallProperty
    {
    }
}
