// Stands in for the host's scene manager, which loads textures; a texture here is an image file.
using System.Drawing;
using System.IO;

namespace Cad.CyVisu.Public
{
    public static class SceneManager
    {
        // A name that is no image file gives no texture.
        public static ITexture LoadTexture(string name) => File.Exists(name) ? new FileTexture(name) : null;

        private class FileTexture : ITexture
        {
            public FileTexture(string name) { Name = name; }

            public string Name { get; }
            public double PhysicalWidth => 1;
            public double PhysicalHeight => 1;

            public Image CreateBitmap() => Image.FromFile(Name);
        }
    }
}
