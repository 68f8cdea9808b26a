using System.Collections.Generic;
using System.Linq;
using Brivelin.CyAEC;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore;
using Brivelin.CyCore.Export;
using Brivelin.CyGUI;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.CyMath.Geo3D;
using Brivelin.CySolid;
using Brivelin.CyUtil;
using Brivelin.CyUtil.Diagnostics;
using Brivelin.CyVisu.Public;
using Size = System.Drawing.Size;

namespace Brivelin.PlugIns.TimberConstruction.Export
{
    /// <summary>
    /// Contains all necessary informations for a item list export.
    /// </summary>
    public partial class TimberConstructionReportData : ReportData
    {
        #region fields

        private ItemListSearchOptions mSearchOptions;

        #endregion

        #region construction

        /// <summary>
        /// Default constructor
        /// </summary>
        public TimberConstructionReportData() : base()
        {
            // The template file is set once here; the copy constructor relies on the base copy
            // instead.
            InitializeTemplateFile(Resources.Strings.strTimberConstructionTemplateFile);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public TimberConstructionReportData(TimberConstructionReportData source)
            : base(source)
        {
            // Null is rejected before any local value is copied so a partial copy never exists.
            if (source == null) throw new BaseArgumentNullException("source", "Trying to initialize a 'ItemListReportData' object using a null reference.");

            // The source pushes its own private values into this new instance, so only the search
            // option and print flag carry over; the collected building list does not.
            source.CopyValuesLocal(this);
        }

        #endregion

        #region overrides


        /// <summary>
        /// Add all dialog pages to the CyDialogPageArgs container.
        /// </summary>
        /// <param name="args">CyDialogPageArgs container</param>
        public override bool AddDialogPages(CyDialogPageArgs args)
        {
            // Returning false tells the caller that no page was added.
            if (args == null) return false;

            TimberConstructionReportDataPage page = new TimberConstructionReportDataPage();

            page.ListImage = Resources.Images.imgTimberConstruction;
            page.TreeImage = Resources.Images.imgTimberConstruction;
            page.SetDataReference(this);

            // The page goes under the parent node when one is given, otherwise at the top level of
            // the container.
            if (args.ParentPageNode != null)
                args.ParentPageNode.PageNodes.Add(page);
            else
                args.PageContainer.PageNodes.Add(page);

            return true;
        }

        /// <summary>
        /// The search option of the export item list - old settings view.
        /// </summary>
        public ItemListSearchOptions SearchOptions
        {
            get { return mSearchOptions; }
            set { mSearchOptions = value; }
        }

        public bool PrintDoc { get; set; }

        public List<ChosenBuilding> Chosenbuildings { get; set; }

        /// <summary>
        /// Rebuilds the report tree from the active document on every call, replacing any earlier
        /// list.
        /// </summary>
        public void GetTimberConstructionData()
        {
            //get current building
            BEnvironment activeEnvironment = AECManager.GetEnvironment(Application.ActiveDocument);
            // A new list is assigned before the switch, so an unmatched search option leaves an
            // empty list rather than a stale one.
            Chosenbuildings = new List<ChosenBuilding>();

            switch (SearchOptions)
            {
                case ItemListSearchOptions.Buildings:
                    {
                        foreach (BBuilding building in activeEnvironment.Buildings)
                        {
                            // A building is listed only if it holds at least one wooden beam;
                            // stories are then filtered the same way, so empty stories never
                            // appear.
                            if (
                                building.GetObjects(false).OfType<BaseWoodenBeam>().Any())
                            {


                                //create a building object
                                ChosenBuilding newBuilding = new ChosenBuilding();
                                newBuilding.Name = building.Props.ObjectName;
                                newBuilding.Stories = new List<Story>();
                                // The building is added before its stories are filled, so the
                                // report sees the same list instance that is later populated.
                                Chosenbuildings.Add(newBuilding);
                                //go through all new stories and add to the building
                                foreach (BStory story in building.Stories)
                                {
                                    if (
                                        story.GetObjects(false).OfType<BaseWoodenBeam>().Any())
                                    {
                                        //create a new story object
                                        Story newStory = new Story();
                                        newStory.Name = story.Props.ObjectName;
                                        newStory.TimberWalls = new List<TimberWall>();
                                        newBuilding.Stories.Add(newStory);

                                        // Fills the wall list of this story from the objects found
                                        // in it.
                                        getObjectData(story, newStory);

                                    }
                                }

                            }
                        }
                        break;
                    }
                // Same as the building case but limited to the current building of the
                // environment.
                case ItemListSearchOptions.CurrentBuilding:
                    {
                        //current building
                        if (
                            activeEnvironment.CurrentBuilding.GetObjects(false).OfType<BaseWoodenBeam>().Any())
                        {
                            

                            //create a building object
                            ChosenBuilding newBuilding = new ChosenBuilding();
                            newBuilding.Name = activeEnvironment.CurrentBuilding.Props.ObjectName;
                            newBuilding.Stories = new List<Story>();
                            Chosenbuildings.Add(newBuilding);
                            //go through all new stories and add to the building
                            foreach (BStory story in activeEnvironment.CurrentBuilding.Stories)
                            {
                                if (
                                    story.GetObjects(false).OfType<BaseWoodenBeam>().Any())
                                {
                                    //create a new story object
                                    Story newStory = new Story();
                                    newStory.Name = story.Props.ObjectName;
                                    newStory.TimberWalls = new List<TimberWall>();
                                    newBuilding.Stories.Add(newStory);

                                    getObjectData(story, newStory);

                                }
                            }

                        }

                        break;
                    }
                // Only the current story is reported, but it is still wrapped in its building so
                // the report always has the building, story, wall hierarchy.
                case ItemListSearchOptions.CurrentStory:
                {
                        //current story
                    if (
                            activeEnvironment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<BaseWoodenBeam>().Any())
                        {
                            
                            //create a building object
                            ChosenBuilding newBuilding = new ChosenBuilding();
                            newBuilding.Name = activeEnvironment.CurrentBuilding.Props.ObjectName;
                            newBuilding.Stories = new List<Story>();
                            Chosenbuildings.Add(newBuilding);
                            //current building
                            if (
                                activeEnvironment.CurrentBuilding.CurrentStory.GetObjects(false).OfType<BaseWoodenBeam>().Any()) 
                            {
                               //create a new story object
                                Story newStory = new Story();
                                newStory.Name = activeEnvironment.CurrentBuilding.CurrentStory.Props.ObjectName;
                                newStory.TimberWalls = new List<TimberWall>();
                                newBuilding.Stories.Add(newStory);

                                getObjectData(activeEnvironment.CurrentBuilding.CurrentStory, newStory);

                            }

                        }
                    break;
                }
            }
        }

        /// <summary>
        /// Copy all property values to the specified destination object.
        /// </summary>
        /// <param name="destination">The destination object copy to.</param>
        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null) throw new BaseArgumentNullException("destination");
            // Copying onto itself would be a no-op, so it returns early.
            if (ReferenceEquals(destination, this)) return;

