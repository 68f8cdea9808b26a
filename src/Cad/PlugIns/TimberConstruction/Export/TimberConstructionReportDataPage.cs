using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

using Cad.CyCore.Export;
using Cad.CyUtil;
using Cad.CyCore;
using Cad.CyGUI.Base;

using Cad.PlugIns.TimberConstruction.Resources;
using System.ComponentModel;

namespace Cad.PlugIns.TimberConstruction.Export
{
    /// <summary>
    /// Dialog page that edits the search scope of a TimberConstructionReportData and shows its
    /// report settings.
    /// </summary>
    public class TimberConstructionReportDataPage : CyUserDialogPage
    {
        #region Fields

        private UltraGroupBox grpIncluded;
        private UltraOptionSet optSearchOptions;
        private ReportDataControl reportDataControl1;
        private IContainer components;

        #endregion

        #region Constructor / Destructor

        public TimberConstructionReportDataPage() : this(false) { }

        /// <summary>
        /// Instantiates a new 'TimberConstructionReportDataPage' object.
        /// </summary>
        /// <param name="preInitialize">'true' or 'false'.</param>
        public TimberConstructionReportDataPage(Boolean preInitialize)
        {
            // In pre-initialize mode only the page size and title are read from the resources.
            // InitializeComponent is not run, so the controls stay null.
            if (preInitialize)
            {
                preInitialized = true;
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimberConstructionReportDataPage));
                preInitSize = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
                preInitText = resources.GetString("$this.Text");
            }
            else
            { InitializeComponent(); }
        }

        /// <summary>
        /// Cleans up all used resources.
        /// </summary>
        /// <param name="disposing">'true' to release both managed and unmanaged resources; 'false' to release only unmanaged resources.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            { components.Dispose(); }

            base.Dispose(disposing);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies data from the dialog page to the store data and vice versa.
        /// </summary>
        /// <param name="updateDialogData">'true' to update the 'storeData' from the dialog page, 'false' to update the dialog page from the store data.</param>
        protected override UpdateDialogDataResult UpdateDialogData(Boolean updateDialogData)
        {
            // Guards against nested calls while an update is in progress. Such calls return None
            // and change nothing.
            if (updatingDialogData) { return UpdateDialogDataResult.None; }

            updatingDialogData = true;

            TimberConstructionReportData reportData = Data as TimberConstructionReportData;
            if (reportData == null)
            {
                // The flag has to be cleared on every return path, or every later call would stop
                // at the guard above.
                updatingDialogData = false;

                return UpdateDialogDataResult.Error;
            }
            UpdateDialogDataResult result;
            if (updateDialogData)
            {
                // The checked index is cast straight to the enum, so the order of the three option
                // items must match the order of ItemListSearchOptions. With no item checked, the
                // value matches no search case and no data is gathered.
                reportData.SearchOptions = (ItemListSearchOptions)optSearchOptions.CheckedIndex;
                result = UpdateDialogDataResult.Init;
            }
            else
            {
                optSearchOptions.CheckedIndex = (Int32)reportData.SearchOptions;
                result = UpdateDialogDataResult.Update3D;
            }

            updatingDialogData = false;
            return result;
        }

        /// <summary>
        /// Handles the 'InitDialogPage' event.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnInitDialogPage(Object sender, CyInitDialogEventArgs e)
        {
            base.OnInitDialogPage(sender, e);
            // Gets null if the page data is of another type.
            reportDataControl1.ReportSettings = Data as TimberConstructionReportData;
        }
        #endregion


        #region Private Methods
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimberConstructionReportDataPage));
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            this.grpIncluded = new Infragistics.Win.Misc.UltraGroupBox();
            this.optSearchOptions = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.reportDataControl1 = new Cad.CyCore.Export.ReportDataControl();
            ((System.ComponentModel.ISupportInitialize)(this.grpIncluded)).BeginInit();
            this.grpIncluded.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpIncluded
            // 
            this.grpIncluded.Controls.Add(this.optSearchOptions);
            resources.ApplyResources(this.grpIncluded, "grpIncluded");
            this.grpIncluded.Name = "grpIncluded";
            // 
            // optSearchOptions
            // 
            this.optSearchOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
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
            resources.ApplyResources(this.optSearchOptions, "optSearchOptions");
            this.optSearchOptions.Name = "optSearchOptions";
            // 
            // reportDataControl1
            // 
            resources.ApplyResources(this.reportDataControl1, "reportDataControl1");
            this.reportDataControl1.Name = "reportDataControl1";
            // 
            // TimberConstructionReportDataPage
            // 
            this.Controls.Add(this.reportDataControl1);
            this.Controls.Add(this.grpIncluded);
            resources.ApplyResources(this, "$this");
            this.Name = "TimberConstructionReportDataPage";
            ((System.ComponentModel.ISupportInitialize)(this.grpIncluded)).EndInit();
            this.grpIncluded.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optSearchOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    public partial class TimberConstructionReportData : ReportData
    {
        #region Fields
        private ItemListSearchOptions searchOptions;
        #endregion
        #region Constructor / Destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TimberConstructionReportData()
        {
            // Each new instance starts from the timber construction template file named in the
            // resources.
            base.InitializeTemplateFile(Strings.strTimberConstructionTemplateFile);
        }

        /// <summary>
        /// Creates a new instance with the same values as the given instance.
        /// </summary>
        /// <param name="source">Source instance.</param>
        public TimberConstructionReportData(TimberConstructionReportData source) : base(source)
        {
            if (source == null)
            { throw new BaseArgumentNullException("source", "Trying to initialize a 'ItemListReportData' object using a null reference."); }

            // Only the search scope and PrintDoc are copied. A clone holds no Chosenbuildings
            // until GetTimberConstructionData runs.
            source.CopyPropsTo(this);
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Adds the required dialog page.
        /// </summary>
        /// <param name="args">Dialog page arguments.</param>
        /// <returns>'true' on success; 'false' otherwise.</returns>
        public override Boolean AddDialogPages(CyDialogPageArgs args)
        {
            // Without arguments no page is added.
            if (args == null) { return false; }

            TimberConstructionReportDataPage reportDataPage = new TimberConstructionReportDataPage();
            reportDataPage.ListImage = Images.imgTimberConstruction;
            reportDataPage.TreeImage = Images.imgTimberConstruction;
            // The page edits this instance directly, so its changes show up in this object.
            reportDataPage.SetDataReference(this);

            // The page is nested under the parent node when one is given, otherwise it is added at
            // the top level of the container.
            if (args.ParentPageNode != null)
            { args.ParentPageNode.PageNodes.Add(reportDataPage); }
            else
            { args.PageContainer.PageNodes.Add(reportDataPage); }

            return true;
        }
        /// <summary>
        /// Gets or sets the search options.
        /// </summary>
        public ItemListSearchOptions SearchOptions
        {
            get { return searchOptions; }
            set { searchOptions = value; }
        }

        /// <summary>
        /// Gets and sets if a document to print is in progress.
        /// </summary>
        public Boolean PrintDoc { get; set; }
         /// <summary>
         /// Null until GetTimberConstructionData has run. Each run replaces the list.
         /// </summary>
         public List<ChosenBuilding> Chosenbuildings { get; set; }
        /// <summary>
        /// Gets all Data of the Assembly.
        /// </summary>
        public void GetTimberConstructionData()
        {

            CyAEC.Model.BEnvironment environment = CyAEC.AECManager.GetEnvironment(Cad.CyCore.Application.ActiveDocument);
            // A new list on each run, so results from an earlier run are dropped.
            Chosenbuildings = new List<ChosenBuilding>();
            switch (SearchOptions)
            {
                // Only buildings that hold at least one BaseWoodenBeam are listed, and within them
                // only the storeys that hold one. The storey list is filled after the building is
                // already added.
                case (ItemListSearchOptions.Buildings): /// Collects the TimberQuantities of the whole file.
                    foreach (CyAEC.Model.BBuilding building in environment.Buildings)         ///Goes on every Building in the whole File.
                    {
                        // A building with beams but none in any of its storeys is still listed,
                        // with an empty storey list.
                        if (building.GetObjects(false).OfType<CyAEC.Elements.BaseWoodenBeam>().Any())
                        {///Checks if building has Timbers.
                            ChosenBuilding currentBuilding = new ChosenBuilding();
                            currentBuilding.Name = building.Props.ObjectName;
                            currentBuilding.Stories = new List<Story>();
                            Chosenbuildings.Add(currentBuilding);
                            foreach (CyAEC.Model.BStory story in building.Stories)                ///Goes on every Story of the Building.
                            {
                                if (story.GetObjects(false).OfType<CyAEC.Elements.BaseWoodenBeam>().Any())
                                {///Checks if Story has Timbers.
                                    Story currentStory = new Story();
                                    currentStory.Name = story.Props.ObjectName;
                                    currentStory.TimberWalls = new List<TimberWall>();
                                    currentBuilding.Stories.Add(currentStory);

                                    // Called after the storey is already in the list, so walls
                                    // added to currentStory show up in the result.
                                    GetTimberWallData(story, currentStory);


                                }
                            }
                        }
                    }
                    break;
                case (ItemListSearchOptions.CurrentBuilding):   ///Collects the TimberQuantities of the whole Building.

                    if (environment.CurrentBuilding.GetObjects(false).OfType<CyAEC.Elements.BaseWoodenBeam>().Any())
                    {///Checks if Building has Timbers.
                        ChosenBuilding currentBuilding = new ChosenBuilding();
                        currentBuilding.Name = environment.CurrentBuilding.Props.ObjectName;
                        currentBuilding.Stories = new List<Story>();
                        Chosenbuildings.Add(currentBuilding);
                        foreach (CyAEC.Model.BStory story in environment.CurrentBuilding.Stories) //Goes on every Story of the building.                                                       
                        {
                            if (story.GetObjects(false).OfType<CyAEC.Elements.BaseWoodenBeam>().Any())
                            {///Checks if Story has Timbers.
                                Story currentStory = new Story();
                                currentStory.Name = story.Props.ObjectName;
                                currentStory.TimberWalls = new List<TimberWall>();
                                currentBuilding.Stories.Add(currentStory);

                                GetTimberWallData(story, currentStory);
                            }
                        }
                    }
                    break;
                case (ItemListSearchOptions.CurrentStory): /// Collects the TimberQuantities of the actual Story.

                    // The building entry is added only when the current storey holds beams.
                    if (environment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<CyAEC.Elements.BaseWoodenBeam>().Any())
                    {///Checks if Story has Timbers.
                        ChosenBuilding currentBuilding = new ChosenBuilding();
                        currentBuilding.Name = environment.CurrentBuilding.Props.ObjectName;
                        currentBuilding.Stories = new List<Story>();
                        Chosenbuildings.Add(currentBuilding);
                        if (environment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<CyAEC.Elements.BaseWoodenBeam>().Any())
                        {///Checks if Story has Timbers.
                            Story currentStory = new Story();
                            currentStory.Name = environment.CurrentBuilding.CurrentStory.Props.ObjectName;
                            currentStory.TimberWalls = new List<TimberWall>();
                            currentBuilding.Stories.Add(currentStory);

                            GetTimberWallData(environment.CurrentBuilding.CurrentStory, currentStory);
                        }
                    }
                    // There is no default case: any other scope value leaves Chosenbuildings
                    // empty.
                    break;

            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Copies the values of this instance to a destination instance.
        /// </summary>
        /// <param name="destination">Destination instance.</param>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null) { throw new BaseArgumentNullException("destination"); }
            if (destination == this) { return; }

            TimberConstructionReportData reportData = destination as TimberConstructionReportData;
            // Other dialog data types are ignored, and not even the base values are copied to
            // them.
            if (reportData == null) { return; }

            // Base values are copied first, then the search scope and PrintDoc.
            base.CopyValuesTo(reportData);
            CopyPropsTo(reportData);
        }

        /// <summary>
        /// Gets a deep copy (clone) of this instance.
        /// </summary>
        /// <returns>Cloned instance.</returns>
        public override Object Clone()
        {
            return new TimberConstructionReportData(this);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies the properties of this instance to a destination instance.
        /// </summary>
        /// <param name="destination">Destination instance.</param>
        private void CopyPropsTo(TimberConstructionReportData destination)
        {
            destination.searchOptions = searchOptions;
            destination.PrintDoc = PrintDoc;
        }
        #endregion

        #region GetData
        /// <summary>
        /// Scales a number by the factor of the application unit at index (int)targetUnit. With a
        /// factor of 100, 2.5 becomes 250.
        /// </summary>
        internal Double CheckUnit(Double number, UnitType targetUnit)
        {
            Unit unit = CyCore.Application.Settings.Unit.Units[(Int32)(targetUnit)];
            return number * unit.DefaultDescription.Factor;

        }

        /// <summary>
        /// Adds a TimberWall for every wall of the story that holds wooden beams. Beams of the same
        /// type and size make one TimberReportBeam, so twelve equal studs give one line with Amount 12.
        /// </summary>
        private void GetTimberWallData(CyAEC.Model.BStory story, Story currentStory)
        {
            foreach (CyAEC.Elements.BaseWall wall in story.GetObjects(false).OfType<CyAEC.Elements.BaseWall>())
            {
                List<CyAEC.Elements.BaseWoodenBeam> beams = wall.Children.OfType<CyAEC.Elements.BaseWoodenBeam>().ToList();
                if (beams.Count == 0)
                    continue;

                TimberConstructionProperties properties = wall.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();
                TimberWall timberWall = new TimberWall();
                timberWall.Name = wall.Props.ObjectName;
                timberWall.WallPicture = new System.Drawing.Bitmap(wall.LayoutProps.CreatePreviewImage(100, 100));
                timberWall.WallArea = CheckUnit(Math.Abs(wall.GetWallSideFacePolys(wall.WallSides[0].IsOutside() ? 0 : 2).Area), UnitType.Area);
                // The frame stands in the layer at LayerIndex; its fields between the studs hold the insulation.
                if (properties != null && properties.LayerIndex > -1 && properties.LayerIndex < wall.LayoutProps.Layers.Count)
                    timberWall.WallIsolation = CheckUnit(wall.LayoutProps.Layers[properties.LayerIndex].Width, UnitType.Length);

                // Width lies in the wall face, depth across the wall and height along the beam.
                foreach (CyAEC.Elements.BaseWoodenBeam beam in beams)
                {
                    timberWall.WoodVolume += CheckUnit(beam.BeamProps.Width * beam.BeamProps.Depth * beam.BeamProps.Height, UnitType.Volume);
                    timberWall.WoodArea += CheckUnit(beam.BeamProps.Width * beam.BeamProps.Height, UnitType.Area);
                }

                foreach (CyAEC.Elements.BaseOpening opening in wall.Children.OfType<CyAEC.Elements.BaseOpening>())
                {
                    // The frame keeps the distances of the opening's field (or the defaults) around
                    // the opening; opening and distances together are its chemise.
                    Grid.OpeningDistance distances = properties?.OpeningList?.FirstOrDefault(field => field.OpeningGuid == opening.ObjectGuid)?.OpeningDistances
                        ?? (properties != null ? new Grid.OpeningDistance(properties.DefaultOpeningDistances) : null);
                    double chemiseWidth = opening.Width + 2.0 * (distances?.LateralDistance ?? 0.0);
                    double chemiseHeight = opening.Height + (distances?.UpperDistance ?? 0.0) + (distances?.LowerDistance ?? 0.0);
                    double chemiseArea = CheckUnit(chemiseWidth * chemiseHeight, UnitType.Area);
                    timberWall.OpeningChemise += chemiseArea;
                    if (opening.IsDoor)
                        continue;

                    timberWall.WindowsArea += CheckUnit(opening.Width * opening.Height, UnitType.Area);
                    timberWall.WindowsAreaWithChemise += chemiseArea;
                    timberWall.WindowsSillChemise += CheckUnit(chemiseWidth * wall.Thickness, UnitType.Area);
                }

                // Sizes are rounded to a tenth of a millimetre so that equal beams fall into one
                // group; the type names hold a {0} for a count, which the Amount column gives.
                timberWall.WallBeams = beams
                    .GroupBy(beam => new
                    {
                        Name = string.Format(beam.GetTypeName(TypeNameCase.Singular), string.Empty).Trim(),
                        Length = Math.Round(beam.BeamProps.Height, 4),
                        Width = Math.Round(beam.BeamProps.Width, 4),
                        Depth = Math.Round(beam.BeamProps.Depth, 4)
                    })
                    .Select(group => new TimberReportBeam
                    {
                        Name = group.Key.Name,
                        Amount = group.Count(),
                        Length = CheckUnit(group.Key.Length, UnitType.Length),
                        Width = CheckUnit(group.Key.Width, UnitType.Length),
                        Depth = CheckUnit(group.Key.Depth, UnitType.Length)
                    })
                    .ToList();

                currentStory.TimberWalls.Add(timberWall);
            }
        }
        #endregion

    }
    #region TimberReport
    /// <summary>
    /// Report rows are grouped as building, then storey, then wall, then beam. The lists stay null
    /// until set.
    /// </summary>
    public class ChosenBuilding
    {
        public string Name { get; set; }
        public List<Story> Stories { get; set; }
    }
    public class Story
    {
        public string Name { get; set; }
        public List<TimberWall> TimberWalls { get; set; }


    }
    public class TimberWall
    {
        public string Name { get; set; }
        public System.Drawing.Bitmap WallPicture { get; set; }

        public double WoodVolume{ get; set; }
        public double WoodArea { get; set; }
        public double WallArea { get; set; }
        public double WindowsArea { get; set; }
        public double WindowsAreaWithChemise { get; set; }
        public double OpeningChemise { get; set; }
        public double WallIsolation { get; set; }
        public double WindowsSillChemise { get; set; }
        public List<TimberReportBeam> WallBeams { get; set; }


    }
    public class TimberReportBeam
    {
        public string Name { get; set; }
        public int Amount { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Depth { get; set; }

    }
    #endregion
}
