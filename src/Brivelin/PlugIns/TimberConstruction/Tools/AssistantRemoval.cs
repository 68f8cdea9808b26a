/*
 * Shows a dialog that lists the wall types currently flagged as timber construction within a
 * chosen scope and, on OK, switches the checked ones off and deletes their stickwork beams.
 * UpdateDialogData and the scope option set both lead to InitDGVWalls, which rebuilds the grid and
 * GlobalData.TimberWallTypes together, so grid row i describes TimberWallTypes[i]. Picking a layer
 * in a row copies that layer's thickness into the next column. When the dialog closes with OK,
 * OnFinishingDialog turns the checked rows into ChosenWallTypes, resolves each to a layer index,
 * gathers the walls of the scope again and passes them to SearchAndRemoveTimberConstruction.
 */
namespace Brivelin.PlugIns.TimberConstruction.Tools
{
	using Brivelin.CyAEC;
	using Brivelin.CyAEC.Elements;
	using Brivelin.CyAEC.Elements.TimberConstruction;
	using Brivelin.CyAEC.Elements.Wall;
	using Brivelin.CyAEC.Model;
	using Brivelin.CyCore;
	using Brivelin.CyCore.Collections;
	using Brivelin.CyCore.Document;
	using Brivelin.CyGUI;
	using Brivelin.CyGUI.Base;
	using Brivelin.CyMath;
	using Brivelin.CyUtil;
	using Brivelin.PlugIns.TimberConstruction.Resources;
	using Infragistics.Win;
	using Infragistics.Win.Misc;
	using Infragistics.Win.UltraWinEditors;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	
	public class AssistantRemoval : CyDialog
	{
		/// <summary>
		/// The handler is attached only after InitializeComponent, so nothing the designer code
		/// sets on the option set can raise it.
		/// </summary>
		public AssistantRemoval()
		{
			this.InitializeComponent();
			this.optSearchOptions.ValueChanged += new EventHandler(this.OnDialogChanged);
		}
		
		/// <summary>
		/// With any Data other than GlobalData the base initialisation is skipped and the method
		/// returns at once; every other member here casts Data to GlobalData.
		/// </summary>
		protected override void OnInitDialog(object sender, CyInitDialogEventArgs e)
		{
			if (!(this.Data is GlobalData))
			{
				return;
			}
			base.OnInitDialog(sender, e);
		}
		
		/// <summary>
		/// Runs in both directions: true reads the scope from the option set into GlobalData, false
		/// pushes GlobalData into the option set, and the grid is rebuilt either way. The
		/// updatingDialogData flag makes any call that arrives while one is running return None
		/// without touching the grid.
		/// </summary>
		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
		{
			if (this.updatingDialogData)
			{
				return UpdateDialogDataResult.None;
			}
			GlobalData globalData = this.Data as GlobalData;
			if (globalData == null)
			{
				return UpdateDialogDataResult.Fail;
			}
			this.updatingDialogData = true;
			UpdateDialogDataResult result;
			if (updateDialogData)
			{
				// The checked index is cast straight to ItemListSearchOptions, so the order of the
				// option items must match the enum's numeric values.
				globalData.SearchOptions = (ItemListSearchOptions)this.optSearchOptions.CheckedIndex;
				// Rebuilding for the new scope replaces every row, so checks already made in the
				// grid are lost.
				this.InitDGVWalls(globalData);
				result = UpdateDialogDataResult.OK;
			}
			else
			{
				// Setting CheckedIndex can raise ValueChanged; the flag set above keeps a nested
				// call from starting a second rebuild.
				this.optSearchOptions.CheckedIndex = (int)globalData.SearchOptions;
				this.InitDGVWalls(globalData);
				result = UpdateDialogDataResult.Save;
			}
			this.updatingDialogData = false;
			return result;
		}
		
		protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
		{
			base.OnFinishingDialog(sender, e);
			if (e.Result == DialogResult.OK)
			{
				GlobalData globalData = this.Data as GlobalData;
				if (globalData == null)
				{
					return;
				}
				// Cleared on every OK, so the list holds only the rows checked when the dialog
				// closed.
				globalData.ChosenWallTypes.Clear();
				for (int i = 0; i < this.dgvWalls.Rows.Count; i++)
				{
					// Row i is read together with TimberWallTypes[i]; a checked row whose
					// thickness cells do not parse is skipped and adds nothing.
					if ((bool)((DataGridViewCheckBoxCell)this.dgvWalls.Rows[i].Cells[0]).Value)
					{
						ChosenWallType chosenWallType = new ChosenWallType();
						chosenWallType.WallType = globalData.TimberWallTypes[i].WallType;
						double thickness;
						if (!double.TryParse(this.dgvWalls.Rows[i].Cells[2].Value.ToString(), out thickness))
						{
							continue;
						}
						chosenWallType.Thickness = thickness;
						chosenWallType.LayerName = this.dgvWalls.Rows[i].Cells[3].Value.ToString();
						double layerThickness;
						if (!double.TryParse(this.dgvWalls.Rows[i].Cells[4].Value.ToString(), out layerThickness))
						{
							continue;
						}
						chosenWallType.LayerThickness = layerThickness;
						int layerIndex = -1;
						bool found = false;
						// Finds the first entry with the same wall type and thickness within
						// 1E-05, then the first layer whose name and thickness both match. For
						// example, layers "A" 0.02 and "B" 0.16 with "B" chosen give index 1. Two
						// rows with the same type and thickness resolve through the first such
						// entry.
						foreach (TimberWallType timberWallType in from type in globalData.TimberWallTypes
						where type.WallType == chosenWallType.WallType && Math.Abs(type.Thickness - chosenWallType.Thickness) < 1E-05
						select type)
						{
							for (int j = 0; j < timberWallType.LayerNameList.Count; j++)
							{
								if (timberWallType.LayerNameList[j] == chosenWallType.LayerName && Math.Abs(timberWallType.LayerThicknessList[j] - chosenWallType.LayerThickness) < 1E-05)
								{
									layerIndex = j;
									found = true;
									break;
								}
							}
							if (found)
							{
								break;
							}
						}
						// If nothing matched, the index stays -1, and
						// SearchAndRemoveTimberConstruction then skips this entry because its
						// filter needs LayerIndex > -1.
						chosenWallType.LayerIndex = layerIndex;
						globalData.ChosenWallTypes.Add(chosenWallType);
					}
				}
				// The grid holds wall types, not walls, so the walls are collected again for the
				// same scope from the active document.
				BEnvironment environment = AECManager.GetEnvironment(Brivelin.CyCore.Application.ActiveDocument);
				switch (globalData.SearchOptions)
				{
					case ItemListSearchOptions.All:
						this.SearchAndRemoveTimberConstruction(Brivelin.CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseWall>(false));
						break;
					case ItemListSearchOptions.Buildings:
						// With no buildings nothing is removed, although ChosenWallTypes has
						// already been filled above.
						if (environment.Buildings.Count <= 0)
						{
							break;
						}
						BaseObjectCollList baseObjectCollList = new BaseObjectCollList();
						foreach (BBuilding building in environment.Buildings)
						{
							baseObjectCollList.AddRange(building.GetObjects(false));
						}
						this.SearchAndRemoveTimberConstruction(baseObjectCollList.OfType<BaseWall>());
						break;
					case ItemListSearchOptions.CurrentBuilding:
						this.SearchAndRemoveTimberConstruction(environment.CurrentBuilding.GetObjects(false).OfType<BaseWall>());
						break;
					case ItemListSearchOptions.CurrentStory:
						this.SearchAndRemoveTimberConstruction(environment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<BaseWall>());
						break;
				}
			}
		}
		
