/*
 * Collects timber-frame settings on a wizard page and, when the wizard finishes, applies them to
 * the chosen walls. UpdateDialogData moves values both ways between the controls and the shared
 * GlobalData.TimberConstructionProperties. OnFinishingDialogPage picks which walls to search by
 * data.SearchOptions and hands them to AddWood. AddWood matches them against each entry of
 * data.ChosenWallTypes, copies or clones the settings into each match and computes it under a
 * progress dialog. View managers are switched off during that work and restored afterwards, and
 * the document is marked modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CyCore.Database;
using Brivelin.CyGUI.Base;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Database.Attributes;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyAEC.Elements.Wall;
using Brivelin.CyAEC.Materials;
using Brivelin.CyAEC.Model;
using Brivelin.CyGUI;
using Brivelin.CyMath;
using Brivelin.CyUtil;
using Brivelin.PlugIns.TimberConstruction.Properties;
using Brivelin.PlugIns.TimberConstruction.Resources;
using Application = Brivelin.CyCore.Application;


namespace Brivelin.PlugIns.TimberConstruction.Tools
{
	public partial class AssistantWoodPage : CyWizardPage
	{
		#region Constructor/Destructor

		public AssistantWoodPage()
		{
			InitializeComponent();

			// Every numeric editor and both check boxes report edits through OnWizardPageChanged;
			// the material selector is hooked in InitializeComponent instead.
			cboSillPlate.CheckedChanged += this.OnWizardPageChanged;
			numUpperDistanceToOpening.ValueChanged += this.OnWizardPageChanged;
			numLateralDistanceToOpening.ValueChanged += this.OnWizardPageChanged;
			numLowerDistanceToOpening.ValueChanged += this.OnWizardPageChanged;
			numSillPlateWidth.ValueChanged += this.OnWizardPageChanged;
			numSillPlateDepth.ValueChanged += this.OnWizardPageChanged;
			numBottomPlateWidth.ValueChanged += this.OnWizardPageChanged;
			numBottomPlateDepth.ValueChanged += this.OnWizardPageChanged;
			numStudWidth.ValueChanged += this.OnWizardPageChanged;
			numStudDepth.ValueChanged += this.OnWizardPageChanged;
			numTopPlateWidth.ValueChanged += this.OnWizardPageChanged;
			numTopPlateDepth.ValueChanged += this.OnWizardPageChanged;
			numSpacing.ValueChanged += this.OnWizardPageChanged;
			numNoggingWidth.ValueChanged += this.OnWizardPageChanged;
			numNoggingDepth.ValueChanged += this.OnWizardPageChanged;
			chkUseNogging.CheckedChanged += this.OnWizardPageChanged;
		}

		#endregion

		#region Protected methods

		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
		{
			// Without GlobalData the method returns before base.OnInitDialogPage, so the base
			// initialization is skipped as well.
			GlobalData data = Data as GlobalData;
			if (data == null)
			{
				return;
			}

			// Offers the materials held by the timber settings, preselecting index 0.
			aecMaterialSelector.InitializeSelection(data.TimberConstructionProperties.Materials, 0);
			base.OnInitDialogPage(sender, e);
		}

		public override void OnPageActivating(CyWizard sender, CyWizardPageSelectionCancelEventArgs cea)
		{
			base.OnPageActivating(sender, cea);
		}

		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
		{
			// The flag blocks nested calls while this method writes the controls, since those
			// assignments can raise the change events wired in the constructor.
			if (updatingDialogData)
			{
				return UpdateDialogDataResult.None;
			}

			GlobalData data = Data as GlobalData;
			if (data == null)
			{
				return UpdateDialogDataResult.Error;
			}

			updatingDialogData = true;
			UpdateDialogDataResult result;
			// true copies control values into the data and asks for a redraw; false loads the data
			// into the controls and reports All.
			if (updateDialogData)
			{
				data.TimberConstructionProperties.Spacing = numSpacing.Value;
				data.TimberConstructionProperties.UseSillPlate = cboSillPlate.Checked;
				data.TimberConstructionProperties.SillPlateDimensions = new Vector2(numSillPlateWidth.Value, numSillPlateDepth.Value);
				data.TimberConstructionProperties.BottomPlateDimensions = new Vector2(numBottomPlateWidth.Value, numBottomPlateDepth.Value);
				data.TimberConstructionProperties.StudDimensions = new Vector2(numStudWidth.Value, numStudDepth.Value);
				data.TimberConstructionProperties.TopPlateDimensions = new Vector2(numTopPlateWidth.Value, numTopPlateDepth.Value);
				// The opening distances share one vector: x is upper, y lateral, z lower; the load
				// branch reads them back in the same order.
				data.TimberConstructionProperties.DefaultOpeningDistances.x = numUpperDistanceToOpening.Value;
				data.TimberConstructionProperties.DefaultOpeningDistances.y = numLateralDistanceToOpening.Value;
				data.TimberConstructionProperties.DefaultOpeningDistances.z = numLowerDistanceToOpening.Value;
				data.TimberConstructionProperties.UseNogging = chkUseNogging.Checked;
				data.TimberConstructionProperties.NoggingDimensions = new Vector2(numNoggingWidth.Value, numNoggingDepth.Value);

				result = UpdateDialogDataResult.Redraw;
			}
			else
			{
				numSpacing.Value = data.TimberConstructionProperties.Spacing;
				cboSillPlate.Checked = data.TimberConstructionProperties.UseSillPlate;
				// GetWoodDimension with true feeds the width editor and with false the depth
				// editor, matching the (width, depth) order of the Vector2 values written above.
				numSillPlateWidth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.SillPlate, true);
				numSillPlateDepth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.SillPlate, false);
				numBottomPlateWidth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.BottomPlate, true);
				numBottomPlateDepth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.BottomPlate, false);
				numStudWidth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Stud, true);
				numStudDepth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Stud, false);
				numTopPlateWidth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.TopPlate, true);
				numTopPlateDepth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.TopPlate, false);
				numUpperDistanceToOpening.Value = data.TimberConstructionProperties.DefaultOpeningDistances.x;
				numLateralDistanceToOpening.Value = data.TimberConstructionProperties.DefaultOpeningDistances.y;
				numLowerDistanceToOpening.Value = data.TimberConstructionProperties.DefaultOpeningDistances.z;
				chkUseNogging.Checked = data.TimberConstructionProperties.UseNogging;
				numNoggingWidth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Nogging, true);
				numNoggingDepth.Value = data.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Nogging, false);

				result = UpdateDialogDataResult.All;
			}
			updatingDialogData = false;

			return result;
		}

		protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
		{
			// The base handler runs first so it can set e.Cancel; a cancelled finish changes
			// nothing.
			base.OnFinishingDialogPage(sender, e);

			if (e.Cancel)
			{
				return;
			}

			GlobalData data = Data as GlobalData;
			if (data == null)
			{
				return;
			}

			// env is used only by the building and story cases.
			CyAEC.Model.BEnvironment env = AECManager.GetEnvironment(Application.ActiveDocument);
			switch (data.SearchOptions)
			{
				case ItemListSearchOptions.All:
					// Every BaseWall the document finds is passed on directly, while the other
					// cases filter through FindWalls.
					AddWood(Application.ActiveDocument.FindBaseObjectsByType<BaseWall>(false));
					break;
				case ItemListSearchOptions.Buildings:
					// With no buildings nothing is added, but the document is still marked
					// modified below.
					if (env.Buildings.Count > 0)
					{
						BaseObjectCollList list = new BaseObjectCollList();
						foreach (BBuilding building in env.Buildings)
						{
							list.AddRange(building.GetObjects(false));
						}
						this.AddWood(FindWalls(list));
					}
					break;
				case ItemListSearchOptions.CurrentBuilding:
					this.AddWood(FindWalls(env.CurrentBuilding.GetObjects(false)));
					break;
				case ItemListSearchOptions.CurrentStory:
					this.AddWood(FindWalls(env.CurrentBuilding.CurrentStory.GetObjects(false)));
					break;
			}

			// Set on every finish that gets this far, even when no wall matched or SearchOptions
			// has a value no case handles.
			Application.ActiveDocument.IsModified = true;
		}

		#endregion

		#region Private methods

		private void OnAecMaterialSelectorMaterialChanged(object sender, EventArgs e)
		{
			// Any material chosen in the selector gets HasSolidCore set; a material that already
			// has the flag is left untouched.
			if ((aecMaterialSelector.Material.MaterialFlags & MaterialFlags.HasSolidCore) != MaterialFlags.HasSolidCore)
			{
				aecMaterialSelector.Material.MaterialFlags |= MaterialFlags.HasSolidCore;
			}
		}

		private void AddWood(IEnumerable<BaseWall> walls)
		{
			GlobalData data = Data as GlobalData;
			if (data == null)
			{
				return;
			}

			// Materialized once because the list is filtered again for each chosen wall type.
			List<BaseWall> wallColl = walls.ToList();
			CyProgressDialog progressDialog = new CyProgressDialog();
			// The returned value goes back to EnableAllViewMans in the finally block, so the view
			// managers are re-enabled even when an exception occurs.
			bool restore = Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.MiterPointsMustUpdate);

			try
			{
				progressDialog.Text = Strings.strTimberConstruction;

				for (int i = 0; i < data.ChosenWallTypes.Count; i++)
				{
					ChosenWallType chosenWallType = data.ChosenWallTypes[i];
					// A wall qualifies when its wall type matches, its thickness is within 1e-05,
					// it has a layer at LayerIndex, and that layer's width is also within 1e-05.
					// For example, a chosen thickness of 0.24 matches a wall of 0.240004 but not
					// one of 0.24002.
					List<BaseWall> availableWalls = wallColl.Where
					(item => item.Props.WallType == chosenWallType.WallType && Math.Abs(chosenWallType.Thickness - item.Thickness) < 1e-05 &&
							chosenWallType.LayerIndex > -1 && chosenWallType.LayerIndex < item.LayoutProps.Layers.Count &&
							Math.Abs(chosenWallType.LayerThickness - item.LayoutProps.Layers[chosenWallType.LayerIndex].Width) < 1e-05).ToList();

					if (availableWalls.Count > 0)
					{
						// Both values are set on the shared settings before they are copied into
						// the walls, so each wall receives the layer index of the wall type it
						// matched.
						data.TimberConstructionProperties.LayerIndex = chosenWallType.LayerIndex;
						data.TimberConstructionProperties.IsTimberConstruction = true;

						foreach (BaseWall wall in availableWalls)
						{
							// A wall that already has timber settings gets their values
							// overwritten in place; otherwise it receives its own clone of the
							// shared settings.
							if (wall.Properties.OfType<TimberConstructionProperties>().Any())
							{
								wall.Properties.OfType<TimberConstructionProperties>().First().CopyValuesFrom(data.TimberConstructionProperties);
							}
							else
							{
								wall.Properties.Add((TimberConstructionProperties)data.TimberConstructionProperties.Clone());
							}
						}

						// With one chosen type, a single bar counts walls. With several, the
						// overall bar counts types and the second bar counts walls; with three
						// types, the second type (i = 1) shows overall 2 of 3.
						if (data.ChosenWallTypes.Count < 2)
						{
							progressDialog.OverallText = Strings.strWall + @":";
							progressDialog.ShowBothBars = false;
							progressDialog.OverallMaximum = availableWalls.Count;
							progressDialog.OverallValue = 0;
						}
						else
						{
							progressDialog.OverallText = string.Format(Strings.strWallType + @": {0}", BaseWallProperties.GetTypeDescription((int)chosenWallType.WallType));
							progressDialog.ShowBothBars = true;
							progressDialog.OverallMaximum = data.ChosenWallTypes.Count;
							progressDialog.OverallValue = i + 1;
							progressDialog.SubText = Strings.strWall + @":";
							progressDialog.SubMaximum = availableWalls.Count;
							progressDialog.SubValue = 0;
						}

						progressDialog.Show(Application.MDIWindow);

						foreach (BaseWall wall in availableWalls)
						{
							if (data.ChosenWallTypes.Count < 2)
							{
								progressDialog.OverallValue++;
								progressDialog.OverallText = string.Format(Strings.strWall + @": {0}/{1}", progressDialog.OverallValue, progressDialog.OverallMaximum);
							}
							else
							{
								progressDialog.SubValue++;
								progressDialog.SubText = string.Format(Strings.strWall + @": {0}/{1}", progressDialog.SubValue, progressDialog.SubMaximum);
							}

							// First() finds an entry because the loop above gave every matching
							// wall timber settings.
							wall.Properties.OfType<TimberConstructionProperties>().First().Compute(true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Only the message is logged; walls and types not yet processed are skipped, and
				// the finish continues to mark the document modified.
				Logging.Log(this, ex.Message);
			}
			finally
			{
				progressDialog.Close();
				Application.ActiveDocument.EnableAllViewMans(restore);

				// Clears the render manager of every open view once the walls have been
				// recomputed.
				foreach (IView view in Application.ActiveDocument.Views)
				{
					TimberConstruction.ClearRenderMan(view.ViewMap.ViewMan);
				}
			}
		}

		private List<BaseWall> FindWalls(BaseObjectCollList walls)
		{
			List<BaseWall> result = new List<BaseWall>();
			foreach (IBaseObject wall in walls)
			{
				// Keeps an object only when its runtime type is BaseWall itself; objects of
				// classes derived from BaseWall fail the first test and are left out.
				if (!wall.GetType().IsSubclassOf(typeof(BaseWall)) && wall is BaseWall)
				{
					result.Add((BaseWall)wall);
				}
			}
			return result;
		}

		#endregion
	}
}