            var dest = destination as TimberConstructionReportData;
            // A destination of another type is ignored silently instead of throwing.
            if (dest == null) return;

            // Copy base class members
            base.CopyValuesTo(dest);
            // Copy this class members
            CopyValuesLocal(dest);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            return new TimberConstructionReportData(this);
        }

        #endregion

        #region methods

        /// <summary>
        /// Copy all property values to the specified destination object.
        /// </summary>
        /// <param name="destination">The destination object copy to.</param>
        private void CopyValuesLocal(TimberConstructionReportData destination)
        {
            // Chosenbuildings is not copied; clones start without collected data until the data is
            // gathered again.
            destination.mSearchOptions = mSearchOptions;
            destination.PrintDoc = PrintDoc;
        }

        /// <summary>
        /// Scales a value by the default factor of the unit set for the given unit type. For
        /// example, with a factor of 100, a value of 2.5 becomes 250.
        /// </summary>
        internal double ConvertToWin(double value, UnitType type)
        {
            // The unit type is used as an index into the unit table, so its numeric value must
            // match the table order.
            Unit unit = Application.Settings.Unit.Units[(int)type];
            return value*unit.DefaultDescription.Factor;
        }

        #endregion
    }

    /// <summary>
    /// A building chosen for the report.
    /// </summary>
    public class ChosenBuilding
    {
        /// <summary>
        /// Name of the object of the item list line.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Stories of the wall list
        /// </summary>
        public List<Story> Stories { get; set; }
    }

    /// <summary>
    /// A story of a chosen building.
    /// </summary>
    public class Story
    {
        /// <summary>
        /// Name of the object of the item list line.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Timberwalls of the story
        /// </summary>
        public List<TimberWall> TimberWalls { get; set; }
    }

    /// <summary>
    /// The base wall description class.
    /// </summary>
    public class TimberWall
    {
        private System.Drawing.Bitmap mWallPicture;
        private List<TimberReportBeam> mWallBeams;

        /// <summary>
        /// Name of the object of the item list line.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// List of all Timber beams of the wall.
        /// </summary>
        public List<TimberReportBeam> WallBeams
        {
            get { return mWallBeams; }
            set { mWallBeams = value; }
        }

        /// <summary>
        /// Picture of the wall.
        /// </summary>
        public System.Drawing.Bitmap WallPicture
        {
            get { return mWallPicture; }
            set { mWallPicture = value; }
        }

        /// <summary>
        /// The total wood volume of the wall
        /// </summary>
        public double WoodVolume { get; set; }

        /// <summary>
        /// The total wood area of the wall
        /// </summary>
        public double WoodArea { get; set; }
 
        /// <summary>
        /// The total wall area of the wall
        /// </summary>
        public double WallArea { get; set; }

        /// <summary>
        /// The total windows area of the wall
        /// </summary>
        public double WindowsArea { get; set; }

        /// <summary>
        /// The total windows area (with chemise) of the wall
        /// </summary>
        public double WindowsAreaWithChemise { get; set; }

        /// <summary>
        /// The total opening area of the wall
        /// </summary>
        public double OpeningChemise { get; set; }
                
        /// <summary>
        /// The total isolation thickness of the wall
        /// </summary>
        public double WallIsolation { get; set; }

        /// <summary>
        /// The total area of the windows sills of the wall.
        /// </summary>
        public double WindowsSillChemise { get; set; }
    }

    /// <summary>
    /// One line of the beam list of a wall, with the count of identical parts and their dimensions.
    /// </summary>
    public class TimberReportBeam
    {
        /// <summary>
        /// Name of the object of the item list line.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Amount of this specific timber part
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// Length of this specific timber part
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Width of this specific timber part
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Depth of this specific timber part
        /// </summary>
        public double Depth { get; set; }
    }
}