		/// <summary>
		/// Returns one TimberWallType for each distinct wall that is still flagged as timber
		/// construction and is not a dormer wall, in the order of the input list.
		/// </summary>
		private List<TimberWallType> SearchForTimberWallTypes(List<BaseWall> walls)
		{
			List<TimberWallType> timberWallTypes = new List<TimberWallType>();
			// Walls that TimberWallComparer treats as equal are merged, so each row stands for the
			// first wall of its kind.
			List<BaseWall> distinctWalls = walls.Distinct(new TimberWallComparer()).ToList<BaseWall>();
			// Drops walls with no TimberConstructionProperties and walls whose first such property
			// has IsTimberConstruction set to false.
			distinctWalls.RemoveAll((BaseWall wall) => (wall.Properties.OfType<TimberConstructionProperties>().Any<TimberConstructionProperties>() && !wall.Properties.OfType<TimberConstructionProperties>().First<TimberConstructionProperties>().IsTimberConstruction) || !wall.Properties.OfType<TimberConstructionProperties>().Any<TimberConstructionProperties>());
			foreach (BaseWall baseWall in distinctWalls)
			{
				// Dormer and dormer-part walls never become rows.
				if (!baseWall.Props.WallType.HasFlag(WallType.Dormer) && !baseWall.Props.WallType.HasFlag(WallType.DormerPart))
				{
					Image image = baseWall.LayoutProps.CreatePreviewImage(100, 100);
					List<string> layerNameList = new List<string>();
					List<double> layerThicknessList = new List<double>();
					foreach (BaseLayer baseLayer in baseWall.LayoutProps.Layers)
					{
						layerNameList.Add(baseLayer.Name);
						layerThicknessList.Add(baseLayer.Width);
					}
					// The layer name and thickness lists are filled in step from the same layer
					// loop, so index j refers to the same layer in both.
					TimberWallType timberWallType = new TimberWallType(baseWall.Props.WallType, baseWall.Thickness, layerNameList, layerThicknessList, image);
					timberWallTypes.Add(timberWallType);
				}
			}
			return timberWallTypes;
		}
		
		/// <summary>
		/// Keeps the editor shown for the current cell; the cast gives null for any editor that is
		/// not a ComboBox.
		/// </summary>
		private void dgvWalls_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			this.comboBoxLayers = (e.Control as ComboBox);
		}
		
