using System.Windows.Forms;
using Cad.CyCore;
using Cad.CyCore.V2D;

namespace Cad.PlugIns.TimberConstruction
{
    /// <summary>
	/// 2D view map for timber construction views.
    /// </summary>
    public class TimberConstructionFrontViewMap2D: FrontViewMap2D
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="view">The view to contain the viewmap.</param>
        /// <param name="viewMan">The viewmanager for this viewmap.</param>
        public TimberConstructionFrontViewMap2D(IView view, ViewMan2D viewMan) : base(view, viewMan)
        {
        }

        /// <summary>
        /// Mouse button released.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Eventargs.</param>
        /// <param name="contextMenu">Contextmenu.</param>
        public override void OnMouseUp(object sender, MouseEventArgs e, ContextMenu contextMenu)
        {
            // Since we do not want right click (contextmenu).
            // No contextmenu.
            if (e.Button == MouseButtons.Right)
                return;

            // All other buttons keep the normal front-view handling.
            base.OnMouseUp(sender, e, contextMenu);
        }
    }
}
