/*
 * Lets the user pick a search scope, lists the distinct timber-built wall kinds found in it, and
 * on OK removes timber construction from the walls of the kinds the user checked. Changes to the
 * scope option go to the base dialog's OnDialogChanged, and UpdateDialogData rebuilds the grid
 * whichever way data flows. Grid row i mirrors GlobalData.TimberWallTypes[i], and the cell
 * handlers and the OK path both index the list by row number. On OK the checked rows become
 * ChosenWallTypes, the walls of the same scope are gathered again, and RemoveTimberConstruction
 * rewrites their timber properties and deletes their room-box beams.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Cad.CyCore;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyAEC.Model;
using Cad.CyCore.Collections;
using Cad.CyPlugIn;
using Cad.CyUtil;
using Cad.CyGUI.Base;

namespace Cad.PlugIns.TimberConstruction.Tools
{
    public class AssistantRemoval : CyDialog
    {
        /// <summary>
        /// Holds the editing control from the last EditingControlShowing event. It is null when
        /// that control was not a ComboBox. The cell handlers read its SelectedIndex to pick the
        /// matching layer thickness.
        /// </summary>
        private ComboBox editingComboBox;
        private IContainer components = null;
        private UltraGroupBox grpChooseScope;
        private UltraOptionSet optSearchOptions;
        private UltraGroupBox grpActivation;
        private DataGridView dgvWallTypes;
        private Label lblActivateWalls;
        /// <summary>
        /// These columns are added to dgvWallTypes in this order, so their indices are: 0 activate,
        /// 1 type, 2 thickness, 3 layer, 4 layer thickness and 5 image. Handlers and
        /// OnFinishingDialog address cells by these numbers.
        /// </summary>
        private DataGridViewCheckBoxColumn clmActivate;
        private DataGridViewTextBoxColumn clmWallType;
        private DataGridViewTextBoxColumn clmWallThickness;
        private DataGridViewComboBoxColumn clmLayers;
        private DataGridViewTextBoxColumn ColumnLayerThickness;
        private DataGridViewImageColumn clmLayerImage;

        public AssistantRemoval()
        {
            InitializeComponent();
            // The handler is attached after InitializeComponent, so the option values that the
            // designer code sets do not raise it.
            this.optSearchOptions.ValueChanged += new EventHandler(this.OnDialogChanged);
        }

        protected override void OnInitDialog(object sender, CyInitDialogEventArgs e)
        {
            // When Data is not GlobalData, the base initialisation is skipped entirely.
            if (!(this.Data is GlobalData))
            {
                return;
            }
            base.OnInitDialog(sender, e);
        }

        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            UpdateDialogDataResult result;

            // Re-entrancy guard. Filling the option set and the grid below can raise change events
            // that lead back here.
            if (this.updatingDialogData)
                return UpdateDialogDataResult.None;

            GlobalData data = this.Data as GlobalData;
            if (data == null)
                return UpdateDialogDataResult.Error;

            this.updatingDialogData = true;
            
            // True copies the controls into data; false copies data into the controls. Both
            // branches then rebuild the grid from the document for the current scope.
            if (updateDialogData)
            {
                // CheckedIndex is cast directly to ItemListSearchOptions, so the order of the
                // option items must match the order of the enum values.
                data.SearchOptions = (ItemListSearchOptions)this.optSearchOptions.CheckedIndex;
                UpdateDGV(data);
                result = UpdateDialogDataResult.OK;
            }
            else
            {
                this.optSearchOptions.CheckedIndex = (int)data.SearchOptions;
                UpdateDGV(data);
                result = UpdateDialogDataResult.Update;
            }
            

            this.updatingDialogData = false;

            return result;
        }

        protected override void OnFinishingDialog(object sender, CyFinishDialogEventArgs e)
        {
            // The base handling runs first, and the removal only runs when the dialog ended with
            // OK.
            base.OnFinishingDialog(sender, e);

            if (e.Result == DialogResult.OK)
            {
                GlobalData data = this.Data as GlobalData;
                if (data == null)
                    return;

                // ChosenWallTypes is rebuilt from scratch on every OK, so choices from an earlier
                // run do not carry over.
                data.ChosenWallTypes.Clear();               

                for (int i = 0; i < this.dgvWallTypes.Rows.Count; i++)
                {
                    // Cell 0 is the activate check box. Row i maps to TimberWallTypes[i] because
                    // UpdateDGV adds one row per entry, in list order.
                    if((Boolean)((DataGridViewCheckBoxCell)this.dgvWallTypes.Rows[i].Cells[0]).Value == true)
                    {
                        var wallType = data.TimberWallTypes[i].WallType;
                        ChosenWallType item = new ChosenWallType();
                        item.WallType = wallType;

                        double thickness;
                        // Thickness is read back from the display text of cell 2. If either parse
                        // fails, the row is silently skipped and never reaches ChosenWallTypes.
                        if (Double.TryParse(this.dgvWallTypes.Rows[i].Cells[2].Value.ToString(),out thickness))
                        {
                            item.Thickness = thickness;
                            item.LayerName = this.dgvWallTypes.Rows[i].Cells[3].Value.ToString();
                            if(Double.TryParse(this.dgvWallTypes.Rows[i].Cells[4].Value.ToString(), out thickness))
                            {
                                item.LayerThickness = thickness;

                                //find Layer index
                                var layerIndex = -1;
                                var found = false;
                                // Looks up the position of the selected layer among all listed
                                // kinds with the same wall type and a thickness within 1e-5. For
                                // example, a layer named "Insulation" with width 0.16 that sits
                                // third in LayerNameList gives j = 2. The first match wins.
                                foreach(var timberWallType in data.TimberWallTypes.Where(a=>a.WallType == item.WallType && Math.Abs(a.Thickness - item.Thickness) < 0.00001))
                                {
                                    for(int j = 0; j < timberWallType.LayerNameList.Count; ++j)
                                    {
                                        if(timberWallType.LayerNameList[j] == item.LayerName && Math.Abs(timberWallType.LayerThicknessList[j]-item.LayerThickness)<0.00001)
                                        {
                                            layerIndex = j;
                                            found = true;
                                            break;
                                        }
                                    }
                                    if (found)
                                        break;
                                }

                                // When no match is found, the index stays -1.
                                // RemoveTimberConstruction then skips this entry, because its
                                // filter requires LayerIndex > -1.
                                item.LayerIndex = layerIndex;

                                data.ChosenWallTypes.Add(item);
                            }
                        }
                    }
                }

                // The walls are gathered again with the same scope rules that UpdateDGV uses, so
                // only walls in the chosen scope are processed.
                var env = AECManager.GetEnvironment(Cad.CyCore.Application.ActiveDocument);

                //apply from Settings.
                switch (data.SearchOptions)
                {
                    case ItemListSearchOptions.All:
                        this.RemoveTimberConstruction(Cad.CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseWall>());
                        break;
                    case ItemListSearchOptions.Buildings:
                        // When there are no buildings, nothing is removed.
                        if(env.Buildings.Count > 0)
                        {
                            var objects = new BaseObjectCollList();
                            foreach (BBuilding building in env.Buildings)
                            {
                                objects.AddRange(building.GetObjects(false));
                            }
                            this.RemoveTimberConstruction(objects.OfType<BaseWall>());
                        }
                        break;
                    case ItemListSearchOptions.CurrentBuilding:
                        this.RemoveTimberConstruction(env.CurrentBuilding.GetObjects().OfType<BaseWall>());
                        break;
                    case ItemListSearchOptions.CurrentStory:
                        this.RemoveTimberConstruction(env.CurrentBuilding.CurrentStory.GetObjects(false).OfType<BaseWall>());
                        break;
                }
            }
        }

        private void UpdateDGV(GlobalData data)
        {
            
            // The rows are cleared and the preview images are disposed before the list is emptied.
            // Each TimberWallType owns the image made for it in TimberWallTypeList.
            dgvWallTypes.Rows.Clear();//clear rows before update
            foreach (var timberWallType in data.TimberWallTypes) timberWallType.LayerImage?.Dispose();//release their preview images
            data.TimberWallTypes.Clear();//clear wall types before fill them again

            var env = AECManager.GetEnvironment(Cad.CyCore.Application.ActiveDocument);

            //apply from Settings.
            switch (data.SearchOptions)   
            {
                case ItemListSearchOptions.All:
                    data.TimberWallTypes = TimberWallTypeList(Cad.CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseWall>().ToList());
                    break;                         
                case ItemListSearchOptions.Buildings:
                    if (env.Buildings.Count > 0)
                    {
                        var objects = new BaseObjectCollList();
                        foreach (BBuilding building in env.Buildings)
                        {
                            objects.AddRange(building.GetObjects(false));
                        }
                        // With zero buildings, TimberWallTypes stays empty after the Clear above,
                        // so the grid shows no rows.
                        data.TimberWallTypes = TimberWallTypeList(objects.OfType<BaseWall>().ToList());
                    }
                    break;
                case ItemListSearchOptions.CurrentBuilding:
                    data.TimberWallTypes = TimberWallTypeList(env.CurrentBuilding.GetObjects().OfType<BaseWall>().ToList());
                    break;
                case ItemListSearchOptions.CurrentStory:
                    data.TimberWallTypes = TimberWallTypeList(env.CurrentBuilding.CurrentStory.GetObjects().OfType<BaseWall>().ToList());
                    break;
            }

            if(data.TimberWallTypes.Count >0)
            {
                foreach (var timberWallType in data.TimberWallTypes)
                {
                    //Add values to DGV
                    var rowIndex = this.dgvWallTypes.Rows.Add(false,BaseWallProperties.GetTypeDescription((int)timberWallType.WallType),timberWallType.Thickness,"",timberWallType.LayerThicknessList[0],timberWallType.LayerImage);
                    var layerCell = (DataGridViewComboBoxCell)this.dgvWallTypes[3,rowIndex];
                    DataGridViewComboBoxColumn column = (DataGridViewComboBoxColumn)dgvWallTypes.Columns[3];
			        column.DisplayMember = "Item";
			        column.ValueMember = "Value";
                    column.ValueType = typeof(string);
                    // The layer combo lists every layer name of this kind in layer order. The
                    // position of an item therefore equals the layer's index in
                    // LayerThicknessList.
                    foreach(var layerName in timberWallType.LayerNameList)
                    {
                        layerCell.Items.Add(layerName);
                    }
                    // The first layer is preselected, which matches the thickness shown in cell 4.
                    layerCell.Value = layerCell.Items[0].ToString();                    
                }
            }
        }

        private List<TimberWallType> TimberWallTypeList(List<BaseWall> allWalls)
        {
            List<TimberWallType> res = new List<TimberWallType>();

            TimberWallComparer comparer = new TimberWallComparer();
            // Distinct uses TimberWallComparer to drop walls it counts as equal, so the grid gets
            // one row per distinct kind rather than one per wall.
            var walls = allWalls.Distinct(comparer).ToList();
            //keep only walls built as timber construction
            walls.RemoveAll(a => (a.Properties.OfType<TimberConstructionProperties>().Any() && !a.Properties.OfType<TimberConstructionProperties>().First().IsTimberConstruction) || !a.Properties.OfType<TimberConstructionProperties>().Any());


            foreach (BaseWall wall in walls)
            {
                // Parapets and basement walls are never listed, even when they are timber built.
                if (!wall.Props.WallType.HasFlag(WallType.Parapet) && !wall.Props.WallType.HasFlag(WallType.BasementWall))
                {
                    // A 100x100 preview is created for each listed kind. It is disposed on the
                    // next UpdateDGV call.
                    var image = wall.LayoutProps.CreatePreviewImage(100, 100);
                    List<string> layerNameList = new List<string>();
                    List<double> layerThicknessList = new List<double>();
                    foreach(var layer in wall.LayoutProps.Layers)
                    {
                        layerNameList.Add(layer.Name);
                        layerThicknessList.Add(layer.Width);
                    }
                    // Layer names and widths are kept in two parallel lists with the same index.
                    var timberWallType = new TimberWallType(wall.Props.WallType, wall.Thickness, layerNameList, layerThicknessList, image);

                    res.Add(timberWallType);


                    image = null;
                }
            }


            return res;
        }

        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The cast gives null for editing controls that are not combo boxes, such as those of
            // the text columns.
            this.editingComboBox = e.Control as ComboBox;
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            GlobalData data = this.Data as GlobalData;
            if (data == null)
                return;

            // After the layer cell (column 3) is edited, the thickness cell next to it is set to
            // the selected layer's width. For example, SelectedIndex 1 writes
            // LayerThicknessList[1].
            if(e.ColumnIndex == 3 && this.editingComboBox != null && data.TimberWallTypes.Count>0)
            {
                ((DataGridViewTextBoxCell)dgvWallTypes[e.ColumnIndex + 1, e.RowIndex]).Value = data.TimberWallTypes[e.RowIndex].LayerThicknessList[(this.editingComboBox.SelectedIndex)];
            }
        }

        private void OnCellMouseLeaveComboBox(object sender, DataGridViewCellEventArgs e)
        {
            // Updates the thickness while the layer cell is still in edit mode, as soon as the
            // mouse leaves that cell, so the grid shows the new width before editing ends.
            GlobalData data = this.Data as GlobalData;
            if (data == null)
                return;

            // Row 0 is excluded here, while the end-edit handler has no such limit. Only the row
            // whose layer cell is being edited takes the editor's index.
            if (e.ColumnIndex == 3 && e.RowIndex>0 && this.editingComboBox != null && data.TimberWallTypes.Count>0 && dgvWallTypes.IsCurrentCellInEditMode && e.RowIndex == dgvWallTypes.CurrentCellAddress.Y)
            {
                ((DataGridViewTextBoxCell)dgvWallTypes[e.ColumnIndex + 1, e.RowIndex]).Value = data.TimberWallTypes[e.RowIndex].LayerThicknessList[(this.editingComboBox.SelectedIndex)];
            }
        }


        /// <summary>
        /// removes the timber construction and the room boxes from the walls of the chosen wall types
        /// </summary>
        /// <param name="walls">walls to process</param>
        private void RemoveTimberConstruction(IEnumerable<BaseWall> walls)
        {
            GlobalData data = this.Data as GlobalData;
            if (data == null)
                return;

            // The walls are materialised once, because they are filtered again for each chosen
            // kind.
            List<BaseWall> wallList = walls.ToList();

            CyProgressDialog dialog = new CyProgressDialog();
            dialog.Text = Resources.Strings.strTimberConstruction;
            // View managers are switched off for the whole run. Their previous state is saved here
            // and restored in finally.
            var viewManEnabled = Cad.CyCore.Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.All);

            try
            {
                //build different TypeTypes after each other.
                for (int ii = 0; ii < data.ChosenWallTypes.Count; ++ii)
                {
                    ChosenWallType chosenWallType = data.ChosenWallTypes[ii];
                    // A wall matches when its type equals the kind's type, its thickness is within
                    // 1e-5, LayerIndex is a valid layer position, and that layer's width is within
                    // 1e-5 of the chosen layer thickness.
                    List<BaseWall> wallsOfType = wallList.Where(a => a.Props.WallType == chosenWallType.WallType && Math.Abs(chosenWallType.Thickness-a.Thickness)<0.00001 && chosenWallType.LayerIndex > -1 && chosenWallType.LayerIndex< a.LayoutProps.Layers.Count && Math.Abs(chosenWallType.LayerThickness-a.LayoutProps.Layers[chosenWallType.LayerIndex].Width)< 0.00001).ToList();
                    if (wallsOfType.Count > 0)
                    {
                        //put Values into Properties
                        data.TimberConstructionProperties.LayerIndex = chosenWallType.LayerIndex;
                        // The shared template is changed for each kind before any wall of that
                        // kind receives it. Each wall gets the template values either through
                        // CopyValuesFrom or through a Clone.
                        data.TimberConstructionProperties.IsTimberConstruction = false;
                        data.TimberConstructionProperties.BlockChanges = false;
                        foreach (BaseWall wall in wallsOfType)
                        {
                            if (wall.Properties.OfType<TimberConstructionProperties>().Any())
                            {
                                wall.Properties.OfType<TimberConstructionProperties>().First().CopyValuesFrom(data.TimberConstructionProperties);
                            }
                            else
                            {
                                wall.Properties.Add((TimberConstructionProperties)data.TimberConstructionProperties.Clone());
                            }

                            
                        }
                        //progress
                        if (data.ChosenWallTypes.Count < 2)
                        {
                            dialog.OverallText = Resources.Strings.strWall + ":";
                            dialog.ShowBothBars = false;
                            dialog.OverallMaximum = wallsOfType.Count;
                            dialog.OverallValue = 0;
                        }
                        else
                        {
                            dialog.OverallText = string.Format(Resources.Strings.strWallType + ": {0}", BaseWallProperties.GetTypeDescription((int)chosenWallType.WallType));
                            dialog.ShowBothBars = true;
                            dialog.OverallMaximum = data.ChosenWallTypes.Count;
                            dialog.OverallValue = ii + 1;

                            dialog.SubText = Resources.Strings.strWall + ":";
                            dialog.SubMaximum = wallsOfType.Count;
                            dialog.SubValue = 0;
                        }
                        dialog.Show(CyCore.Application.MDIWindow);

                        foreach (BaseWall wall in wallsOfType)
                        {
                            //info general progress
                            try
                            {
                                if (data.ChosenWallTypes.Count < 2)
                                {
                                    dialog.OverallValue++;
                                    dialog.OverallText = string.Format(Resources.Strings.strWall + ": {0}/{1}", dialog.OverallValue, dialog.OverallMaximum);
                                }
                                else
                                {
                                    dialog.SubValue++;
                                    dialog.SubText = string.Format(Resources.Strings.strWall + ": {0}/{1}", dialog.SubValue, dialog.SubMaximum);
                                }

                                var props = wall.Properties.OfType<TimberConstructionProperties>().First();
                                // The properties used here come from the earlier loop, which
                                // ensures every matched wall has a TimberConstructionProperties
                                // entry.
                                props.Compute(false);

                                //delete the Beams
                                var parts = wall.Children.OfType<BaseWoodenBeam>().Where(part => part.BeamProps.TimberFramePartType == TimberFramePartType.RoomBox).ToList();
                                if(parts.Count> 0)
                                {
                                    // The wall is taken out of the view managers while its
                                    // children are detached and the beams are removed from the
                                    // document, and it is put back afterwards.
                                    Cad.CyCore.Application.ActiveDocument.ViewManRemove(wall);
                                    BaseObjectCollList objects = new BaseObjectCollList();
                                    foreach(var beam in parts)
                                    {
                                        objects.Add(beam);
                                    }
                                    foreach(var beam in parts)
                                    {
                                        wall.RemoveChildElement(beam);
                                    }
                                    Cad.CyCore.Application.ActiveDocument.Remove(objects);
                                    Cad.CyCore.Application.ActiveDocument.ViewManInsert(wall);
                                }
                            }
                            catch (Exception ex) 
                            {
                                Logging.Log(this, ex.Message);
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // A failure outside the per-wall try ends the remaining kinds. The finally block
                // still closes the progress dialog and restores the views.
                Logging.Log(this, ex.Message);
            }
            finally 
            {
                dialog.Close();
                dialog = null;

                // The view managers are restored to their saved state, and a view refresh is
                // requested for when time allows.
                Cad.CyCore.Application.ActiveDocument.EnableAllViewMans(viewManEnabled);
                Cad.CyCore.Application.ActiveDocument.UpdateAllViews(ViewUpdateReason.WhenTimeAllows);
            }
        }
        
        /// <summary>
        /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the components container that belongs to the designer code, then lets the
            // base form release everything else.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.optSearchOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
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
            this.dgvWallTypes.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellEndEdit);
            this.dgvWallTypes.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnCellMouseLeaveComboBox);
            this.dgvWallTypes.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.OnEditingControlShowing);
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvWallTypes)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
