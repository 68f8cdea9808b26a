/*
 * Shows and edits the look and cross-section of an additional wooden beam held in the page's Data.
 * OnInitDialogPage fills the material, line and texture controls from that data. When the beam
 * sits in a timber wall, it first replaces the beam's width and depth with the wall's lath batten
 * sizes, then hands over to the base class. UpdateDialogData copies width and depth between the
 * two numeric editors and the data, in the direction its flag asks for, and enables the size panel
 * only while the default checkbox is ticked. Line style and checkbox changes are reported as
 * non-visual parameter changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cad.CyGUI.Base;
using Cad.CyGUI.Drawing;
using Cad.CyGUI.Controls;
using Cad.CyCore.Graphics3D;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Materials;
using Cad.CyCore;
using Cad.CyAEC.Elements.TimberConstruction;

using Cad.PlugIns.TimberConstruction.Elements;

namespace Cad.PlugIns.TimberConstruction
{
    /// <summary>
    /// Property page for an extra timber member: material, line style, texture placement and
    /// cross-section width and depth.
    /// </summary>
    public class AdditionalWoodPropertiesPage : CyUserDialogPage 
    {
        /// <summary>
        /// Width held by the data when the page was initialised, before any override from the wall.
        /// </summary>
        private double initialWidth;
        private double initialDepth;

        /// <summary>
        /// Line style preview; InitializeComponent wires its PropertiesChanged event to
        /// prvLineProperties_PropertiesChanged.
        /// </summary>
        private LinePropertiesPreview prvLineProperties;
        private GroupBox grpRepresentation;
        private Label lblLineProperties;
        private TextureTransformSelector textureTransformSelector;
        private AECMaterialSelector aecMaterialSelector;
        private Label lblWidth;
        private Label lblDepth;
        /// <summary>
        /// Both numeric editors use the Length value type, so the values they hold are lengths.
        /// </summary>
        private NumericEditor edtWidth;
        private NumericEditor edtDepth;
        private System.ComponentModel.Container components = null;
        private GroupBox grpDimensions;
        private Panel pnlDimensions;
        /// <summary>
        /// Its checked state decides whether pnlDimensions, which holds both size editors and their
        /// labels, is enabled. Toggling it raises OnNonVisualParamChanged.
        /// </summary>
        private CheckBox chkDefault;

        public AdditionalWoodPropertiesPage()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            // If Data is not of this type, none of the controls are filled and only the base
            // initialisation runs.
            AddtionalWoodenBeamProperties wooddata = Data as AddtionalWoodenBeamProperties;

            // The selector is only initialised when at least one material exists, and then selects
            // the first one.
            if (wooddata != null && wooddata.Materials.Count >0)
                aecMaterialSelector.InitializeSelection(wooddata.Materials, 0);

            if (wooddata != null)
            {
                prvLineProperties.LineProperties = wooddata.LineProps;
                textureTransformSelector.TextureTransform = wooddata.TextureTransform;
                // The values held on entry are kept in fields before the wall's framing settings
                // overwrite Width and Depth below.
                initialWidth = wooddata.Width;
                initialDepth = wooddata.Depth;

                TimberAdditionalBeam additionalBeam = wooddata.Parent as TimberAdditionalBeam;
                if (additionalBeam != null)
                {
                   // The lookup walks up two levels: from the data to its beam, then from the beam
                   // to the wall.
                   BaseWall timberWall = additionalBeam.Parent as BaseWall;
                    if (timberWall != null)
                    {
                        // The size is taken only when the member sits in a TimberAdditionalBeam
                        // whose parent is a BaseWall carrying TimberConstructionProperties;
                        // otherwise the stored size stays.
                        TimberConstructionProperties timberConstructionProp = timberWall.Properties.GetTypedObject(typeof(TimberConstructionProperties)) as TimberConstructionProperties;

                        if(timberConstructionProp != null)
                        {

                          // Depth is read with the flag true and Width with false, both for the
                          // lath batten part type.
                          wooddata.Depth = timberConstructionProp.GetWoodDimension(TimberFramePartType.LathBatten, true);
                          // Example: if the wall returns 30 for the true flag and 50 for the false
                          // flag, the data ends up with Depth 30 and Width 50, whatever sizes it
                          // held before.
                          wooddata.Width = timberConstructionProp.GetWoodDimension(TimberFramePartType.LathBatten, false);
                        }

                    }

                }
                
            }



            // Called last so the base class runs after Data already holds the wall's sizes.
            base.OnInitDialogPage(sender, e);
        }
        /// <summary>
        /// When updateDialogData is true, the editor values are written into the data and Updated
        /// is returned. When it is false, the editors are loaded from the data and Refreshed is
        /// returned.
        /// </summary>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            // Guards against re-entry, since setting editor values here can fire change handlers
            // that call back in.
            if ( updatingDialogData )
                return UpdateDialogDataResult.None;
            
            AddtionalWoodenBeamProperties wooddata = Data as AddtionalWoodenBeamProperties;
            // Without a wood-properties object there is nothing to copy in either direction.
            if (wooddata == null)
                return UpdateDialogDataResult.CanceledInvalidData;

            // Set before any editor is touched, so handlers that fire during the copy return at
            // once.
            updatingDialogData = true;

            UpdateDialogDataResult result;
            if ( updateDialogData ) {
                // Update data from page
                wooddata.Width = edtWidth.Value;
                wooddata.Depth = edtDepth.Value;

                result = UpdateDialogDataResult.Updated;
            }
            else {
                // Update page with data
                edtWidth.Value  = wooddata.Width;
                edtDepth.Value = wooddata.Depth;

                result = UpdateDialogDataResult.Refreshed;
            }
            // Cleared on both branches before the enabled state is applied, so later calls are not
            // blocked.
            updatingDialogData = false;

            // Enable/Disable controls
            pnlDimensions.Enabled = chkDefault.Checked;

            return result;
        }

        private void prvLineProperties_PropertiesChanged(object sender, PropertiesPreviewEventArgs e)
        {
            // A line style change affects no visual layout, so it is passed on as a non-visual
            // change.
            base.OnNonVisualParamChanged(sender, e);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls, applies their layout and text from the page's resources, and nests
        /// the size editors in pnlDimensions inside grpDimensions, next to chkDefault.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdditionalWoodPropertiesPage));
            this.lblLineProperties = new System.Windows.Forms.Label();
            this.prvLineProperties = new Cad.CyGUI.Drawing.LinePropertiesPreview();
            this.grpRepresentation = new System.Windows.Forms.GroupBox();
            this.textureTransformSelector = new Cad.CyCore.Graphics3D.TextureTransformSelector();
            this.aecMaterialSelector = new Cad.CyAEC.Materials.AECMaterialSelector();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblDepth = new System.Windows.Forms.Label();
            this.edtWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.edtDepth = new Cad.CyGUI.Controls.NumericEditor();
            this.grpDimensions = new System.Windows.Forms.GroupBox();
            this.pnlDimensions = new System.Windows.Forms.Panel();
            this.chkDefault = new System.Windows.Forms.CheckBox();
            this.grpRepresentation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtDepth)).BeginInit();
            this.grpDimensions.SuspendLayout();
            this.pnlDimensions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLineProperties
            // 
            resources.ApplyResources(this.lblLineProperties, "lblLineProperties");
            this.lblLineProperties.Name = "lblLineProperties";
            // 
            // prvLineProperties
            // 
            this.prvLineProperties.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.prvLineProperties, "prvLineProperties");
            this.prvLineProperties.Name = "prvLineProperties";
            this.prvLineProperties.PropertiesChanged += new Cad.CyGUI.Drawing.PropertiesChangedEventHandler(this.prvLineProperties_PropertiesChanged);
            // 
            // grpRepresentation
            // 
            this.grpRepresentation.Controls.Add(this.textureTransformSelector);
            this.grpRepresentation.Controls.Add(this.aecMaterialSelector);
            this.grpRepresentation.Controls.Add(this.lblLineProperties);
            this.grpRepresentation.Controls.Add(this.prvLineProperties);
            resources.ApplyResources(this.grpRepresentation, "grpRepresentation");
            this.grpRepresentation.Name = "grpRepresentation";
            this.grpRepresentation.TabStop = false;
            // 
            // textureTransformSelector
            // 
            resources.ApplyResources(this.textureTransformSelector, "textureTransformSelector");
            this.textureTransformSelector.Name = "textureTransformSelector";
            this.textureTransformSelector.TextureTransform = null;
            // 
            // aecMaterialSelector
            // 
            this.aecMaterialSelector.DynamicList = false;
            resources.ApplyResources(this.aecMaterialSelector, "aecMaterialSelector");
            this.aecMaterialSelector.Name = "aecMaterialSelector";
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // lblDepth
            // 
            resources.ApplyResources(this.lblDepth, "lblDepth");
            this.lblDepth.Name = "lblDepth";
            // 
            // edtWidth
            // 
            this.edtWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.edtWidth, "edtWidth");
            this.edtWidth.Name = "edtWidth";
            this.edtWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // edtDepth
            // 
            this.edtDepth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.edtDepth, "edtDepth");
            this.edtDepth.Name = "edtDepth";
            this.edtDepth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // grpDimensions
            // 
            this.grpDimensions.Controls.Add(this.pnlDimensions);
            this.grpDimensions.Controls.Add(this.chkDefault);
            resources.ApplyResources(this.grpDimensions, "grpDimensions");
            this.grpDimensions.Name = "grpDimensions";
            this.grpDimensions.TabStop = false;
            // 
            // pnlDimensions
            // 
            this.pnlDimensions.Controls.Add(this.lblWidth);
            this.pnlDimensions.Controls.Add(this.lblDepth);
            this.pnlDimensions.Controls.Add(this.edtDepth);
            this.pnlDimensions.Controls.Add(this.edtWidth);
            resources.ApplyResources(this.pnlDimensions, "pnlDimensions");
            this.pnlDimensions.Name = "pnlDimensions";
            // 
            // chkDefault
            // 
            resources.ApplyResources(this.chkDefault, "chkDefault");
            this.chkDefault.Name = "chkDefault";
            this.chkDefault.UseVisualStyleBackColor = true;
            this.chkDefault.CheckedChanged += new System.EventHandler(this.OnNonVisualParamChanged);
            // 
            // AdditionalWoodPropertiesPage
            // 
            this.Controls.Add(this.grpRepresentation);
            this.Controls.Add(this.grpDimensions);
            this.Name = "AdditionalWoodPropertiesPage";
            resources.ApplyResources(this, "$this");
            this.grpRepresentation.ResumeLayout(false);
            this.grpRepresentation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtDepth)).EndInit();
            this.grpDimensions.ResumeLayout(false);
            this.grpDimensions.PerformLayout();
            this.pnlDimensions.ResumeLayout(false);
            this.pnlDimensions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
