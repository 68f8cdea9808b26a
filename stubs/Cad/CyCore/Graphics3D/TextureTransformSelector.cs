// Stands in for the host's texture placement editor; it only holds the transform it is given (owner: gui).
using System.Windows.Forms;
using Cad.CyMath;

namespace Cad.CyCore.Graphics3D
{
    public class TextureTransformSelector : UserControl
    {
        public Transform3D TextureTransform { get; set; }
    }
}