		/// <summary>
		/// When editing of the layer column ends, writes the selected layer's thickness into the
		/// layer thickness column of the same row.
		/// </summary>
		private void dgvWalls_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			GlobalData globalData = this.Data as GlobalData;
			if (globalData == null)
			{
				return;
			}
			if (e.ColumnIndex == 3 && this.comboBoxLayers != null && globalData.TimberWallTypes.Count > 0)
			{
				DataGridViewTextBoxCell dataGridViewTextBoxCell = (DataGridViewTextBoxCell)this.dgvWalls[e.ColumnIndex + 1, e.RowIndex];
				// Combo items were added in LayerNameList order, so SelectedIndex also indexes
				// LayerThicknessList: picking the second layer writes LayerThicknessList[1].
				dataGridViewTextBoxCell.Value = globalData.TimberWallTypes[e.RowIndex].LayerThicknessList[this.comboBoxLayers.SelectedIndex];
			}
		}
		
		/// <summary>
		/// Does the same update as dgvWalls_CellEndEdit when the mouse leaves the layer cell while
		/// it is still being edited, so the thickness follows the selection before the edit is
		/// committed.
		/// </summary>
		private void dgvWalls_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
		{
			GlobalData globalData = this.Data as GlobalData;
			if (globalData == null)
			{
				return;
			}
			// RowIndex > 0 also leaves out the header row, which has index -1, and the first data
			// row. Only the row whose layer cell is being edited takes the editor's index.
			if (e.ColumnIndex == 3 && e.RowIndex > 0 && this.comboBoxLayers != null && globalData.TimberWallTypes.Count > 0 && this.dgvWalls.IsCurrentCellInEditMode && e.RowIndex == this.dgvWalls.CurrentCellAddress.Y)
			{
				DataGridViewTextBoxCell dataGridViewTextBoxCell = (DataGridViewTextBoxCell)this.dgvWalls[e.ColumnIndex + 1, e.RowIndex];
				dataGridViewTextBoxCell.Value = globalData.TimberWallTypes[e.RowIndex].LayerThicknessList[this.comboBoxLayers.SelectedIndex];
			}
		}
		
		private void InitDGVWalls(GlobalData data)
		{
			this.dgvWalls.Rows.Clear();
			// Cleared before the scope switch, so a Buildings scope with no buildings leaves both
			// the list and the grid empty.
			data.TimberWallTypes.Clear();
			BEnvironment environment = AECManager.GetEnvironment(Brivelin.CyCore.Application.ActiveDocument);
			switch (data.SearchOptions)
			{
				case ItemListSearchOptions.All:
					data.TimberWallTypes = this.SearchForTimberWallTypes(Brivelin.CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseWall>(false).ToList<BaseWall>());
					break;
				case ItemListSearchOptions.Buildings:
					if (environment.Buildings.Count > 0)
					{
						BaseObjectCollList baseObjectCollList = new BaseObjectCollList();
						foreach (BBuilding building in environment.Buildings)
						{
							baseObjectCollList.AddRange(building.GetObjects(false));
						}
						data.TimberWallTypes = this.SearchForTimberWallTypes(baseObjectCollList.OfType<BaseWall>().ToList<BaseWall>());
					}
					break;
				case ItemListSearchOptions.CurrentBuilding:
					data.TimberWallTypes = this.SearchForTimberWallTypes(environment.CurrentBuilding.GetObjects(false).OfType<BaseWall>().ToList<BaseWall>());
					break;
				case ItemListSearchOptions.CurrentStory:
					data.TimberWallTypes = this.SearchForTimberWallTypes(environment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<BaseWall>().ToList<BaseWall>());
					break;
			}
			if (data.TimberWallTypes.Count > 0)
			{
				foreach (TimberWallType timberWallType in data.TimberWallTypes)
				{
					// Cell order is 0 check, 1 type text, 2 thickness, 3 layer, 4 layer thickness,
					// 5 image; OnFinishingDialog and the cell handlers read these indexes.
					int index = this.dgvWalls.Rows.Add(new object[]
					{
						false,
						BaseWallProperties.GetTypeDescription((int)timberWallType.WallType),
						timberWallType.Thickness,
						string.Empty,
						timberWallType.LayerThicknessList[0],
						timberWallType.LayerImage
					});
					// Each row gets its own layer items because wall types differ in their layers;
					// the column settings are set again for every row.
					DataGridViewComboBoxCell dataGridViewComboBoxCell = (DataGridViewComboBoxCell)this.dgvWalls[3, index];
					DataGridViewComboBoxColumn dataGridViewComboBoxColumn = (DataGridViewComboBoxColumn)this.dgvWalls.Columns[3];
					dataGridViewComboBoxColumn.DisplayMember = "Item";
					dataGridViewComboBoxColumn.ValueMember = "Value";
					dataGridViewComboBoxColumn.ValueType = typeof(string);
					foreach (string layerName in timberWallType.LayerNameList)
					{
						dataGridViewComboBoxCell.Items.Add(layerName);
					}
					// The first layer is preselected, which matches LayerThicknessList[0] already
					// placed in column 4.
					dataGridViewComboBoxCell.Value = dataGridViewComboBoxCell.Items[0].ToString();
				}
			}
		}
		
		/// <summary>
		/// For each chosen type, turns off timber construction on the matching walls, recomputes
		/// them and deletes their stickwork beams, showing progress.
		/// </summary>
		private void SearchAndRemoveTimberConstruction(IEnumerable<BaseWall> walls)
		{
			GlobalData globalData = this.Data as GlobalData;
			if (globalData == null)
			{
				return;
			}
			List<BaseWall> foundWalls = walls.ToList<BaseWall>();
			CyProgressDialog progressDialog = new CyProgressDialog();
			progressDialog.Text = Strings.strTimberConstruction;
			// The returned state is saved so the finally block can restore the view managers even
			// if an exception escapes.
			bool viewManEnableState = Brivelin.CyCore.Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.AlwaysByDefault);
			try
			{
				for (int i = 0; i < globalData.ChosenWallTypes.Count; i++)
				{
					ChosenWallType chosenWallType = globalData.ChosenWallTypes[i];
					// A wall matches only if its type and thickness agree and the chosen layer
					// index exists on it with the same width within 1E-05.
					List<BaseWall> wallsOfType = (from wall in foundWalls
					where wall.Props.WallType == chosenWallType.WallType && Math.Abs(chosenWallType.Thickness - wall.Thickness) < 1E-05 && chosenWallType.LayerIndex > -1 && chosenWallType.LayerIndex < wall.LayoutProps.Layers.Count && Math.Abs(chosenWallType.LayerThickness - wall.LayoutProps.Layers[chosenWallType.LayerIndex].Width) < 1E-05
					select wall).ToList<BaseWall>();
					if (wallsOfType.Count > 0)
					{
						// The shared template is set once per chosen type before being copied onto
						// that type's walls.
						globalData.TimberConstructionProperties.LayerIndex = chosenWallType.LayerIndex;
						globalData.TimberConstructionProperties.IsTimberConstruction = false;
						globalData.TimberConstructionProperties.BlockChanges = false;
						foreach (BaseWall baseWall in wallsOfType)
						{
							if (baseWall.Properties.OfType<TimberConstructionProperties>().Any<TimberConstructionProperties>())
							{
								baseWall.Properties.OfType<TimberConstructionProperties>().First<TimberConstructionProperties>().CopyValuesFrom(globalData.TimberConstructionProperties);
							}
							else
							{
								// A clone is added so that each wall gets its own properties
								// object rather than the shared template.
								baseWall.Properties.Add((TimberConstructionProperties)globalData.TimberConstructionProperties.Clone());
							}
						}
						// With a single chosen type one bar counts walls; with several, the
						// overall bar shows type i+1 of the count and a sub bar counts walls.
						if (globalData.ChosenWallTypes.Count < 2)
						{
							progressDialog.OverallText = Strings.strWall + ":";
							progressDialog.ShowBothBars = false;
							progressDialog.OverallMaximum = wallsOfType.Count;
							progressDialog.OverallValue = 0;
						}
						else
						{
							progressDialog.OverallText = string.Format(Strings.strWallType + ": {0}", BaseWallProperties.GetTypeDescription((int)chosenWallType.WallType));
							progressDialog.ShowBothBars = true;
							progressDialog.OverallMaximum = globalData.ChosenWallTypes.Count;
							progressDialog.OverallValue = i + 1;
							progressDialog.SubText = Strings.strWall + ":";
							progressDialog.SubMaximum = wallsOfType.Count;
							progressDialog.SubValue = 0;
						}
						progressDialog.Show(Brivelin.CyCore.Application.MDIWindow);
						foreach (BaseWall baseWall in wallsOfType)
						{
							try
							{
								if (globalData.ChosenWallTypes.Count < 2)
								{
									progressDialog.OverallValue++;
									progressDialog.OverallText = string.Format(Strings.strWall + ": {0}/{1}", progressDialog.OverallValue, progressDialog.OverallMaximum);
								}
								else
								{
									progressDialog.SubValue++;
									progressDialog.SubText = string.Format(Strings.strWall + ": {0}/{1}", progressDialog.SubValue, progressDialog.SubMaximum);
								}
								// The properties are certain to exist here because the loop above
								// added them to any wall that lacked them.
								baseWall.Properties.OfType<TimberConstructionProperties>().First<TimberConstructionProperties>().Compute(false);
								List<BaseWoodenBeam> parts = (from beam in baseWall.Children.OfType<BaseWoodenBeam>()
								where beam.BeamProps.TimberFramePartType == TimberFramePartType.Stickwork
								select beam).ToList<BaseWoodenBeam>();
								if (parts.Count > 0)
								{
									// The wall is taken out of the view managers while its
									// stickwork beams are detached and deleted, then inserted
									// again.
									Brivelin.CyCore.Application.ActiveDocument.ViewManRemove(baseWall, false);
									BaseObjectCollList baseObjectCollList = new BaseObjectCollList();
									foreach (BaseWoodenBeam baseWoodenBeam in parts)
									{
										baseObjectCollList.Add(baseWoodenBeam);
									}
									foreach (BaseWoodenBeam child in parts)
									{
										baseWall.RemoveChildElement(child, false);
									}
									// The beams are first detached from the wall, then removed
									// from the document with undo.
									Brivelin.CyCore.Application.ActiveDocument.Remove(baseObjectCollList, UndoMode.WithUndo);
									Brivelin.CyCore.Application.ActiveDocument.ViewManInsert(baseWall, false);
								}
							}
							catch (Exception ex)
							{
								// A failing wall is logged and the loop moves on to the next wall.
								Logging.Log(this, ex.Message);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Log(this, ex.Message);
			}
			finally
			{
				// Runs even after an exception, so the progress dialog always closes and the view
				// managers get their saved state back before all views are refreshed.
				progressDialog.Close();
				progressDialog = null;
				Brivelin.CyCore.Application.ActiveDocument.EnableAllViewMans(viewManEnableState);
				Brivelin.CyCore.Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.ObjectAdded, null);
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Adds three scope items to the option set and six grid columns in the order whose indexes
		/// the rest of the class relies on.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssistantRemoval));
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            this.grpChooseScope = new Infragistics.Win.Misc.UltraGroupBox();
            this.optSearchOptions = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.grpActivation = new Infragistics.Win.Misc.UltraGroupBox();
            this.dgvWalls = new System.Windows.Forms.DataGridView();
            this.clmActivate = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clmWallType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmWallThickness = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmLayers = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.ColumnLayerThickness = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmLayerImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.lblActivateWalls = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grpChooseScope)).BeginInit();
            this.grpChooseScope.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivation)).BeginInit();
            this.grpActivation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvWalls)).BeginInit();
            this.SuspendLayout();
            // 
            // grpChooseScope
            // 
            this.grpChooseScope.Controls.Add(this.optSearchOptions);
            resources.ApplyResources(this.grpChooseScope, "grpChooseScope");
            this.grpChooseScope.Name = "grpChooseScope";
            // 
            // optSearchOptions
            // 
            this.optSearchOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.Dotted;
            valueListItem1.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem1, "valueListItem2");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem2, "valueListItem3");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "ValueListItem3";
            resources.ApplyResources(valueListItem3, "valueListItem4");
            valueListItem3.ForceApplyResources = "";
            this.optSearchOptions.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.optSearchOptions.ItemSpacingVertical = 8;
            resources.ApplyResources(this.optSearchOptions, "optSearchOptions");
            this.optSearchOptions.Name = "optSearchOptions";
            // 
            // grpActivation
            // 
            this.grpActivation.Controls.Add(this.dgvWalls);
            this.grpActivation.Controls.Add(this.lblActivateWalls);
            resources.ApplyResources(this.grpActivation, "grpActivation");
            this.grpActivation.Name = "grpActivation";
            // 
            // dgvWallTypes
            // 
            this.dgvWalls.AllowUserToAddRows = false;
            this.dgvWalls.AllowUserToDeleteRows = false;
            this.dgvWalls.AllowUserToResizeColumns = false;
            this.dgvWalls.AllowUserToResizeRows = false;
            this.dgvWalls.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvWalls.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWalls.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmActivate,
            this.clmWallType,
            this.clmWallThickness,
            this.clmLayers,
            this.ColumnLayerThickness,
            this.clmLayerImage});
            resources.ApplyResources(this.dgvWalls, "dgvWallTypes");
            this.dgvWalls.Name = "dgvWallTypes";
            this.dgvWalls.RowHeadersVisible = false;
            this.dgvWalls.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvWalls_CellEndEdit);
            this.dgvWalls.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvWalls_CellMouseLeave);
            this.dgvWalls.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvWalls_EditingControlShowing);
            // 
            // clmActivate
            // 
            resources.ApplyResources(this.clmActivate, "clmActivate");
            this.clmActivate.Name = "clmActivate";
            // 
            // clmWallType
            // 
            resources.ApplyResources(this.clmWallType, "clmWallType");
            this.clmWallType.Name = "clmWallType";
            this.clmWallType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmWallThickness
            // 
            resources.ApplyResources(this.clmWallThickness, "clmWallThickness");
            this.clmWallThickness.Name = "clmWallThickness";
            this.clmWallThickness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmLayers
            // 
            resources.ApplyResources(this.clmLayers, "clmLayers");
            this.clmLayers.Name = "clmLayers";
            this.clmLayers.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmLayers.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnLayerThickness
            // 
            resources.ApplyResources(this.ColumnLayerThickness, "ColumnLayerThickness");
            this.ColumnLayerThickness.Name = "ColumnLayerThickness";
            this.ColumnLayerThickness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // clmLayerImage
            // 
            resources.ApplyResources(this.clmLayerImage, "clmLayerImage");
            this.clmLayerImage.Name = "clmLayerImage";
            this.clmLayerImage.ReadOnly = true;
            this.clmLayerImage.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmLayerImage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lblActivateWalls
            // 
            resources.ApplyResources(this.lblActivateWalls, "lblActivateWalls");
            this.lblActivateWalls.Name = "lblActivateWalls";
            // 
            // AssistantRemoval
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpActivation);
            this.Controls.Add(this.grpChooseScope);
            this.Name = "AssistantRemoval";
            this.Controls.SetChildIndex(this.grpChooseScope, 0);
            this.Controls.SetChildIndex(this.grpActivation, 0);
            ((System.ComponentModel.ISupportInitialize)(this.grpChooseScope)).EndInit();
            this.grpChooseScope.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivation)).EndInit();
            this.grpActivation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWalls)).EndInit();
            this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Latest ComboBox editor from dgvWalls_EditingControlShowing; its SelectedIndex picks the
		/// layer thickness copied into column 4.
		/// </summary>
		private ComboBox comboBoxLayers;
		
		private IContainer components;
		
		private UltraGroupBox grpChooseScope;
		
		/// <summary>
		/// Its checked index is cast to and from ItemListSearchOptions in UpdateDialogData.
		/// </summary>
		private UltraOptionSet optSearchOptions;
		
		private UltraGroupBox grpActivation;
		

		/// <summary>
		/// One row per entry of GlobalData.TimberWallTypes, in the same order; row indexes are used
		/// as list indexes.
		/// </summary>
		private DataGridView dgvWalls;
		
		private System.Windows.Forms.Label lblActivateWalls;
		
		private DataGridViewCheckBoxColumn clmActivate;
		
		private DataGridViewTextBoxColumn clmWallType;
		
		private DataGridViewTextBoxColumn clmWallThickness;
		
		private DataGridViewComboBoxColumn clmLayers;
		
		private DataGridViewTextBoxColumn ColumnLayerThickness;
		
		private DataGridViewImageColumn clmLayerImage;
	}
}
