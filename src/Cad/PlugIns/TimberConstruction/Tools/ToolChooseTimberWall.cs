/*
 * Picks the wall, or a wooden beam standing for it, that the extra-beam tool works on. Floors,
 * ceilings, chimneys and roofs are skipped during detection, and any other object, or any object
 * outside a section view, is dropped as the current object. Highlight lines are built only in 2D
 * views and only when an object is under the cursor.
 */
using Cad.PlugIns.TimberConstruction.Tools;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Tools;

namespace Cad.PlugIns.TimberConstruction.Tools
{
	internal class ToolChooseTimberWall : ToolChooseObject
	{
		public ToolChooseTimberWall(Document doc, BFoil foil, string undoText)
			: base(doc, foil, undoText)
		{
			detectionArgs.IgnoreTypes.Add(typeof(BaseFloor));
			detectionArgs.IgnoreTypes.Add(typeof(BaseCeiling));
			detectionArgs.IgnoreTypes.Add(typeof(BaseChimney));
			detectionArgs.IgnoreTypes.Add(typeof(BaseRoof));
		}

		protected override void CreateCursorLines3D(IViewMapGeo viewMap)
		{
			// Old highlight lines are always cleared first, so nothing stays drawn when the early
			// returns below skip rebuilding them.
			cursor.Lines3DClear();

			if (currentObject == null)
				return;

			if (!(viewMap.ViewMan is ViewMan2D))
				return;

			base.CreateCursorLines3D(viewMap);
		}
		public override Tool.Result OnMouseEnter(object sender, System.EventArgs e, IViewMapGeo viewMap)
		{
			// Entering a view gives it the focus and the default pointer, then all views are
			// redrawn for the tool change.
			if (!viewMap.ViewForm.Focused)
				viewMap.ViewForm.Focus();
			viewMap.ViewForm.Cursor = System.Windows.Forms.Cursors.Default;
			UpdateAllViews(ViewUpdateReason.ToolChange);
			return Result.Processing;
		}

		protected override void OnCurrentObjectChanged()
		{
			if (!(currentViewMap.ViewMan is Cad.CyCore.ViewManSection) 
				|| (!(CurrentObject is BaseWall) && !(CurrentObject is BaseWoodenBeam)))
			{
				CurrentObject = null;
			}
		}

	}
}
