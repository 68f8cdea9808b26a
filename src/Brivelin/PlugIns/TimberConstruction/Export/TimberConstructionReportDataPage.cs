using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Brivelin.CyGUI.Base;
using Brivelin.CyCore.Export;
using Brivelin.CyMath;

namespace Brivelin.PlugIns.TimberConstruction.Export {
	/// <summary>
	/// Page for different report options.
	/// </summary>
	public class TimberConstructionReportDataPage : CyUserDialogPage {
		#region Windows Form Designer generated code
		/// <summary>
		/// Extended InitializeComponent method.
		/// </summary>
		private void InitializeComponent() {
			ValueListItem valueListItem2 = new ValueListItem ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(TimberConstructionReportDataPage));
			ValueListItem valueListItem4 = new ValueListItem ();
			ValueListItem valueListItem3 = new ValueListItem ();
			this.grpIncluded = new UltraGroupBox ();
			this.optSearchOptions = new UltraOptionSet ();
			this.reportDataControl1 = new ReportDataControl ();
			((System.ComponentModel.ISupportInitialize)(this.grpIncluded)).BeginInit ();
			this.grpIncluded.SuspendLayout ();
			((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).BeginInit ();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit ();
			this.SuspendLayout ();
			// 
			// grpIncluded
			// 
			this.grpIncluded.Controls.Add (this.optSearchOptions);
			resources.ApplyResources (this.grpIncluded, "grpIncluded");
			this.grpIncluded.Name = "grpIncluded";
			// 
			// optSearchOptions
			// 
			this.optSearchOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			valueListItem2.DataValue = "ValueListItem1";
			resources.ApplyResources (valueListItem2, "valueListItem2");
			valueListItem2.ForceApplyResources = "";
			valueListItem4.DataValue = "ValueListItem2";
			resources.ApplyResources (valueListItem4, "valueListItem3");
			valueListItem4.ForceApplyResources = "";
			valueListItem3.DataValue = "ValueListItem3";
			resources.ApplyResources (valueListItem3, "valueListItem4");
			valueListItem3.ForceApplyResources = "";
			this.optSearchOptions.Items.AddRange (new ValueListItem[] {
            valueListItem2,
            valueListItem4,
            valueListItem3});
			resources.ApplyResources (this.optSearchOptions, "optSearchOptions");
			this.optSearchOptions.Name = "optSearchOptions";
			// 
			// reportDataControl1
			// 
			resources.ApplyResources (this.reportDataControl1, "reportDataControl1");
			this.reportDataControl1.Name = "reportDataControl1";
			// 
			// TimberConstructionReportDataPage
			// 
			this.Controls.Add (this.reportDataControl1);
			this.Controls.Add (this.grpIncluded);
			resources.ApplyResources (this, "$this");
			this.Name = "TimberConstructionReportDataPage";
			((System.ComponentModel.ISupportInitialize)(this.grpIncluded)).EndInit ();
			this.grpIncluded.ResumeLayout (false);
			((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).EndInit ();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit ();
			this.ResumeLayout (false);

		}
		#endregion

		#region Windows Form Designer private fields

		private UltraGroupBox grpIncluded;
		private UltraOptionSet optSearchOptions;
		private ReportDataControl reportDataControl1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Dispose method.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			if (disposing && this.components != null)
				this.components.Dispose ();

			base.Dispose (disposing);
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes an instance of TimberConstructionReportDataPage.
		/// </summary>
		public TimberConstructionReportDataPage() : this(false) {}

		/// <summary>
		/// Initializes an instance of TimberConstructionReportDataPage using the preInitialize argument to determine if the
		/// user defined dialog should pre-initialize.
		/// </summary>
		/// <param name="preInitialize">If true, the user defined dialog will pre-initialize.</param>
		public TimberConstructionReportDataPage( bool preInitialize ) {
			// The pre-initialize path never calls InitializeComponent, so the controls stay null.
			// Only the page size and caption are read from resources.
			if( preInitialize ) {
				preInitialized = true;

				System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( TimberConstructionReportDataPage ) );
				preInitSize = (System.Drawing.Size)(resources.GetObject( "$this.Size" ));
				// get Caption index from resource file (Text tag)
				preInitText = resources.GetString( "$this.Text" );
			}
			else {
				this.InitializeComponent();
			}
		}

		#endregion

		#region OnInitDialogPage
		/// <summary>
		/// Initializes the dialog page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e) {
			// call the base method
			base.OnInitDialogPage( sender, e );
			// Becomes null when Data is not TimberConstructionReportData.
			this.reportDataControl1.ReportSettings = this.Data as TimberConstructionReportData;
		}
		#endregion

		#region UpdateDialogData
		/// <summary>
		/// Gets or sets data from the dialog to the data object.
		/// </summary> 
		/// <param name="updateDialogData"></param> 
		/// <returns></returns>
		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData) {
			// prevents variables from being checked when it is us who changes them
			if (this.updatingDialogData)
				return UpdateDialogDataResult.NoError;

			// Set update marker
			this.updatingDialogData = true;

			TimberConstructionReportData reportData = this.Data as TimberConstructionReportData;
			// Clears the update marker before returning, so later calls are not skipped.
			if (reportData == null) {
				this.updatingDialogData = false;
				return UpdateDialogDataResult.ValueError;
			}

			UpdateDialogDataResult performed;

			// True moves the dialog value into the data, and false moves the data into the dialog.
			// The option items' order must match the numeric values of ItemListSearchOptions,
			// because CheckedIndex is cast directly to and from the enum.
			if (updateDialogData) {
				// update data from dialog
				reportData.SearchOptions = ( ItemListSearchOptions )this.optSearchOptions.CheckedIndex;

				performed = UpdateDialogDataResult.Changed;
			}
			else {
				this.optSearchOptions.CheckedIndex = ( int )reportData.SearchOptions;

				performed = UpdateDialogDataResult.OK;
			}

			// Reset update marker
			this.updatingDialogData = false;

			return performed;
		}
		#endregion

	}
}
