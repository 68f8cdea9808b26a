/*
 * A wizard page that finds the wall types in the active document within a chosen scope and lists
 * them in a grid, where the user ticks walls and picks one layer of each. UpdateDialogData moves
 * the scope option between the option set and GlobalData, and in both directions rebuilds the grid
 * through addDataToList, which fills GlobalData.TimberWallTypes via getWallTypes and adds one row
 * per entry in the same order. Grid row i and TimberWallTypes[i] therefore describe the same wall
 * type, and the edit handlers and OnPageDeactivating depend on that. The layer combo box captured
 * while editing is shared with the handlers that copy the chosen layer's thickness into the next
 * column. When the page is left, the ticked rows are turned into GlobalData.ChosenWallTypes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;

using Cad.CyAEC.Model;
using Cad.PlugIns.TimberConstruction.Resources;


namespace Cad.PlugIns.TimberConstruction.Tools
{
    #region •+•+•+•+•+•+• AssistentEinstiegsVorgaben •+•+•+•+•+•+•

	public class AssistantGlobalPage : CyWizardPage
    {
        /// <summary>
        /// Editing control of the layer column, set by EditingControlShowing; its SelectedIndex is
        /// used by CellEndEdit and CellMouseLeave as an index into the row's LayerThicknessList.
        /// </summary>
        private ComboBox _cmbLayers;

        #region •••••• Initialisierung ••••••

        private IContainer components = null;
        private Infragistics.Win.Misc.UltraGroupBox grpChooseScope;
        private UltraOptionSet optSearchOptions;
        private Infragistics.Win.Misc.UltraGroupBox grpActivation;
        private DataGridView dgvWallTypes;
        private Label lblActivateWalls;
        /// <summary>
        /// Column order is fixed in InitializeComponent: check box 0, wall type 1, wall thickness
        /// 2, layer 3, layer thickness 4, image 5. The handlers and OnPageDeactivating address
        /// cells by these numbers, so reordering columns breaks them.
        /// </summary>
        private DataGridViewCheckBoxColumn clmActivate;
        private DataGridViewTextBoxColumn clmWallType;
        private DataGridViewTextBoxColumn clmWallThickness;
        private DataGridViewComboBoxColumn clmLayers;
        private DataGridViewTextBoxColumn ColumnLayerThickness;
        private DataGridViewImageColumn clmLayerImage;


        public AssistantGlobalPage()
		{
            InitializeComponent();
			optSearchOptions.ValueChanged +=new EventHandler(OnWizardPageChanged);
		}

		#endregion

		#region ••••••• OnInitDialogPage(...) ••••••

		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e) 
		{

            // Without GlobalData the base initialisation is skipped altogether.
            if (!(Data is GlobalData))
            {
                return;
            }

			base.OnInitDialogPage (sender, e);
		}


        #endregion

        #region ••••••• UpdateDialogData(...) ••••••

        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // The flag is set for the length of an update, so a nested call caused by changing a
            // control here returns None and leaves the data alone.
            if (updatingDialogData)
            {
                return UpdateDialogDataResult.None;
            }

            // // •••• Retrieve the data
            GlobalData varData = Data as GlobalData;
            if (varData == null)
            {
                return UpdateDialogDataResult.Failed;
            }

            UpdateDialogDataResult returnvalue = UpdateDialogDataResult.None;
            // // •••• Update the data

            updatingDialogData = true;
            

            if (updateDialogData == true) 
            {
                // The checked index is cast straight to ItemListSearchOptions, so the order of the
                // option items must match the enum values.
                varData.SearchOptions = (ItemListSearchOptions)this.optSearchOptions.CheckedIndex;
                              
                // Reading back also rebuilds the grid, so a changed scope is applied to the list
                // at once.
                addDataToList(varData);

                 returnvalue = UpdateDialogDataResult.RetrievedDataSucceeded;
            }
            else
            {
                // // •••• Update the dialog

                this.optSearchOptions.CheckedIndex = (int)varData.SearchOptions;
                 
                addDataToList(varData);

                returnvalue = UpdateDialogDataResult.UpdateDialogDataSucceeded;
            }
            updatingDialogData = false;
            return returnvalue;
        }
        #endregion
        
        #region ••••••• OnPageDeactivating(...) ••••••

		public override void OnPageDeactivating(CyWizard sender, CyWizardPageSelectionCancelEventArgs cea)
		{
			GlobalData varData = this.Data as GlobalData;
			if (varData == null)
			{
				return;
			}

            // The chosen list is rebuilt from scratch each time the page is left.
            varData.ChosenWallTypes.Clear();

            // Row i stands for TimberWallTypes[i], because addDataToList adds rows in list order.
            for (int i = 0; i < dgvWallTypes.Rows.Count; i++)
            {
                // Rows are added ticked, so every row is taken unless the user clears its check
                // box.
                if((bool)((DataGridViewCheckBoxCell)dgvWallTypes.Rows[i].Cells[0]).Value)
                {
                    ChosenWallType chosenWallType = new ChosenWallType();

                    chosenWallType.WallType = varData.TimberWallTypes[i].WallType;

                    double thickness;

                    // The thickness cell holds the double written by addDataToList; a row whose
                    // text does not parse is skipped without a message.
                    if (Double.TryParse(dgvWallTypes.Rows[i].Cells[2].Value.ToString(), out thickness))
                    {
                        chosenWallType.Thickness = thickness;
                        // The layer name is the combo text, where a null layer name appears as
                        // Strings.strUnknown.
                        chosenWallType.LayerName = dgvWallTypes.Rows[i].Cells[3].Value.ToString();
                        if (Double.TryParse(dgvWallTypes.Rows[i].Cells[4].Value.ToString(), out thickness))
                        {
                            chosenWallType.LayerThickness = thickness;

                            // Stays -1 when no layer matches both name and thickness.
                            int index = -1;
                            bool found = false;

                            // The layer is found again by value: first the entry with the same
                            // wall type and a thickness within 0.00001, then its first layer with
                            // the same name and width. With layers Board 0.02 and Insulation 0.12,
                            // choosing Insulation with 0.12 gives index 1; two identical layers
                            // always resolve to the first.
                            foreach (var item in varData.TimberWallTypes.Where(tv => tv.WallType == chosenWallType.WallType && Math.Abs(tv.Thickness - chosenWallType.Thickness) < 0.00001))
                            {
                                for (int j = 0; j < item.LayerNameList.Count; j++)
                                {
                                    // Null names are compared as strUnknown, matching how the
                                    // combo shows them.
                                    if ((item.LayerNameList[j] ?? Strings.strUnknown) == chosenWallType.LayerName && Math.Abs(item.LayerThicknessList[j] - chosenWallType.LayerThickness) < 0.00001)
                                    {
                                        index = j;
                                        found =true;
                                        break;
                                    }
                                }
                                if (found)
                                {
                                    break;
                                }
                            }
                            chosenWallType.LayerIndex = index;

                            varData.ChosenWallTypes.Add(chosenWallType);
                        }
                    }
                }
            }
            return;            
        }
        #endregion

        #region ••••••• addDataToList(...) ••••••
        private void addDataToList(GlobalData varData)
        {
            // Rows and list are cleared together so their indices stay aligned.
            dgvWallTypes.Rows.Clear();
            // The list is rebuilt on every call, so grid rows and TimberWallTypes stay in step by
            // index. The old preview images are released with it.
            foreach (var timberWall in varData.TimberWallTypes) timberWall.LayerImage?.Dispose();
            varData.TimberWallTypes.Clear();

            BEnvironment environment = AECManager.GetEnvironment(CyCore.Application.ActiveDocument);
                
            switch (varData.SearchOptions)
            {
                case ItemListSearchOptions.All :
                    // All scans every wall in the document.
                    varData.TimberWallTypes = getWallTypes(CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseWall>(false, null).ToList<BaseWall>());
                    break;
                case ItemListSearchOptions.Buildings :
                    // With no buildings the list stays empty and the grid shows no rows.
                    if (environment.Buildings.Count > 0)
                    {
                        BaseObjectCollList baseObjectCollList = new BaseObjectCollList();
                        foreach (var building in environment.Buildings)
                        {
                            // Objects of all buildings are pooled before walls are filtered out
                            // and grouped by getWallTypes.
                            baseObjectCollList.AddRange(building.GetObjects(false));
                        }
                        varData.TimberWallTypes = getWallTypes(baseObjectCollList.OfType<BaseWall>().ToList<BaseWall>());
                    }
                    break;
                case ItemListSearchOptions.CurrentBuilding :
                    varData.TimberWallTypes = getWallTypes(environment.CurrentBuilding.GetObjects(false).OfType<BaseWall>().ToList<BaseWall>());
                    break;
                case ItemListSearchOptions.CurrentStory :
                    // Only walls of the current story of the current building are taken.
                    varData.TimberWallTypes = getWallTypes(environment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<BaseWall>().ToList<BaseWall>());
                    break;
            }
            if (varData.TimberWallTypes.Count > 0)
            {
                foreach (var timberWall in varData.TimberWallTypes)
                {
                    // Values follow the column order; the layer thickness starts as that of the
                    // first layer, which matches the combo selection set below. Each entry needs
                    // at least one layer, as index 0 is read here.
                    int index = dgvWallTypes.Rows.Add(true, Cad.CyAEC.Elements.Wall.BaseWallProperties.GetTypeDescription((int)timberWall.WallType), timberWall.Thickness, "", timberWall.LayerThicknessList[0], timberWall.LayerImage);
                    DataGridViewComboBoxCell layerCell = (DataGridViewComboBoxCell)dgvWallTypes[3,index];
                    DataGridViewComboBoxColumn layerColumn = (DataGridViewComboBoxColumn)dgvWallTypes.Columns[3];
                    // Items are plain strings, shown and stored as the same text.
                    layerColumn.DisplayMember = "Item";
                    layerColumn.ValueMember = "Value";
                    layerColumn.ValueType = typeof(String);
                    // Combo items are added in layer order, so the combo index equals the index in
                    // LayerNameList and LayerThicknessList.
                    for (int i = 0; i < timberWall.LayerNameList.Count; i++)
                    {                    
                        string layerName = timberWall.LayerNameList[i];
                        if (layerName == null)
                        {
                            layerName = Strings.strUnknown;
                        }
                        layerCell.Items.Add(layerName);
                    }
                    // Selecting the first layer keeps the combo consistent with the thickness
                    // shown in column 4.
                    layerCell.Value = layerCell.Items[0].ToString();
                }
            }
        }
        #endregion

        #region ••••••• getWallTypes(...) ••••••

        /// <summary>
        /// Reduces the walls to distinct entries with TimberWallComparer, skips bearers, strip
        /// foundations, opening frames and studs, and records each remaining wall's type,
        /// thickness, layers and a 100 by 100 preview.
        /// </summary>
        private List<TimberWallType> getWallTypes(List<BaseWall> allWalls)
        {
            List<TimberWallType> retValue = new List<TimberWallType>();
            var wallComparer = new TimberWallComparer();

            foreach (var wall in allWalls.Distinct(wallComparer).ToList<BaseWall>())
            {
                if (wall is BaseBearer || wall is BaseStripFoundation || wall.Props.WallType == WallType.OpeningFrame || wall.Props.WallType == WallType.Stud)
                {
                    continue;
                }

                // Preview Image des Layer-Aufbaus
                Image img = wall.LayoutProps.CreatePreviewImage(100, 100);

                List<string> layerNames = new List<string>();
                List<double> layerThicknesses = new List<double>();

                // Names and widths are parallel lists: index j in one belongs to index j in the
                // other.
                foreach (var layer in wall.LayoutProps.Layers)
                {
                    layerNames.Add(layer.Name);
                    layerThicknesses.Add(layer.Width);
                }

                TimberWallType timberWallType = new TimberWallType(wall.Props.WallType, wall.Thickness, layerNames, layerThicknesses, img);
                retValue.Add(timberWallType);
                // The image now belongs to the TimberWallType; addDataToList disposes it on the
                // next rebuild.
                img = null;
            }
            return retValue;
        }
        #endregion
     
        #region ••••••• dgvWallTypes_EditingControlShowing(...) ••••••
        private void dgvWallTypes_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Keeps the last editing control shown; it stays set after editing ends, so it is
            // read only for the cell being edited.
            _cmbLayers = e.Control as ComboBox;
        }
        #endregion
     
        #region ••••••• dgvWallTypes_CellEndEdit(...) ••••••
        /// <summary>
        /// After a layer is chosen in column 3, writes that layer's thickness into column 4 of the
        /// same row; for example, SelectedIndex 1 writes LayerThicknessList[1].
        /// </summary>
        private void dgvWallTypes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            GlobalData varData = this.Data as GlobalData;
            if (varData == null)
            {
                return;
            }
            
            // Only the layer column is handled, and only once a combo box has been shown and the
            // list has entries.
            if (e.ColumnIndex == 3 && _cmbLayers != null && varData.TimberWallTypes.Count > 0)
            {
                ((DataGridViewTextBoxCell)dgvWallTypes[e.ColumnIndex + 1, e.RowIndex]).Value = varData.TimberWallTypes[e.RowIndex].LayerThicknessList[_cmbLayers.SelectedIndex];
            }
        }
        #endregion

        #region ••••••• dgvWallTypes_CellMouseLeave(...) ••••••

        /// <summary>
        /// Updates the thickness while the layer combo is still open, when the pointer leaves the
        /// layer cell of the row being edited.
        /// </summary>
        private void dgvWallTypes_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {

            GlobalData varData = this.Data as GlobalData;
            if (varData == null)
            {
                return;
            }

            // Applies only to rows after the first, in edit mode, on the current row, so the
            // captured combo belongs to that cell.
            if (e.ColumnIndex == 3 && e.RowIndex > 0 && _cmbLayers != null && varData.TimberWallTypes.Count > 0 && dgvWallTypes.IsCurrentCellInEditMode && e.RowIndex == dgvWallTypes.CurrentCellAddress.Y)
            {
                ((DataGridViewTextBoxCell)dgvWallTypes[e.ColumnIndex + 1, e.RowIndex]).Value = varData.TimberWallTypes[e.RowIndex].LayerThicknessList[_cmbLayers.SelectedIndex];
            }
        }
        #endregion

        #region ••••••• Dispose(...) ••••••

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the preview images are released when
            // the list is rebuilt.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ••••••• InitializeComponent(...) ••••••

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AssistantGlobalPage));
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            grpChooseScope = new Infragistics.Win.Misc.UltraGroupBox();
            optSearchOptions = new UltraOptionSet();
            grpActivation = new Infragistics.Win.Misc.UltraGroupBox();
            dgvWallTypes = new DataGridView();
            this.clmActivate = new DataGridViewCheckBoxColumn();
            this.clmWallType = new DataGridViewTextBoxColumn();
            this.clmWallThickness = new DataGridViewTextBoxColumn();
            this.clmLayers = new DataGridViewComboBoxColumn();
            this.ColumnLayerThickness = new DataGridViewTextBoxColumn();
            clmLayerImage = new DataGridViewImageColumn();
            lblActivateWalls = new Label();
            ((System.ComponentModel.ISupportInitialize)(grpChooseScope)).BeginInit();
            grpChooseScope.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(optSearchOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(grpActivation)).BeginInit();
            grpActivation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dgvWallTypes)).BeginInit();
            this.SuspendLayout();
            // grpChooseScope
            grpChooseScope.Controls.Add(optSearchOptions);
            resources.ApplyResources(grpChooseScope, "grpChooseScope");
            grpChooseScope.Name = "grpChooseScope";
            // optSearchOptions
            optSearchOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem1, "valueListItem2");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem2, "valueListItem3");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "ValueListItem3";
            resources.ApplyResources(valueListItem3, "valueListItem4");
            valueListItem3.ForceApplyResources = "";
            optSearchOptions.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            optSearchOptions.ItemSpacingVertical = 8;
            resources.ApplyResources(optSearchOptions, "optSearchOptions");
            optSearchOptions.Name = "optSearchOptions";
            // grpActivation
            grpActivation.Controls.Add(dgvWallTypes);
            grpActivation.Controls.Add(lblActivateWalls);
            resources.ApplyResources(grpActivation, "grpActivation");
            grpActivation.Name = "grpActivation";
            // 
            // dgvWallTypes
            // 
            dgvWallTypes.AllowUserToAddRows = false;
            dgvWallTypes.AllowUserToDeleteRows = false;
            dgvWallTypes.AllowUserToResizeColumns = false;
            dgvWallTypes.AllowUserToResizeRows = false;
            dgvWallTypes.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dgvWallTypes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvWallTypes.Columns.AddRange(new DataGridViewColumn[] {
            this.clmActivate,
            this.clmWallType,
            this.clmWallThickness,
            this.clmLayers,
            this.ColumnLayerThickness,
            this.clmLayerImage});
            resources.ApplyResources(dgvWallTypes, "dgvWallTypes");
            dgvWallTypes.Name = "dgvWallTypes";
            dgvWallTypes.RowHeadersVisible = false;
            dgvWallTypes.CellEndEdit += new DataGridViewCellEventHandler(this.dgvWallTypes_CellEndEdit);
            dgvWallTypes.CellMouseLeave += new DataGridViewCellEventHandler(this.dgvWallTypes_CellMouseLeave);
            dgvWallTypes.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dgvWallTypes_EditingControlShowing);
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
            this.clmWallType.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // clmWallThickness
            // 
            resources.ApplyResources(this.clmWallThickness, "clmWallThickness");
            this.clmWallThickness.Name = "clmWallThickness";
            this.clmWallThickness.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // clmLayers
            resources.ApplyResources(this.clmLayers, "clmLayers");
            this.clmLayers.Name = "clmLayers";
            this.clmLayers.Resizable = DataGridViewTriState.True;
            this.clmLayers.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnLayerThickness
            resources.ApplyResources(this.ColumnLayerThickness, "ColumnLayerThickness");
            this.ColumnLayerThickness.Name = "ColumnLayerThickness";
            this.ColumnLayerThickness.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // clmLayerImage
            resources.ApplyResources(clmLayerImage, "clmLayerImage");
            clmLayerImage.Name = "clmLayerImage";
            clmLayerImage.ReadOnly = true;
            clmLayerImage.Resizable = DataGridViewTriState.True;
            clmLayerImage.SortMode = DataGridViewColumnSortMode.NotSortable; 
            // lblActivateWalls
            resources.ApplyResources(lblActivateWalls, "lblActivateWalls");
            lblActivateWalls.Name = "lblActivateWalls";
            // AssistantGlobalPage
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grpActivation);
            Controls.Add(grpChooseScope);
            this.Name = "AssistantGlobalPage";
            ((System.ComponentModel.ISupportInitialize)(grpChooseScope)).EndInit();
            grpChooseScope.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(optSearchOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(grpActivation)).EndInit();
            grpActivation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dgvWallTypes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }   
    
    #endregion 
}
