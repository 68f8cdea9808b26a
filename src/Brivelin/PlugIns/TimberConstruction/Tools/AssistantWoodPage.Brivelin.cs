/*
 * Lays out the wizard page's controls from the page's resources via ApplyResources. An outer group
 * holds four groups: one with six labels, one for opening distances, one for spacing and material,
 * and one for wood dimensions. A separate group holds one picture. Every numeric editor takes
 * lengths with three decimals. The three opening editors are bounded to 0.001–1 with 0.015 preset,
 * and spacing starts at 0.625. The other partial file reads and writes these controls by field
 * name.
 */
using System;
using System.Windows.Forms;
using Brivelin.CyCore;
using Brivelin.CyCore.Collections;
using Brivelin.CyGUI.Base;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyAEC.Model;
using Brivelin.CyGUI;
using Brivelin.CyMath;
using Brivelin.PlugIns.TimberConstruction.Resources;

#pragma warning disable 105


namespace Brivelin.PlugIns.TimberConstruction.Tools
{
	partial class AssistantWoodPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The container exists only if designer components were added, and it is released only
			// on an explicit Dispose, not on the finalizer path.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Always reached, so the base control disposes its child controls even when components
			// is null.
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssistantWoodPage));
			this.gbProperties = new Infragistics.Win.Misc.UltraGroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.gbOpenings = new Infragistics.Win.Misc.UltraGroupBox();
			this.numLowerDistanceToOpening = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblLowerDistanceToOpening = new System.Windows.Forms.Label();
			this.numLateralDistanceToOpening = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblLateralDistanceToOpening = new System.Windows.Forms.Label();
			this.numUpperDistanceToOpening = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblUpperDistanceToOpening = new System.Windows.Forms.Label();
			this.gbCommon = new Infragistics.Win.Misc.UltraGroupBox();
			this.aecMaterialSelector = new Brivelin.CyAEC.Materials.AECMaterialSelector();
			this.numSpacing = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblMaterial = new System.Windows.Forms.Label();
			this.lblSpacing = new System.Windows.Forms.Label();
			this.gbWoodDimensions = new Infragistics.Win.Misc.UltraGroupBox();
			this.numNoggingDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numNoggingWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.chkUseNogging = new System.Windows.Forms.CheckBox();
			this.numTopPlateDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numTopPlateWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblTopPlate = new System.Windows.Forms.Label();
			this.numStudDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numStudWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numBottomPlateDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numBottomPlateWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numSillPlateDepth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.numSillPlateWidth = new Brivelin.CyGUI.Controls.NumericEditor();
			this.lblStud = new System.Windows.Forms.Label();
			this.lblBottomPlate = new System.Windows.Forms.Label();
			this.lblDepth = new System.Windows.Forms.Label();
			this.lblWidth = new System.Windows.Forms.Label();
			this.cboSillPlate = new System.Windows.Forms.CheckBox();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.gbProperties)).BeginInit();
			this.gbProperties.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gbOpenings)).BeginInit();
			this.gbOpenings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLowerDistanceToOpening)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numLateralDistanceToOpening)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpperDistanceToOpening)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gbCommon)).BeginInit();
			this.gbCommon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpacing)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gbWoodDimensions)).BeginInit();
			this.gbWoodDimensions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateDepth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// gbProperties
			// 
			this.gbProperties.Controls.Add(this.groupBox1);
			this.gbProperties.Controls.Add(this.gbOpenings);
			this.gbProperties.Controls.Add(this.gbCommon);
			this.gbProperties.Controls.Add(this.gbWoodDimensions);
			resources.ApplyResources(this.gbProperties, "gbProperties");
			this.gbProperties.Name = "gbProperties";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// gbOpenings
			// 
			this.gbOpenings.Controls.Add(this.numLowerDistanceToOpening);
			this.gbOpenings.Controls.Add(this.lblLowerDistanceToOpening);
			this.gbOpenings.Controls.Add(this.numLateralDistanceToOpening);
			this.gbOpenings.Controls.Add(this.lblLateralDistanceToOpening);
			this.gbOpenings.Controls.Add(this.numUpperDistanceToOpening);
			this.gbOpenings.Controls.Add(this.lblUpperDistanceToOpening);
			resources.ApplyResources(this.gbOpenings, "gbOpenings");
			this.gbOpenings.Name = "gbOpenings";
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
			this.numLowerDistanceToOpening.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblLowerDistanceToOpening
			// 
			resources.ApplyResources(this.lblLowerDistanceToOpening, "lblLowerDistanceToOpening");
			this.lblLowerDistanceToOpening.Name = "lblLowerDistanceToOpening";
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
			this.numLateralDistanceToOpening.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblLateralDistanceToOpening
			// 
			resources.ApplyResources(this.lblLateralDistanceToOpening, "lblLateralDistanceToOpening");
			this.lblLateralDistanceToOpening.Name = "lblLateralDistanceToOpening";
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
			this.numUpperDistanceToOpening.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblUpperDistanceToOpening
			// 
			resources.ApplyResources(this.lblUpperDistanceToOpening, "lblUpperDistanceToOpening");
			this.lblUpperDistanceToOpening.Name = "lblUpperDistanceToOpening";
			// 
			// gbCommon
			// 
			this.gbCommon.Controls.Add(this.aecMaterialSelector);
			this.gbCommon.Controls.Add(this.numSpacing);
			this.gbCommon.Controls.Add(this.lblMaterial);
			this.gbCommon.Controls.Add(this.lblSpacing);
			resources.ApplyResources(this.gbCommon, "gbCommon");
			this.gbCommon.Name = "gbCommon";
			// 
			// aecMaterialSelector
			// 
			this.aecMaterialSelector.DynamicList = false;
			resources.ApplyResources(this.aecMaterialSelector, "aecMaterialSelector");
			this.aecMaterialSelector.Name = "aecMaterialSelector";
			this.aecMaterialSelector.UseVisualStyleBackColor = true;
			this.aecMaterialSelector.MaterialChanged += new System.EventHandler(this.OnAecMaterialSelectorMaterialChanged);
			// 
			// numSpacing
			// 
			this.numSpacing.BackColor = System.Drawing.Color.Transparent;
			this.numSpacing.DecimalPlaces = 3;
			resources.ApplyResources(this.numSpacing, "numSpacing");
			this.numSpacing.Name = "numSpacing";
			this.numSpacing.Value = 0.625D;
			this.numSpacing.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblMaterial
			// 
			resources.ApplyResources(this.lblMaterial, "lblMaterial");
			this.lblMaterial.Name = "lblMaterial";
			// 
			// lblSpacing
			// 
			resources.ApplyResources(this.lblSpacing, "lblSpacing");
			this.lblSpacing.Name = "lblSpacing";
			// 
			// gbWoodDimensions
			// 
			this.gbWoodDimensions.Controls.Add(this.numNoggingDepth);
			this.gbWoodDimensions.Controls.Add(this.numNoggingWidth);
			this.gbWoodDimensions.Controls.Add(this.chkUseNogging);
			this.gbWoodDimensions.Controls.Add(this.numTopPlateDepth);
			this.gbWoodDimensions.Controls.Add(this.numTopPlateWidth);
			this.gbWoodDimensions.Controls.Add(this.lblTopPlate);
			this.gbWoodDimensions.Controls.Add(this.numStudDepth);
			this.gbWoodDimensions.Controls.Add(this.numStudWidth);
			this.gbWoodDimensions.Controls.Add(this.numBottomPlateDepth);
			this.gbWoodDimensions.Controls.Add(this.numBottomPlateWidth);
			this.gbWoodDimensions.Controls.Add(this.numSillPlateDepth);
			this.gbWoodDimensions.Controls.Add(this.numSillPlateWidth);
			this.gbWoodDimensions.Controls.Add(this.lblStud);
			this.gbWoodDimensions.Controls.Add(this.lblBottomPlate);
			this.gbWoodDimensions.Controls.Add(this.lblDepth);
			this.gbWoodDimensions.Controls.Add(this.lblWidth);
			this.gbWoodDimensions.Controls.Add(this.cboSillPlate);
			resources.ApplyResources(this.gbWoodDimensions, "gbWoodDimensions");
			this.gbWoodDimensions.Name = "gbWoodDimensions";
			// 
			// numNoggingDepth
			// 
			this.numNoggingDepth.BackColor = System.Drawing.Color.Transparent;
			this.numNoggingDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numNoggingDepth, "numNoggingDepth");
			this.numNoggingDepth.Name = "numNoggingDepth";
			this.numNoggingDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numNoggingWidth
			// 
			this.numNoggingWidth.BackColor = System.Drawing.Color.Transparent;
			this.numNoggingWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numNoggingWidth, "numNoggingWidth");
			this.numNoggingWidth.Name = "numNoggingWidth";
			this.numNoggingWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// chkUseNogging
			// 
			resources.ApplyResources(this.chkUseNogging, "chkUseNogging");
			this.chkUseNogging.Name = "chkUseNogging";
			this.chkUseNogging.UseVisualStyleBackColor = true;
			// 
			// numTopPlateDepth
			// 
			this.numTopPlateDepth.BackColor = System.Drawing.Color.Transparent;
			this.numTopPlateDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numTopPlateDepth, "numTopPlateDepth");
			this.numTopPlateDepth.Name = "numTopPlateDepth";
			this.numTopPlateDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numTopPlateWidth
			// 
			this.numTopPlateWidth.BackColor = System.Drawing.Color.Transparent;
			this.numTopPlateWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numTopPlateWidth, "numTopPlateWidth");
			this.numTopPlateWidth.Name = "numTopPlateWidth";
			this.numTopPlateWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblTopPlate
			// 
			resources.ApplyResources(this.lblTopPlate, "lblTopPlate");
			this.lblTopPlate.Name = "lblTopPlate";
			// 
			// numStudDepth
			// 
			this.numStudDepth.BackColor = System.Drawing.Color.Transparent;
			this.numStudDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numStudDepth, "numStudDepth");
			this.numStudDepth.Name = "numStudDepth";
			this.numStudDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numStudWidth
			// 
			this.numStudWidth.BackColor = System.Drawing.Color.Transparent;
			this.numStudWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numStudWidth, "numStudWidth");
			this.numStudWidth.Name = "numStudWidth";
			this.numStudWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numBottomPlateDepth
			// 
			this.numBottomPlateDepth.BackColor = System.Drawing.Color.Transparent;
			this.numBottomPlateDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numBottomPlateDepth, "numBottomPlateDepth");
			this.numBottomPlateDepth.Name = "numBottomPlateDepth";
			this.numBottomPlateDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numBottomPlateWidth
			// 
			this.numBottomPlateWidth.BackColor = System.Drawing.Color.Transparent;
			this.numBottomPlateWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numBottomPlateWidth, "numBottomPlateWidth");
			this.numBottomPlateWidth.Name = "numBottomPlateWidth";
			this.numBottomPlateWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numSillPlateDepth
			// 
			this.numSillPlateDepth.BackColor = System.Drawing.Color.Transparent;
			this.numSillPlateDepth.DecimalPlaces = 3;
			resources.ApplyResources(this.numSillPlateDepth, "numSillPlateDepth");
			this.numSillPlateDepth.Name = "numSillPlateDepth";
			this.numSillPlateDepth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// numSillPlateWidth
			// 
			this.numSillPlateWidth.BackColor = System.Drawing.Color.Transparent;
			this.numSillPlateWidth.DecimalPlaces = 3;
			resources.ApplyResources(this.numSillPlateWidth, "numSillPlateWidth");
			this.numSillPlateWidth.Name = "numSillPlateWidth";
			this.numSillPlateWidth.ValueType = Brivelin.CyGUI.Controls.NumericValueType.Length;
			// 
			// lblStud
			// 
			resources.ApplyResources(this.lblStud, "lblStud");
			this.lblStud.Name = "lblStud";
			// 
			// lblBottomPlate
			// 
			resources.ApplyResources(this.lblBottomPlate, "lblBottomPlate");
			this.lblBottomPlate.Name = "lblBottomPlate";
			// 
			// lblDepth
			// 
			resources.ApplyResources(this.lblDepth, "lblDepth");
			this.lblDepth.Name = "lblDepth";
			// 
			// lblWidth
			// 
			resources.ApplyResources(this.lblWidth, "lblWidth");
			this.lblWidth.Name = "lblWidth";
			// 
			// cboSillPlate
			// 
			resources.ApplyResources(this.cboSillPlate, "cboSillPlate");
			this.cboSillPlate.Name = "cboSillPlate";
			this.cboSillPlate.UseVisualStyleBackColor = true;
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.pictureBox2);
			resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// AssistantWoodPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.ultraGroupBox1);
			this.Controls.Add(this.gbProperties);
			this.Name = "AssistantWoodPage";
			((System.ComponentModel.ISupportInitialize)(this.gbProperties)).EndInit();
			this.gbProperties.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gbOpenings)).EndInit();
			this.gbOpenings.ResumeLayout(false);
			this.gbOpenings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLowerDistanceToOpening)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numLateralDistanceToOpening)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpperDistanceToOpening)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbCommon)).EndInit();
			this.gbCommon.ResumeLayout(false);
			this.gbCommon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.aecMaterialSelector)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSpacing)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gbWoodDimensions)).EndInit();
			this.gbWoodDimensions.ResumeLayout(false);
			this.gbWoodDimensions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNoggingWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numTopPlateWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numStudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numBottomPlateWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateDepth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numSillPlateWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Parent of groupBox1, gbOpenings, gbCommon and gbWoodDimensions; ultraGroupBox1 is added
		/// to the page directly, beside it.
		/// </summary>
		private Infragistics.Win.Misc.UltraGroupBox gbProperties;
		private Infragistics.Win.Misc.UltraGroupBox gbOpenings;
		/// <summary>
		/// This and the other two opening editors accept values only between 0.001 and 1.
		/// </summary>
		private Brivelin.CyGUI.Controls.NumericEditor numLowerDistanceToOpening;
		private System.Windows.Forms.Label lblLowerDistanceToOpening;
		private Brivelin.CyGUI.Controls.NumericEditor numLateralDistanceToOpening;
		private System.Windows.Forms.Label lblLateralDistanceToOpening;
		private Brivelin.CyGUI.Controls.NumericEditor numUpperDistanceToOpening;
		private System.Windows.Forms.Label lblUpperDistanceToOpening;
		private Infragistics.Win.Misc.UltraGroupBox gbCommon;
		/// <summary>
		/// Its MaterialChanged event is wired in InitializeComponent rather than in the
		/// constructor.
		/// </summary>
		private Brivelin.CyAEC.Materials.AECMaterialSelector aecMaterialSelector;
		private Brivelin.CyGUI.Controls.NumericEditor numSpacing;
		private System.Windows.Forms.Label lblMaterial;
		private System.Windows.Forms.Label lblSpacing;
		private Infragistics.Win.Misc.UltraGroupBox gbWoodDimensions;
		private Brivelin.CyGUI.Controls.NumericEditor numTopPlateDepth;
		private Brivelin.CyGUI.Controls.NumericEditor numTopPlateWidth;
		private System.Windows.Forms.Label lblTopPlate;
		private Brivelin.CyGUI.Controls.NumericEditor numStudDepth;
		private Brivelin.CyGUI.Controls.NumericEditor numStudWidth;
		private Brivelin.CyGUI.Controls.NumericEditor numBottomPlateDepth;
		private Brivelin.CyGUI.Controls.NumericEditor numBottomPlateWidth;
		private Brivelin.CyGUI.Controls.NumericEditor numSillPlateDepth;
		private Brivelin.CyGUI.Controls.NumericEditor numSillPlateWidth;
		private System.Windows.Forms.Label lblStud;
		private System.Windows.Forms.Label lblBottomPlate;
		private System.Windows.Forms.Label lblDepth;
		private System.Windows.Forms.Label lblWidth;
		/// <summary>
		/// A CheckBox despite its prefix; its Checked state is what the page stores as
		/// UseSillPlate.
		/// </summary>
		private System.Windows.Forms.CheckBox cboSillPlate;
		private Brivelin.CyGUI.Controls.NumericEditor numNoggingDepth;
		private Brivelin.CyGUI.Controls.NumericEditor numNoggingWidth;
		private System.Windows.Forms.CheckBox chkUseNogging;
		/// <summary>
		/// Holds label1 to label6, whose text and placement come only from resources.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
	}
}
