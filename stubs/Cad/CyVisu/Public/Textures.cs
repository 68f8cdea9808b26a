// Stands in for the host's display side of the model: scene nodes, and the texture of a material with its physical size.
using System.Drawing;

namespace Cad.CyVisu.Public
{
    public interface ISceneNode
    {
    }

    public interface ITexture
    {
        string Name { get; }

        double PhysicalWidth { get; }

        double PhysicalHeight { get; }

        Image CreateBitmap();
    }

    // The display side of a material; materials of the stand-in carry no texture image.
    public class VisuMaterial
    {
        public VisuMaterial(string name) { Name = name; }

        public string Name { get; }

        public ITexture BaseTexture { get; }
    }
}
