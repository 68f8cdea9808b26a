/*
 * Holds the data that the two-step timber construction wizard edits: search options, the offered
 * timber wall types, the chosen wall types and a private copy of the timber construction
 * properties for walls. AddWizardPages creates both pages and points them at this one object, so
 * every edit lands here. Clone and CopyValuesTo build new lists, but the lists keep the same
 * entries, so items are shared between copies while the properties object is copied.
 */
using System.Collections.Generic;
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyCore;
using Cad.CyGUI.Base;
using Cad.CyUtil;
using Cad.PlugIns.TimberConstruction.Resources;
using Cad.PlugIns.TimberConstruction.Tools;

namespace Cad.PlugIns.TimberConstruction.Tools
{
    public class GlobalData : CyDialogData, ICyWizardPageProvider
    {
        private ItemListSearchOptions searchOptions;
        private List<TimberWallType> timberWallTypes = new List<TimberWallType>();
        private List<ChosenWallType> chosenWallTypes = new List<ChosenWallType>();
        /// <summary>
        /// The field initializer clones the first registered timber construction property set for
        /// walls; LINQ First throws if none is registered, and any GlobalData constructor hits this
        /// line.
        /// </summary>
        private TimberConstructionProperties timberConstructionProperties = (TimberConstructionProperties)Application.BaseProps.OfType<TimberConstructionProperties>().First(a => a.BaseObjectSubType == BaseProperties.BaseObjectSubTypeList.Wall).Clone();

        public GlobalData(ItemListSearchOptions searchOptions)
        {
            this.searchOptions = searchOptions;

            // Only this constructor sets the flag; the copy constructor takes it from the source's
            // properties.
            timberConstructionProperties.IsTimberConstruction = true;

        }

        public GlobalData(GlobalData source)
            : base(source)
        {
            timberWallTypes = new List<TimberWallType>();
            chosenWallTypes = new List<ChosenWallType>();
            timberConstructionProperties = (TimberConstructionProperties)Application.BaseProps.OfType<TimberConstructionProperties>().First(a => a.BaseObjectSubType == BaseProperties.BaseObjectSubTypeList.Wall).Clone();

            searchOptions = source.searchOptions;
            // The List copy constructor copies references only, so the source and the copy share
            // the same TimberWallType and ChosenWallType objects.
            timberWallTypes = new List<TimberWallType>(source.timberWallTypes);
            chosenWallTypes = new List<ChosenWallType>(source.chosenWallTypes);
            // The properties get their own copy, so edits in one dialog data object do not reach
            // the other.
            timberConstructionProperties = new TimberConstructionProperties(source.timberConstructionProperties);

        }


        public ItemListSearchOptions SearchOptions
        {
            get { return searchOptions; }
            set
            {
                searchOptions = value;
            }
        }

        public List<TimberWallType> TimberWallTypes
        {
            get { return timberWallTypes; }
            set
            {
                timberWallTypes = value;
            }
        }

        public List<ChosenWallType> ChosenWallTypes
        {
            get { return chosenWallTypes; }
            set
            {
                chosenWallTypes = value;
            }
        }

        public TimberConstructionProperties TimberConstructionProperties
        {
            get { return timberConstructionProperties; }
            set { timberConstructionProperties = value; }
        }



        public override void CopyValuesTo(CyDialogData destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }

            // Copying onto itself is a no-op, which also avoids replacing the lists with copies of
            // themselves.
            if (destination == this)
            {
                return;
            }

            var dest = destination as GlobalData;

            // Any destination that is not GlobalData is rejected, because only this type has the
            // fields copied below.
            if (!(destination is GlobalData))
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'ItemListReportData'.");
            }

            dest.searchOptions = searchOptions;
            dest.timberWallTypes = new List<TimberWallType>(timberWallTypes);
            dest.chosenWallTypes = new List<ChosenWallType>(chosenWallTypes);
            dest.timberConstructionProperties = new TimberConstructionProperties(timberConstructionProperties);

        }

        public override object Clone()
        {
            return new GlobalData(this);
        }

        /// <summary>
        /// A null argument adds no pages and returns false.
        /// </summary>
        public bool AddWizardPages(CyWizardPageArgs args)
        {
            if (args == null)
            {
                return false;
            }

            // Both pages are bound to this instance, so step 2 sees the choices made on step 1;
            // they are added in step order.
            var globalPage = new AssistantGlobalPage();
            globalPage.SetDataReference(this);
            globalPage.Text = Strings.strTimberConstruction + " - " + Strings.strStep + " 1";
            args.WizardDialog.AddWizardPage(globalPage);


            var woodPage = new AssistantWoodPage();
            woodPage.SetDataReference(this);
            woodPage.Text = Strings.strTimberConstruction + " - " + Strings.strStep + " 2";
            args.WizardDialog.AddWizardPage(woodPage);


            return true;
        }
    }
}
