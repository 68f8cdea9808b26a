/*
 * Lets the user pick a search scope and then choose, for each distinct wall type found in the
 * active document within that scope, whether it takes part and which of its layers is meant.
 * UpdateDialogData moves the scope between the option set and the GlobalData. In both directions
 * it rebuilds data.TimberWallTypes and the grid from the document, one row per list entry in the
 * same order. Picking a layer in the combo column copies that layer's thickness into the next
 * column. When the page is left, each checked row becomes a ChosenWallType, with its layer index
 * found again by matching values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.Wall;
using Brivelin.CyAEC.Settings;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CyGUI.Base;
using Brivelin.CyGUI.UI;
using Brivelin.CyMath;
using Brivelin.PlugIns.TimberConstruction.Resources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Brivelin.CySolid;
using Application = Brivelin.CyCore.Application;


namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary>
    /// Works on Data only when it is a GlobalData; the handlers below return early otherwise.
    /// </summary>
    public class AssistantGlobalPage : CyWizardPage {
        /// <summary>
        /// Editing control of the last combo editor shown, captured in
        /// OnDataGridViewEditingControlShowing; it becomes null after a cell with another kind of
        /// editor is edited, which turns off the thickness copy in both cell handlers.
        /// </summary>
        private ComboBox comboBox;

        public AssistantGlobalPage() {
            InitializeComponent();

            // Scope changes are forwarded to the page's OnWizardPageChanged handler.
            optSearchOptions.ValueChanged += this.OnWizardPageChanged;
        }

        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            // Base initialisation is skipped entirely unless Data is a GlobalData.
            if (!(Data is GlobalData))
                return;
            base.OnInitDialogPage(sender, e);
        }

        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // The flag guards against a nested call made while this one is still running; such a
            // call returns 0 without touching data or controls.
            if (updatingDialogData)
                return 0;
            var data = Data as GlobalData;
            if (data == null)
                return UpdateDialogDataResult.Error;
            updatingDialogData = true;
            UpdateDialogDataResult result;

            // Daten aus Data holen bzw zurückschreiben
            if (updateDialogData)
            {
                // CheckedIndex is cast straight to the enum, so the three option items must be in
                // the enum's order.
                data.SearchOptions = (ItemListSearchOptions)optSearchOptions.CheckedIndex;

                UpdateDataGridView(data);

                result = UpdateDialogDataResult.ValuesTransferred;
            }
            else
            {
                // Rebuilding the grid here discards any earlier check marks and layer picks.
                optSearchOptions.CheckedIndex = (int)data.SearchOptions;
                
                UpdateDataGridView(data);

                result = UpdateDialogDataResult.DisplayValuesChanged;
            }

            updatingDialogData = false;
            return result;
        }

        public override void OnPageDeactivating(CyWizard sender, CyWizardPageSelectionCancelEventArgs cea) {
            var data = Data as GlobalData;
            if (data == null)
                return;

            // The list is rebuilt from scratch on each page exit, so an unchecked row drops out of
            // the result.
            data.ChosenWallTypes.Clear();

            // Row i is read against data.TimberWallTypes[i]. This holds because UpdateDataGridView
            // adds exactly one row per list entry, in order, and the grid lets users neither add
            // nor delete rows.
            for (var i = 0; i < dgvWallTypes.Rows.Count; i++) {
                if ((bool) ((DataGridViewCheckBoxCell) dgvWallTypes.Rows[i].Cells[0]).Value) {
                    var chosenWallType = new ChosenWallType();
                    chosenWallType.WallType = data.TimberWallTypes[i].WallType;
                    double value;
                    // A row whose wall thickness or layer thickness text does not parse as a
                    // double is left out without notice.
                    if (double.TryParse(dgvWallTypes.Rows[i].Cells[2].Value.ToString(), out value)) {
                        chosenWallType.Thickness = value;
                        chosenWallType.LayerName = dgvWallTypes.Rows[i].Cells[3].Value.ToString();
                        if (double.TryParse(dgvWallTypes.Rows[i].Cells[4].Value.ToString(), out value)) {
                            chosenWallType.LayerThickness = value;

                            var layerIndex = -1;
                            var found = false;

                            // The layer is found again by value: wall type and thickness within
                            // 1e-05, then a layer whose name (null read as Strings.strUnknown, as
                            // in the combo) and thickness match. E.g. layers [null, "Core"] with
                            // widths [12.5, 160] and the pick strUnknown / 12.5 give index 0. With
                            // no match, -1 is stored; identical layers resolve to the first.
                            foreach (var timberWallType in data.TimberWallTypes.Where(t => t.WallType == chosenWallType.WallType && Math.Abs(t.Thickness - chosenWallType.Thickness) < 1e-05)) {
                                for (var j = 0; j < timberWallType.LayerNameList.Count; j++) {
                                    if ((timberWallType.LayerNameList[j] ?? Strings.strUnknown) == chosenWallType.LayerName && Math.Abs(timberWallType.LayerThicknessList[j] - chosenWallType.LayerThickness) < 1e-05) {
                                        layerIndex = j;
                                        found = true;
                                        break;
                                    }
                                }
                                if (found) break;
                            }

                            chosenWallType.LayerIndex = layerIndex;

                            data.ChosenWallTypes.Add(chosenWallType);
                        }
                    }
                }
            }
        }

        private void UpdateDataGridView(GlobalData data) {
            // Both rows and list are cleared first, so a scope without walls, or Buildings with no
            // buildings, leaves an empty grid and list.
            dgvWallTypes.Rows.Clear();
            data.TimberWallTypes.Clear();

            var bEnvironment = AECManager.GetEnvironment(Application.ActiveDocument);

            //Get all wall types from selected range.
            switch (data.SearchOptions) {
                case ItemListSearchOptions.All:
                    data.TimberWallTypes = ReduceBaseWallList(Application.ActiveDocument.FindBaseObjectsByType<BaseWall>().ToList());
                    break;
                case ItemListSearchOptions.Buildings:
                    if (bEnvironment.Buildings.Count > 0) {
                        BaseObjectCollList bObjListBuildings = new BaseObjectCollList();
                        foreach (var bBuilding in bEnvironment.Buildings) {
                            bObjListBuildings.AddRange(bBuilding.GetObjects());
                        }
                        data.TimberWallTypes = ReduceBaseWallList(bObjListBuildings.OfType<BaseWall>().ToList());
                    }
                    break;
                case ItemListSearchOptions.CurrentBuilding:
                    data.TimberWallTypes = ReduceBaseWallList(bEnvironment.CurrentBuilding.GetObjects().OfType<BaseWall>().ToList());
                    break;
                case ItemListSearchOptions.CurrentStory:
                    data.TimberWallTypes = ReduceBaseWallList(bEnvironment.CurrentBuilding.CurrentStory.GetObjects().OfType<BaseWall>().ToList());
                    break;
            }

            if (data.TimberWallTypes.Count > 0) {
                foreach (var timberWallType in data.TimberWallTypes) {
                    // Each row starts checked, with the first layer's thickness beside the first
                    // layer name set below. Indexing layer 0 means each listed wall type needs at
                    // least one layer.
                    var row = dgvWallTypes.Rows.Add(true, BaseWallProperties.GetTypeDescription((int) timberWallType.WallType), timberWallType.Thickness, "", timberWallType.LayerThicknessList[0], timberWallType.LayerImage);

                    // add layer names
                    var cell = (DataGridViewComboBoxCell) dgvWallTypes[3, row];
                    var column = (DataGridViewComboBoxColumn) dgvWallTypes.Columns[3];
                    column.DisplayMember = "Item";
                    column.ValueMember = "Value";
                    column.ValueType = typeof(string);
                    // Names are added in LayerNameList order, so a combo index is also an index
                    // into LayerThicknessList.
                    for (var j = 0; j < timberWallType.LayerNameList.Count; j++) {
                        var layer = timberWallType.LayerNameList[j] ?? Strings.strUnknown;
                        cell.Items.Add(layer);
                    }
                    cell.Value = cell.Items[0].ToString();
                }
            }
        }

        /// <summary>
        /// Removes duplicates with TimberWallComparer, then drops bearers, strip foundations, slabs
        /// and dummies. Each remaining wall becomes a TimberWallType with a 100 by 100 preview and
        /// its layer names and widths in layer order.
        /// </summary>
        private List<TimberWallType> ReduceBaseWallList(List<BaseWall> bWallList)
        {
            var bWallReducedList = new List<TimberWallType>();

            var bComparer = new TimberWallComparer();
            foreach (var bWallReduced in bWallList.Distinct(bComparer).ToList())
            {
                //Exclude Bearer and slabs
                if (bWallReduced is BaseBearer || bWallReduced is BaseStripFoundation || bWallReduced.Props.WallType == WallType.Slab || bWallReduced.Props.WallType == WallType.Dummy)
                    continue;

                var image = bWallReduced.LayoutProps.CreatePreviewImage(100, 100);
                var layerNameList = new List<string>();
                var layerThicknessList = new List<double>();

                foreach (var layer in bWallReduced.LayoutProps.Layers)
                {
                    layerNameList.Add(layer.Name);
                    layerThicknessList.Add(layer.Width);
                }

                var timberWallType = new TimberWallType(bWallReduced.Props.WallType, bWallReduced.Thickness, layerNameList, layerThicknessList, image);

                bWallReducedList.Add(timberWallType);

                image = null;
            }

            return bWallReducedList;
        }


        private void OnDataGridViewEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The "as" cast yields null for editors that are not combo boxes.
            comboBox = e.Control as ComboBox;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            var data = Data as GlobalData;
            if (data == null)
                return;

            // This is wired to CellEndEdit. After a layer pick in column 3, column 4 of the same
            // row gets the thickness at the combo's selected index, e.g. picking the second of
            // widths [12.5, 160] writes 160.
            if (e.ColumnIndex == 3 && comboBox != null && data.TimberWallTypes.Count > 0)
                {
                ((DataGridViewTextBoxCell) dgvWallTypes[e.ColumnIndex + 1, e.RowIndex]).Value = data.TimberWallTypes[e.RowIndex].LayerThicknessList[comboBox.SelectedIndex];
            }
        }

        /// <summary>
        /// Wired to CellMouseLeave; requiring the current cell's row ties comboBox to this row's
        /// layer list.
        /// </summary>
        private void OnDataGridViewMouseMove(object sender, DataGridViewCellEventArgs e) {
            var data = Data as GlobalData;
            if (data == null)
                return;

            // Does the same update when the pointer leaves the layer cell being edited, so the
            // thickness follows a pick even before the edit ends. Row 0 is skipped by this
            // condition.
            if (e.ColumnIndex == 3 && e.RowIndex > 0 && comboBox != null && data.TimberWallTypes.Count > 0 && dgvWallTypes.IsCurrentCellInEditMode && e.RowIndex == dgvWallTypes.CurrentCellAddress.Y) {
                ((DataGridViewTextBoxCell) dgvWallTypes[e.ColumnIndex + 1, e.RowIndex]).Value = data.TimberWallTypes[e.RowIndex].LayerThicknessList[comboBox.SelectedIndex];
            }
        }


        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the scope group with its three resource-labelled options and the grid with six
        /// columns, in the order the index-based code relies on: 0 activate check box, 1 type, 2
        /// thickness, 3 layer combo, 4 layer thickness, 5 read-only image. It also wires
        /// CellEndEdit, CellMouseLeave and EditingControlShowing to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssistantGlobalPage));
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            this.grpChooseScope = new Infragistics.Win.Misc.UltraGroupBox();
            this.optSearchOptions = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.grpActivation = new Infragistics.Win.Misc.UltraGroupBox();
            this.dgvWallTypes = new System.Windows.Forms.DataGridView();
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvWallTypes)).BeginInit();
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
            this.optSearchOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem2.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            valueListItem4.DataValue = "ValueListItem3";
            resources.ApplyResources(valueListItem4, "valueListItem4");
            valueListItem4.ForceApplyResources = "";
            this.optSearchOptions.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem2,
            valueListItem3,
            valueListItem4});
            this.optSearchOptions.ItemSpacingVertical = 8;
            resources.ApplyResources(this.optSearchOptions, "optSearchOptions");
            this.optSearchOptions.Name = "optSearchOptions";
            // 
            // grpActivation
            // 
            this.grpActivation.Controls.Add(this.dgvWallTypes);
            this.grpActivation.Controls.Add(this.lblActivateWalls);
            resources.ApplyResources(this.grpActivation, "grpActivation");
            this.grpActivation.Name = "grpActivation";
            // 
            // dgvWallTypes
            // 
            this.dgvWallTypes.AllowUserToAddRows = false;
            this.dgvWallTypes.AllowUserToDeleteRows = false;
            this.dgvWallTypes.AllowUserToResizeColumns = false;
            this.dgvWallTypes.AllowUserToResizeRows = false;
            this.dgvWallTypes.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvWallTypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvWallTypes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmActivate,
            this.clmWallType,
            this.clmWallThickness,
            this.clmLayers,
            this.ColumnLayerThickness,
            this.clmLayerImage});
            resources.ApplyResources(this.dgvWallTypes, "dgvWallTypes");
            this.dgvWallTypes.Name = "dgvWallTypes";
            this.dgvWallTypes.RowHeadersVisible = false;
            this.dgvWallTypes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellValueChanged);
            this.dgvWallTypes.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridViewMouseMove);
            this.dgvWallTypes.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.OnDataGridViewEditingControlShowing);
            resources.ApplyResources(this.clmActivate, "clmActivate");
            this.clmActivate.Name = "clmActivate";
            resources.ApplyResources(this.clmWallType, "clmWallType");
            this.clmWallType.Name = "clmWallType";
            this.clmWallType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            resources.ApplyResources(this.clmWallThickness, "clmWallThickness");
            this.clmWallThickness.Name = "clmWallThickness";
            this.clmWallThickness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            resources.ApplyResources(this.clmLayers, "clmLayers");
            this.clmLayers.Name = "clmLayers";
            this.clmLayers.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.clmLayers.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            resources.ApplyResources(this.ColumnLayerThickness, "ColumnLayerThickness");
            this.ColumnLayerThickness.Name = "ColumnLayerThickness";
            this.ColumnLayerThickness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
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
            // AssistantGlobalPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpActivation);
            this.Controls.Add(this.grpChooseScope);
            this.Name = "AssistantGlobalPage";
            ((System.ComponentModel.ISupportInitialize)(this.grpChooseScope)).EndInit();
            this.grpChooseScope.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpActivation)).EndInit();
            this.grpActivation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvWallTypes)).EndInit();
            this.ResumeLayout(false);
        }


        #region Fields

        private IContainer components;

        private UltraGroupBox grpChooseScope;
        private UltraOptionSet optSearchOptions;
        private UltraGroupBox grpActivation;
        private DataGridView dgvWallTypes;
        private Label lblActivateWalls;
        private DataGridViewCheckBoxColumn clmActivate;
        private DataGridViewTextBoxColumn clmWallType;
        private DataGridViewTextBoxColumn clmWallThickness;
        private DataGridViewComboBoxColumn clmLayers;
        private DataGridViewTextBoxColumn ColumnLayerThickness;
        private DataGridViewImageColumn clmLayerImage;

        #endregion
    }
}
