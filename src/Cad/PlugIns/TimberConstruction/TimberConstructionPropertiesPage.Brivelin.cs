/*
 * Builds the page's controls: a six-tab settings control and a preview tab control holding a 2D
 * front view, with text, sizes and positions applied from the class's resources. Tabs are added in
 * the order common, wood dimensions, wall intersection, openings, field, roof connection, and the
 * page code enables and selects them by those indexes 0 to 5. Handlers for the layer combo,
 * material selector, intersection combo, custom field width, tab change, activation checkbox and
 * front-view mouse-up are wired here.
 */
namespace Cad.PlugIns.TimberConstruction
{
	public partial class TimberConstructionPropertiesPage
	{
		/// <summary>
		/// Layout is suspended and each ISupportInitialize control enters BeginInit before any
		/// property is set; all are ended and resumed at the end, so resources are applied without
		/// repeated relayout. Several controls get a Name and resource key that differ from their
		/// field name, for example chBlockChanges uses cbBlockChanges and rosRoofConnection uses
		/// ultraOptionSet1, and the resource entries follow those keys.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimberConstructionPropertiesPage));
            this.tbcCommonSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.chBlockChanges = new System.Windows.Forms.CheckBox();
            this.gbLayer = new System.Windows.Forms.GroupBox();
            this.lbWallType = new System.Windows.Forms.Label();
            this.cbLayers = new System.Windows.Forms.ComboBox();
            this.numLayerThickness = new Cad.CyGUI.Controls.NumericEditor();
            this.numWallThickness = new Cad.CyGUI.Controls.NumericEditor();
            this.lbLayerBoxTitle = new System.Windows.Forms.Label();
            this.lbThicknessTitle = new System.Windows.Forms.Label();
            this.lbWallTypeTitle = new System.Windows.Forms.Label();
            this.lbLayersTitle = new System.Windows.Forms.Label();
            this.pbLayerImage = new System.Windows.Forms.PictureBox();
            this.lbWallDescription = new System.Windows.Forms.Label();
            this.gbCommon = new System.Windows.Forms.GroupBox();
            this.chActivateTimberConstruction = new System.Windows.Forms.CheckBox();
            this.aecMaterialSelector = new Cad.CyAEC.Materials.AECMaterialSelector();
            this.lbSpacing = new System.Windows.Forms.Label();
            this.numFieldWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lbMaterial = new System.Windows.Forms.Label();
            this.tbcWoodDimensionSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.numNoggingDepth = new Cad.CyGUI.Controls.NumericEditor();
            this.numNoggingWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.chUseNogging = new System.Windows.Forms.CheckBox();
            this.numTopDepth = new Cad.CyGUI.Controls.NumericEditor();
            this.numTopWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lbTopPlate = new System.Windows.Forms.Label();
            this.numStudDepth = new Cad.CyGUI.Controls.NumericEditor();
            this.numStudWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.numBottomDepth = new Cad.CyGUI.Controls.NumericEditor();
            this.numBottomWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.numSillDepth = new Cad.CyGUI.Controls.NumericEditor();
            this.numSillWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lbStud = new System.Windows.Forms.Label();
            this.lbBottomPlate = new System.Windows.Forms.Label();
            this.lbDimensionDepth = new System.Windows.Forms.Label();
            this.lbDimensionWidth = new System.Windows.Forms.Label();
            this.chSillPlate = new System.Windows.Forms.CheckBox();
            this.tbcWallInterSectionSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.label1 = new System.Windows.Forms.Label();
            this.cbIntersection = new Cad.CyGUI.Controls.ImageComboBox();
            this.tbcOpeningSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.numLowerDistanceToOpening = new Cad.CyGUI.Controls.NumericEditor();
            this.lbLowerDistanceToOpening = new System.Windows.Forms.Label();
            this.numLateralDistanceToOpening = new Cad.CyGUI.Controls.NumericEditor();
            this.lbLateralDistanceToOpening = new System.Windows.Forms.Label();
            this.numUpperDistanceToOpening = new Cad.CyGUI.Controls.NumericEditor();
            this.lbUpperDistanceToOpening = new System.Windows.Forms.Label();
            this.tbcFieldSettings = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.numCustomFieldWidth = new Cad.CyGUI.Controls.NumericEditor();
            this.lbFieldWidth = new System.Windows.Forms.Label();
            this.tbcRoofConnection = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gbRoofConnection = new System.Windows.Forms.GroupBox();
            this.rosRoofConnection = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.utcTimberFrameSettings = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tbcPreview = new System.Windows.Forms.TabControl();
            this.tab2D = new System.Windows.Forms.TabPage();
            this.frvFrontView = new Cad.CyCore.V2D.FrontViewForm();
            this.tbcCommonSettings.SuspendLayout();
            this.gbLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLayerThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWallThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLayerImage)).BeginInit();
            this.gbCommon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldWidth)).BeginInit();
            this.tbcWoodDimensionSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNoggingDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNoggingWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTopDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTopWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStudDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStudWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBottomDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBottomWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSillDepth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSillWidth)).BeginInit();
            this.tbcWallInterSectionSettings.SuspendLayout();
            this.tbcOpeningSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerDistanceToOpening)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLateralDistanceToOpening)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperDistanceToOpening)).BeginInit();
            this.tbcFieldSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCustomFieldWidth)).BeginInit();
            this.tbcRoofConnection.SuspendLayout();
            this.gbRoofConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rosRoofConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utcTimberFrameSettings)).BeginInit();
            this.utcTimberFrameSettings.SuspendLayout();
            this.tbcPreview.SuspendLayout();
            this.tab2D.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tbcCommonSettings
            // 
            this.tbcCommonSettings.Controls.Add(this.chBlockChanges);
            this.tbcCommonSettings.Controls.Add(this.gbLayer);
            this.tbcCommonSettings.Controls.Add(this.gbCommon);
            resources.ApplyResources(this.tbcCommonSettings, "tbcCommonSettings");
            this.tbcCommonSettings.Name = "tbcCommonSettings";
            // 
            // chBlockChanges
            // 
            resources.ApplyResources(this.chBlockChanges, "cbBlockChanges");
            this.chBlockChanges.Name = "cbBlockChanges";
            this.chBlockChanges.UseVisualStyleBackColor = true;
            // 
            // gbLayer
            // 
            this.gbLayer.Controls.Add(this.lbWallType);
            this.gbLayer.Controls.Add(this.cbLayers);
            this.gbLayer.Controls.Add(this.numLayerThickness);
            this.gbLayer.Controls.Add(this.numWallThickness);
            this.gbLayer.Controls.Add(this.lbLayerBoxTitle);
            this.gbLayer.Controls.Add(this.lbThicknessTitle);
            this.gbLayer.Controls.Add(this.lbWallTypeTitle);
            this.gbLayer.Controls.Add(this.lbLayersTitle);
            this.gbLayer.Controls.Add(this.pbLayerImage);
            this.gbLayer.Controls.Add(this.lbWallDescription);
            resources.ApplyResources(this.gbLayer, "gbLayer");
            this.gbLayer.Name = "gbLayer";
            this.gbLayer.TabStop = false;
            // 
            // lbWallType
            // 
            resources.ApplyResources(this.lbWallType, "lblWallType");
            this.lbWallType.Name = "lblWallType";
            // 
            // cbLayers
            // 
            this.cbLayers.FormattingEnabled = true;
            resources.ApplyResources(this.cbLayers, "cbLayers");
            this.cbLayers.Name = "cbLayers";
            this.cbLayers.SelectedIndexChanged += new System.EventHandler(this.cbLayers_SelectedIndexChanged);
            // 
            // numLayerThickness
            // 
            this.numLayerThickness.BackColor = System.Drawing.Color.Transparent;
            this.numLayerThickness.Editable = false;
            resources.ApplyResources(this.numLayerThickness, "numLayerThickness");
            this.numLayerThickness.Name = "numLayerThickness";
            this.numLayerThickness.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numWallThickness
            // 
            this.numWallThickness.BackColor = System.Drawing.Color.Transparent;
            this.numWallThickness.Editable = false;
            resources.ApplyResources(this.numWallThickness, "numWallThickness");
            this.numWallThickness.Name = "numWallThickness";
            this.numWallThickness.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbLayerBoxTitle
            // 
            resources.ApplyResources(this.lbLayerBoxTitle, "lblLayerImage");
            this.lbLayerBoxTitle.Name = "lblLayerImage";
            // 
            // lbThicknessTitle
            // 
            resources.ApplyResources(this.lbThicknessTitle, "lblLayerthickness");
            this.lbThicknessTitle.Name = "lblLayerthickness";
            // 
            // lbWallTypeTitle
            // 
            resources.ApplyResources(this.lbWallTypeTitle, "lblLayers");
            this.lbWallTypeTitle.Name = "lblLayers";
            // 
            // lbLayersTitle
            // 
            resources.ApplyResources(this.lbLayersTitle, "lblWallThickness");
            this.lbLayersTitle.Name = "lblWallThickness";
            // 
            // pbLayerImage
            // 
            resources.ApplyResources(this.pbLayerImage, "pbLayers");
            this.pbLayerImage.Name = "pbLayers";
            this.pbLayerImage.TabStop = false;
            // 
            // lbWallDescription
            // 
            resources.ApplyResources(this.lbWallDescription, "lblWallDescription");
            this.lbWallDescription.Name = "lblWallDescription";
            // 
            // gbCommon
            // 
            this.gbCommon.Controls.Add(this.chActivateTimberConstruction);
            this.gbCommon.Controls.Add(this.aecMaterialSelector);
            this.gbCommon.Controls.Add(this.lbSpacing);
            this.gbCommon.Controls.Add(this.numFieldWidth);
            this.gbCommon.Controls.Add(this.lbMaterial);
            resources.ApplyResources(this.gbCommon, "gbCommon");
            this.gbCommon.Name = "gbCommon";
            this.gbCommon.TabStop = false;
            // 
            // chActivateTimberConstruction
            // 
            resources.ApplyResources(this.chActivateTimberConstruction, "chkActivateTimberConstruction");
            this.chActivateTimberConstruction.Name = "chkActivateTimberConstruction";
            this.chActivateTimberConstruction.UseVisualStyleBackColor = true;
            this.chActivateTimberConstruction.CheckedChanged += new System.EventHandler(this.ChActivateTimberConstructionCheckedChanged);
            // 
            // aecMaterialSelector
            // 
            this.aecMaterialSelector.DynamicList = false;
            resources.ApplyResources(this.aecMaterialSelector, "aecMaterialSelector");
            this.aecMaterialSelector.Name = "aecMaterialSelector";
            this.aecMaterialSelector.UseVisualStyleBackColor = true;
            this.aecMaterialSelector.MaterialChanged += new System.EventHandler(this.AecMaterialChanged);
            // 
            // lbSpacing
            // 
            resources.ApplyResources(this.lbSpacing, "lblSpacing");
            this.lbSpacing.Name = "lblSpacing";
            // 
            // numFieldWidth
            // 
            this.numFieldWidth.BackColor = System.Drawing.Color.Transparent;
            this.numFieldWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.numFieldWidth, "numSpacing");
            this.numFieldWidth.Name = "numSpacing";
            this.numFieldWidth.Value = 0.625D;
            this.numFieldWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbMaterial
            // 
            resources.ApplyResources(this.lbMaterial, "lblMaterial");
            this.lbMaterial.Name = "lblMaterial";
            // 
            // tbcWoodDimensionSettings
            // 
            this.tbcWoodDimensionSettings.Controls.Add(this.numNoggingDepth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numNoggingWidth);
            this.tbcWoodDimensionSettings.Controls.Add(this.chUseNogging);
            this.tbcWoodDimensionSettings.Controls.Add(this.numTopDepth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numTopWidth);
            this.tbcWoodDimensionSettings.Controls.Add(this.lbTopPlate);
            this.tbcWoodDimensionSettings.Controls.Add(this.numStudDepth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numStudWidth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numBottomDepth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numBottomWidth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numSillDepth);
            this.tbcWoodDimensionSettings.Controls.Add(this.numSillWidth);
            this.tbcWoodDimensionSettings.Controls.Add(this.lbStud);
            this.tbcWoodDimensionSettings.Controls.Add(this.lbBottomPlate);
            this.tbcWoodDimensionSettings.Controls.Add(this.lbDimensionDepth);
            this.tbcWoodDimensionSettings.Controls.Add(this.lbDimensionWidth);
            this.tbcWoodDimensionSettings.Controls.Add(this.chSillPlate);
            resources.ApplyResources(this.tbcWoodDimensionSettings, "tbcWoodDimensionSettings");
            this.tbcWoodDimensionSettings.Name = "tbcWoodDimensionSettings";
            // 
            // numNoggingDepth
            // 
            this.numNoggingDepth.BackColor = System.Drawing.Color.Transparent;
            this.numNoggingDepth.DecimalPlaces = 3;
            resources.ApplyResources(this.numNoggingDepth, "numNoggingDepth");
            this.numNoggingDepth.Name = "numNoggingDepth";
            this.numNoggingDepth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numNoggingWidth
            // 
            this.numNoggingWidth.BackColor = System.Drawing.Color.Transparent;
            this.numNoggingWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.numNoggingWidth, "numNoggingWidth");
            this.numNoggingWidth.Name = "numNoggingWidth";
            this.numNoggingWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // chUseNogging
            // 
            resources.ApplyResources(this.chUseNogging, "chkUseNogging");
            this.chUseNogging.Name = "chkUseNogging";
            this.chUseNogging.UseVisualStyleBackColor = true;
            // 
            // numTopDepth
            // 
            this.numTopDepth.BackColor = System.Drawing.Color.Transparent;
            this.numTopDepth.DecimalPlaces = 3;
            resources.ApplyResources(this.numTopDepth, "numTopPlateDepth");
            this.numTopDepth.Name = "numTopPlateDepth";
            this.numTopDepth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numTopWidth
            // 
            this.numTopWidth.BackColor = System.Drawing.Color.Transparent;
            this.numTopWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.numTopWidth, "numTopPlateWidth");
            this.numTopWidth.Name = "numTopPlateWidth";
            this.numTopWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbTopPlate
            // 
            resources.ApplyResources(this.lbTopPlate, "lblTopPlate");
            this.lbTopPlate.Name = "lblTopPlate";
            // 
            // numStudDepth
            // 
            this.numStudDepth.BackColor = System.Drawing.Color.Transparent;
            this.numStudDepth.DecimalPlaces = 3;
            resources.ApplyResources(this.numStudDepth, "numStudDepth");
            this.numStudDepth.Name = "numStudDepth";
            this.numStudDepth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numStudWidth
            // 
            this.numStudWidth.BackColor = System.Drawing.Color.Transparent;
            this.numStudWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.numStudWidth, "numStudWidth");
            this.numStudWidth.Name = "numStudWidth";
            this.numStudWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numBottomDepth
            // 
            this.numBottomDepth.BackColor = System.Drawing.Color.Transparent;
            this.numBottomDepth.DecimalPlaces = 3;
            resources.ApplyResources(this.numBottomDepth, "numBottomPlateDepth");
            this.numBottomDepth.Name = "numBottomPlateDepth";
            this.numBottomDepth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numBottomWidth
            // 
            this.numBottomWidth.BackColor = System.Drawing.Color.Transparent;
            this.numBottomWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.numBottomWidth, "numBottomPlateWidth");
            this.numBottomWidth.Name = "numBottomPlateWidth";
            this.numBottomWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numSillDepth
            // 
            this.numSillDepth.BackColor = System.Drawing.Color.Transparent;
            this.numSillDepth.DecimalPlaces = 3;
            resources.ApplyResources(this.numSillDepth, "numSillPlateDepth");
            this.numSillDepth.Name = "numSillPlateDepth";
            this.numSillDepth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // numSillWidth
            // 
            this.numSillWidth.BackColor = System.Drawing.Color.Transparent;
            this.numSillWidth.DecimalPlaces = 3;
            resources.ApplyResources(this.numSillWidth, "numSillPlateWidth");
            this.numSillWidth.Name = "numSillPlateWidth";
            this.numSillWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbStud
            // 
            resources.ApplyResources(this.lbStud, "lblStud");
            this.lbStud.Name = "lblStud";
            // 
            // lbBottomPlate
            // 
            resources.ApplyResources(this.lbBottomPlate, "lblBottomPlate");
            this.lbBottomPlate.Name = "lblBottomPlate";
            // 
            // lbDimensionDepth
            // 
            resources.ApplyResources(this.lbDimensionDepth, "lblDepth");
            this.lbDimensionDepth.Name = "lblDepth";
            // 
            // lbDimensionWidth
            // 
            resources.ApplyResources(this.lbDimensionWidth, "lblWidth");
            this.lbDimensionWidth.Name = "lblWidth";
            // 
            // chSillPlate
            // 
            resources.ApplyResources(this.chSillPlate, "cboSillPlate");
            this.chSillPlate.Name = "cboSillPlate";
            this.chSillPlate.UseVisualStyleBackColor = true;
            // 
            // tbcWallInterSectionSettings
            // 
            this.tbcWallInterSectionSettings.Controls.Add(this.label1);
            this.tbcWallInterSectionSettings.Controls.Add(this.cbIntersection);
            resources.ApplyResources(this.tbcWallInterSectionSettings, "tbcWallInterSectionSettings");
            this.tbcWallInterSectionSettings.Name = "tbcWallInterSectionSettings";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbIntersection
            // 
            this.cbIntersection.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbIntersection.DropDownHeight = 146;
            this.cbIntersection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbIntersection, "cbIntersection");
            this.cbIntersection.FormattingEnabled = true;
            this.cbIntersection.Name = "cbIntersection";
            this.cbIntersection.SelectedIndexChanged += new System.EventHandler(this.CbIntersectionSelectedIndexChanged);
            // 
            // tbcOpeningSettings
            // 
            this.tbcOpeningSettings.Controls.Add(this.numLowerDistanceToOpening);
            this.tbcOpeningSettings.Controls.Add(this.lbLowerDistanceToOpening);
            this.tbcOpeningSettings.Controls.Add(this.numLateralDistanceToOpening);
            this.tbcOpeningSettings.Controls.Add(this.lbLateralDistanceToOpening);
            this.tbcOpeningSettings.Controls.Add(this.numUpperDistanceToOpening);
            this.tbcOpeningSettings.Controls.Add(this.lbUpperDistanceToOpening);
            resources.ApplyResources(this.tbcOpeningSettings, "tbcOpeningSettings");
            this.tbcOpeningSettings.Name = "tbcOpeningSettings";
            // 
            // numLowerDistanceToOpening
            // 
            this.numLowerDistanceToOpening.BackColor = System.Drawing.Color.Transparent;
            this.numLowerDistanceToOpening.DecimalPlaces = 3;
            resources.ApplyResources(this.numLowerDistanceToOpening, "numLowerDistanceToOpening");
            this.numLowerDistanceToOpening.MaxValue = 1D;
            this.numLowerDistanceToOpening.MinValue = 0.001D;
            this.numLowerDistanceToOpening.Name = "numLowerDistanceToOpening";
            this.numLowerDistanceToOpening.Value = 0.015D;
            this.numLowerDistanceToOpening.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbLowerDistanceToOpening
            // 
            resources.ApplyResources(this.lbLowerDistanceToOpening, "lblLowerDistanceToOpening");
            this.lbLowerDistanceToOpening.Name = "lblLowerDistanceToOpening";
            // 
            // numLateralDistanceToOpening
            // 
            this.numLateralDistanceToOpening.BackColor = System.Drawing.Color.Transparent;
            this.numLateralDistanceToOpening.DecimalPlaces = 3;
            resources.ApplyResources(this.numLateralDistanceToOpening, "numLateralDistanceToOpening");
            this.numLateralDistanceToOpening.MaxValue = 1D;
            this.numLateralDistanceToOpening.MinValue = 0.001D;
            this.numLateralDistanceToOpening.Name = "numLateralDistanceToOpening";
            this.numLateralDistanceToOpening.Value = 0.015D;
            this.numLateralDistanceToOpening.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbLateralDistanceToOpening
            // 
            resources.ApplyResources(this.lbLateralDistanceToOpening, "lblLateralDistanceToOpening");
            this.lbLateralDistanceToOpening.Name = "lblLateralDistanceToOpening";
            // 
            // numUpperDistanceToOpening
            // 
            this.numUpperDistanceToOpening.BackColor = System.Drawing.Color.Transparent;
            this.numUpperDistanceToOpening.DecimalPlaces = 3;
            resources.ApplyResources(this.numUpperDistanceToOpening, "numUpperDistanceToOpening");
            this.numUpperDistanceToOpening.MaxValue = 1D;
            this.numUpperDistanceToOpening.MinValue = 0.001D;
            this.numUpperDistanceToOpening.Name = "numUpperDistanceToOpening";
            this.numUpperDistanceToOpening.Value = 0.015D;
            this.numUpperDistanceToOpening.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            // 
            // lbUpperDistanceToOpening
            // 
            resources.ApplyResources(this.lbUpperDistanceToOpening, "lblUpperDistanceToOpening");
            this.lbUpperDistanceToOpening.Name = "lblUpperDistanceToOpening";
            // 
            // tbcFieldSettings
            // 
            this.tbcFieldSettings.Controls.Add(this.numCustomFieldWidth);
            this.tbcFieldSettings.Controls.Add(this.lbFieldWidth);
            resources.ApplyResources(this.tbcFieldSettings, "tbcFieldSettings");
            this.tbcFieldSettings.Name = "tbcFieldSettings";
            // 
            // numCustomFieldWidth
            // 
            this.numCustomFieldWidth.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.numCustomFieldWidth, "numFieldWidth");
            this.numCustomFieldWidth.MinValue = 0.001D;
            this.numCustomFieldWidth.Name = "numFieldWidth";
            this.numCustomFieldWidth.ValueType = Cad.CyGUI.Controls.NumericValueType.Length;
            this.numCustomFieldWidth.ValueChanged += new System.EventHandler(this.NumCustomFieldWidthValueChanged);
            // 
            // lbFieldWidth
            // 
            resources.ApplyResources(this.lbFieldWidth, "lblFieldWidth");
            this.lbFieldWidth.Name = "lblFieldWidth";
            // 
            // tbcRoofConnection
            // 
            this.tbcRoofConnection.Controls.Add(this.gbRoofConnection);
            resources.ApplyResources(this.tbcRoofConnection, "tbcRoofConnection");
            this.tbcRoofConnection.Name = "tbcRoofConnection";
            // 
            // gbRoofConnection
            // 
            this.gbRoofConnection.Controls.Add(this.rosRoofConnection);
            resources.ApplyResources(this.gbRoofConnection, "gbRoofConnection");
            this.gbRoofConnection.Name = "gbRoofConnection";
            this.gbRoofConnection.TabStop = false;
            // 
            // rosRoofConnection
            // 
            this.rosRoofConnection.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.DataValue = "Default Item";
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = "ValueListItem1";
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            valueListItem3.DataValue = "ValueListItem2";
            resources.ApplyResources(valueListItem3, "valueListItem3");
            valueListItem3.ForceApplyResources = "";
            this.rosRoofConnection.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.rosRoofConnection.ItemSpacingVertical = 5;
            resources.ApplyResources(this.rosRoofConnection, "ultraOptionSet1");
            this.rosRoofConnection.Name = "ultraOptionSet1";
            // 
            // utcTimberFrameSettings
            // 
            this.utcTimberFrameSettings.Controls.Add(this.ultraTabSharedControlsPage1);
            this.utcTimberFrameSettings.Controls.Add(this.tbcCommonSettings);
            this.utcTimberFrameSettings.Controls.Add(this.tbcWoodDimensionSettings);
            this.utcTimberFrameSettings.Controls.Add(this.tbcWallInterSectionSettings);
            this.utcTimberFrameSettings.Controls.Add(this.tbcOpeningSettings);
            this.utcTimberFrameSettings.Controls.Add(this.tbcFieldSettings);
            this.utcTimberFrameSettings.Controls.Add(this.tbcRoofConnection);
            resources.ApplyResources(this.utcTimberFrameSettings, "utcTimberFrameSettings");
            this.utcTimberFrameSettings.Name = "utcTimberFrameSettings";
            this.utcTimberFrameSettings.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.TabPage = this.tbcCommonSettings;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.TabPage = this.tbcWoodDimensionSettings;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.ForceApplyResources = "";
            ultraTab3.TabPage = this.tbcWallInterSectionSettings;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab3.ForceApplyResources = "";
            ultraTab4.TabPage = this.tbcOpeningSettings;
            resources.ApplyResources(ultraTab4, "ultraTab4");
            ultraTab4.ForceApplyResources = "";
            ultraTab5.TabPage = this.tbcFieldSettings;
            resources.ApplyResources(ultraTab5, "ultraTab5");
            ultraTab5.ForceApplyResources = "";
            ultraTab6.TabPage = this.tbcRoofConnection;
            resources.ApplyResources(ultraTab6, "ultraTab6");
            ultraTab6.ForceApplyResources = "";
            this.utcTimberFrameSettings.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
            this.utcTimberFrameSettings.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2007;
            this.utcTimberFrameSettings.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.TbcTimberFrameSettingsSelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // tbcPreview
            // 
            this.tbcPreview.Controls.Add(this.tab2D);
            resources.ApplyResources(this.tbcPreview, "tbcPreview");
            this.tbcPreview.Name = "tbcPreview";
            this.tbcPreview.SelectedIndex = 0;
            // 
            // tab2D
            // 
            this.tab2D.Controls.Add(this.frvFrontView);
            resources.ApplyResources(this.tab2D, "tab2D");
            this.tab2D.Name = "tab2D";
            this.tab2D.UseVisualStyleBackColor = true;
            // 
            // frvFrontView
            // 
            this.frvFrontView.ActiveFoil = null;
            this.frvFrontView.BackColor = System.Drawing.Color.White;
            this.frvFrontView.Document = null;
            resources.ApplyResources(this.frvFrontView, "frvFrontView");
            this.frvFrontView.Name = "frvFrontView";
            this.frvFrontView.ViewMap = null;
            this.frvFrontView.ViewName = "FrontViewForm";
            this.frvFrontView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FrontView_MouseLeftButtonUp);
            // 
            // TimberConstructionPropertiesPage
            // 
            this.Controls.Add(this.tbcPreview);
            this.Controls.Add(this.utcTimberFrameSettings);
            this.Name = "TimberConstructionPropertiesPage";
            resources.ApplyResources(this, "$this");
            this.tbcCommonSettings.ResumeLayout(false);
            this.tbcCommonSettings.PerformLayout();
            this.gbLayer.ResumeLayout(false);
            this.gbLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLayerThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWallThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLayerImage)).EndInit();
            this.gbCommon.ResumeLayout(false);
            this.gbCommon.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFieldWidth)).EndInit();
            this.tbcWoodDimensionSettings.ResumeLayout(false);
            this.tbcWoodDimensionSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNoggingDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNoggingWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTopDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTopWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStudDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStudWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBottomDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBottomWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSillDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSillWidth)).EndInit();
            this.tbcWallInterSectionSettings.ResumeLayout(false);
            this.tbcWallInterSectionSettings.PerformLayout();
            this.tbcOpeningSettings.ResumeLayout(false);
            this.tbcOpeningSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLowerDistanceToOpening)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLateralDistanceToOpening)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUpperDistanceToOpening)).EndInit();
            this.tbcFieldSettings.ResumeLayout(false);
            this.tbcFieldSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCustomFieldWidth)).EndInit();
            this.tbcRoofConnection.ResumeLayout(false);
            this.gbRoofConnection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rosRoofConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utcTimberFrameSettings)).EndInit();
            this.utcTimberFrameSettings.ResumeLayout(false);
            this.tbcPreview.ResumeLayout(false);
            this.tab2D.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
        private Infragistics.Win.UltraWinTabControl.UltraTabControl utcTimberFrameSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tbcCommonSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tbcWoodDimensionSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tbcWallInterSectionSettings;
        private System.Windows.Forms.Label lbSpacing;
        private System.Windows.Forms.Label lbMaterial;
        private Cad.CyGUI.Controls.NumericEditor numCustomFieldWidth;
        private Cad.CyAEC.Materials.AECMaterialSelector aecMaterialSelector;
        /// <summary>
        /// Spacing editor on the common tab (default 0.625, three decimals) whose value is saved to
        /// Spacing, while numCustomFieldWidth on the field tab overrides a single column.
        /// </summary>
        private Cad.CyGUI.Controls.NumericEditor numFieldWidth;
        private Cad.CyGUI.Controls.NumericEditor numTopDepth;
        private Cad.CyGUI.Controls.NumericEditor numTopWidth;
        private Cad.CyGUI.Controls.NumericEditor numStudDepth;
        private Cad.CyGUI.Controls.NumericEditor numStudWidth;
        private Cad.CyGUI.Controls.NumericEditor numBottomDepth;
        private Cad.CyGUI.Controls.NumericEditor numBottomWidth;
        private Cad.CyGUI.Controls.NumericEditor numSillDepth;
        private Cad.CyGUI.Controls.NumericEditor numSillWidth;
        private System.Windows.Forms.Label lbTopPlate;
        private System.Windows.Forms.Label lbStud;
        private System.Windows.Forms.Label lbBottomPlate;
        private System.Windows.Forms.Label lbDimensionDepth;
        private System.Windows.Forms.Label lbDimensionWidth;
        private System.Windows.Forms.CheckBox chSillPlate;
        private System.Windows.Forms.TabControl tbcPreview;
        private System.Windows.Forms.TabPage tab2D;
        /// <summary>
        /// Front view whose ViewMap stays null until the page first builds its preview.
        /// </summary>
        private Cad.CyCore.V2D.FrontViewForm frvFrontView;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tbcOpeningSettings;
        private System.Windows.Forms.Label lbWallType;
        private System.Windows.Forms.ComboBox cbLayers;
        private Cad.CyGUI.Controls.NumericEditor numLayerThickness;
        private Cad.CyGUI.Controls.NumericEditor numWallThickness;
        private System.Windows.Forms.Label lbLayerBoxTitle;
        private System.Windows.Forms.Label lbThicknessTitle;
        private System.Windows.Forms.Label lbWallTypeTitle;
        private System.Windows.Forms.Label lbLayersTitle;
        private System.Windows.Forms.PictureBox pbLayerImage;
        private Cad.CyGUI.Controls.ImageComboBox cbIntersection;
        private Cad.CyGUI.Controls.NumericEditor numUpperDistanceToOpening;
        private System.Windows.Forms.Label lbUpperDistanceToOpening;
        private System.Windows.Forms.CheckBox chActivateTimberConstruction;
        private Cad.CyGUI.Controls.NumericEditor numLowerDistanceToOpening;
        private System.Windows.Forms.Label lbLowerDistanceToOpening;
        private Cad.CyGUI.Controls.NumericEditor numLateralDistanceToOpening;
        private System.Windows.Forms.Label lbLateralDistanceToOpening;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chUseNogging;
        private Cad.CyGUI.Controls.NumericEditor numNoggingDepth;
        private Cad.CyGUI.Controls.NumericEditor numNoggingWidth;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tbcFieldSettings;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tbcRoofConnection;
        private System.Windows.Forms.GroupBox gbLayer;
        private System.Windows.Forms.Label lbWallDescription;
        private System.Windows.Forms.GroupBox gbCommon;
        private System.Windows.Forms.GroupBox gbRoofConnection;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet rosRoofConnection;
        private System.Windows.Forms.Label lbFieldWidth;
        /// <summary>
        /// Which wall end the intersection combo was last loaded for; read when the combo's
        /// selection changes.
        /// </summary>
        private Cad.CyAEC.Elements.Wall.IntersectionLocation IntersectionBoxLocation;
        /// <summary>
        /// Wall properties found in the dialog data on init and reused on later page activations.
        /// </summary>
        private Cad.CyAEC.Elements.Wall.BaseWallProperties baseWallProperties;
        private System.Windows.Forms.CheckBox chBlockChanges;
    }
}
