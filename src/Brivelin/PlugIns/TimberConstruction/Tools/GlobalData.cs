/*
 * Carries the data for the two-step timber construction wizard: item search options, the available
 * and chosen timber wall types, and a private copy of the default TimberConstructionProperties
 * (the one with BaseObjectSubType 0). Clone and CopyValuesTo produce new list objects, but the
 * list elements and the search options object are shared with the source. The properties are
 * duplicated through their copy constructor. AddWizardPages gives both wizard pages a reference to
 * this same instance.
 */
using System.Collections.Generic;
using Brivelin.CyAEC.Elements;
using Brivelin.CyGUI.Base;
using Brivelin.CyUtil;
using Brivelin.PlugIns.TimberConstruction.Elements;
using Brivelin.PlugIns.TimberConstruction.Resources;
using Brivelin.CyCore;
using System.Linq;

namespace Brivelin.PlugIns.TimberConstruction.Tools
{
    /// <summary>The Global Data</summary>
    public class GlobalData : CyDialogData, ICyWizardPageProvider
    {
        #region constants & initialisation

        /// <summary> C'tor </summary>
        public GlobalData(ItemListSearchOptions searchOptions)
        {
            // By the time this body runs, the field initializer has already cloned the default
            // timber properties. The flag is therefore set on this instance's own copy.
            this.searchOptions = searchOptions;
            TimberConstructionProperties.IsTimberConstruction = true;
        }

        /// <summary> C'tor </summary>
        public GlobalData(GlobalData source) : base(source)
        {
            TimberWallTypes = new List<TimberWallType>();
            ChosenWallTypes = new List<ChosenWallType>();
            TimberConstructionProperties =
                (TimberConstructionProperties) Application.BaseProps.OfType<TimberConstructionProperties>()
                    .First(a => a.BaseObjectSubType == 0).Clone();

            // Each list is a new list holding the same element references as the source, so
            // editing an element affects both objects. Adding or removing items affects only one
            // of them.
            searchOptions = source.searchOptions;
            TimberWallTypes = new List<TimberWallType>(source.TimberWallTypes);
            ChosenWallTypes = new List<ChosenWallType>(source.ChosenWallTypes);
            TimberConstructionProperties = new TimberConstructionProperties(source.TimberConstructionProperties);
        }

        #endregion

        #region settings

        /// <summary> Elements Search Options </summary>
        public ItemListSearchOptions SearchOptions
        {
            get => searchOptions;
            set => searchOptions = value;
        }

        /// <summary> Timber wall types </summary>
        public List<TimberWallType> TimberWallTypes
        {
            get => timberWallTypes;
            set => timberWallTypes = value;
        }

        /// <summary>Chosen wall types </summary>
        public List<ChosenWallType> ChosenWallTypes
        {
            get => chosenWallTypes;
            set => chosenWallTypes = value;
        }

        /// <summary>Timber construction properties</summary>
        public TimberConstructionProperties TimberConstructionProperties
        {
            get => timberConstructionProperties;
            set => timberConstructionProperties = value;
        }

        #endregion

        #region methods

        /// <summary> Copy all values from the current instance to another instance </summary>
        public override void CopyValuesTo(CyDialogData destination)
        {
            // A null destination throws, and copying onto itself does nothing.
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }

            // Prevent copying to self.
            if (destination == this)
            {
                return;
            }

            // Any destination that is not a GlobalData throws before a field is written.
            GlobalData dest = destination as GlobalData;
            if (!(destination is GlobalData))
            {
                throw new BaseArgumentException("Parameter 'destination' is not of type 'ItemListReportData'.");
            }

            // The search options object is shared by reference. The wall type lists are copied
            // shallowly, and the properties get a fresh copy.
            dest.searchOptions = searchOptions;
            dest.TimberWallTypes = new List<TimberWallType>(TimberWallTypes);
            dest.ChosenWallTypes = new List<ChosenWallType>(ChosenWallTypes);
            dest.TimberConstructionProperties = new TimberConstructionProperties(TimberConstructionProperties);
        }

        /// <summary> Clone </summary>
        public override object Clone()
        {
            // Cloning goes through the copy constructor, so it copies the same way as
            // CopyValuesTo.
            return new GlobalData(this);
        }

        /// <summary> Add Wizard Pages </summary>
        public bool AddWizardPages(CyWizardPageArgs args)
        {
            // Returns false for null args. Otherwise it always adds both pages and returns true.
            if (args == null)
            {
                return false;
            }

            // Both pages receive this instance through SetDataReference. Their titles number them
            // step 1 and step 2 in the order they are added.
            AssistantGlobalPage basePage = new AssistantGlobalPage();
            basePage.SetDataReference(this);
            basePage.Text = Strings.strTimberConstruction + " - " + Strings.strStep + " 1";
            args.WizardDialog.AddWizardPage(basePage);

            AssistantWoodPage secondPage = new AssistantWoodPage();
            secondPage.SetDataReference(this);
            secondPage.Text = Strings.strTimberConstruction + " - " + Strings.strStep + " 2";
            args.WizardDialog.AddWizardPage(secondPage);

            return true;
        }

        #endregion

        #region private members

        private ItemListSearchOptions searchOptions;
        private List<TimberWallType> timberWallTypes = new List<TimberWallType>();
        private List<ChosenWallType> chosenWallTypes = new List<ChosenWallType>();
        /// <summary>
        /// LINQ First throws InvalidOperationException if the application holds no
        /// TimberConstructionProperties with BaseObjectSubType 0. That makes constructing any
        /// GlobalData fail.
        /// </summary>
        private TimberConstructionProperties timberConstructionProperties = Application.BaseProps.OfType<TimberConstructionProperties>()
            .First(a => a.BaseObjectSubType == 0).Clone() as TimberConstructionProperties;

        #endregion
    }
}
