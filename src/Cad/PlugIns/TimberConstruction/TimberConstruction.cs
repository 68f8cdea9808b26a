/*
 * Registers a timber-construction plug-in with the CAD host. The constructor fills a shared
 * 16-pixel image list and subscribes to view creation. Initialize, called later with the host,
 * builds the tool category, the ribbon group and its tool tree, a menu entry, the base-object
 * categories and types, and the property objects. Click handlers either push interactive tools
 * onto the active document's tool stack or open wizards and a report dialog. Every view created
 * afterwards passes through SetViewVisibility, which hides the timber beam types in top views. The
 * licensing members delegate to LicenseHelper with a fixed id string and a trial Guid.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyCore;
using Cad.CyCore.Export;
using Cad.CyCore.Licensing;
using Cad.CyCore.PlugIn;
using Cad.CyCore.Tools;
using Cad.CyGUI.Base;
using Cad.CyPlugIn;
using Cad.PlugIns.TimberConstruction.Elements;
using Cad.PlugIns.TimberConstruction.Export;
using Cad.PlugIns.TimberConstruction.Resources;
using Cad.PlugIns.TimberConstruction.Tools;
using Application = Cad.CyCore.Application;

namespace Cad.PlugIns.TimberConstruction
{
    /// <summary>
    /// Implements two contracts: the plug-in contract the host uses to load and initialize it, and
    /// the license-component contract it queries for licence and trial state.
    /// </summary>
    public class TimberConstruction : IPlugIn, ILicenseComponent
    {
        #region nonstatic

        /// <summary>
        /// Key under which ReadLicenseFile registers a license file; ApplicationID also reports it.
        /// </summary>
        private const string IdString = "TimberConstruction";
        private const int ImageOffset = 5;
        /// <summary>
        /// Indexes into ImageListRibbon, taken from the return values of Images.Add in the
        /// constructor and read by Initialize. Being static, they are overwritten by any later
        /// construction with the indexes of the newly added images.
        /// </summary>
        private static int _imageIndexLogo;
        private static int _imageIndexTool;
        private static int _imageIndexDelete;
        private static int _toolImageIndexHorizontal;
        private static int _toolImageIndexVertical;
        private static int _toolImageIndexDiagonal;
        private static int _toolImageIndexInsertTimberFrame16;

        /// <summary>
        /// Identifies the trial period that TrialExpired and TrialDaysLeft ask LicenseHelper about.
        /// </summary>
        private static readonly Guid TrialGuid = new Guid("{A475BBFE-2AF1-4C46-A55B-C4F11F5AB18A}");
        /// <summary>
        /// One image list shared by the category, the ribbon group and every tool, so every image
        /// index used in Initialize must point into this list.
        /// </summary>
        private static readonly ImageList ImageListRibbon = new ImageList();

        public TimberConstruction()
        {
            // Taken from the executing assembly's version and formatted by Version.ToString as a
            // dotted four-part string.
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Name = Strings.strTimberConstruction;
            Author = Strings.strPlugInAuthor;
            Description = Strings.strPlugInDescription;

            // A 32-bit depth keeps the images' alpha channel, and the 16 by 16 size matches the
            // small ribbon and tool icons added below.
            ImageListRibbon.ColorDepth = ColorDepth.Depth32Bit;
            ImageListRibbon.ImageSize = new Size(16, 16);
            ImageListRibbon.TransparentColor = Color.Transparent;
            // Images.Add returns the zero-based index of the new image. On the first construction
            // the logo therefore gets 0, the tool 1 and delete 2, and so on in call order, even
            // though the logo and the tool use the same bitmap.
            _imageIndexLogo = ImageListRibbon.Images.Add(Images.grid16transklein, ImageListRibbon.TransparentColor);
            _imageIndexTool = ImageListRibbon.Images.Add(Images.grid16transklein, ImageListRibbon.TransparentColor);
            _imageIndexDelete = ImageListRibbon.Images.Add(Images.imgGrid16Delete, ImageListRibbon.TransparentColor);
            _toolImageIndexVertical = ImageListRibbon.Images.Add(Images.imgGrid16Verttrans,
                ImageListRibbon.TransparentColor);
            _toolImageIndexDiagonal = ImageListRibbon.Images.Add(Images.imgGrid16Diag,
                ImageListRibbon.TransparentColor);
            _toolImageIndexHorizontal = ImageListRibbon.Images.Add(Images.imgGrid16HoriTrans, ImageListRibbon.TransparentColor);
            _toolImageIndexInsertTimberFrame16 = ImageListRibbon.Images.Add(Images.imgCreateWallView16, ImageListRibbon.TransparentColor);

            // Subscribing here means every view created after construction gets the top-view
            // exclusions. Views that already exist are not passed through SetViewVisibility by
            // this code.
            Application.DocManager.ViewCreated += Application_ViewCreated;
        }
        #endregion

        /// <summary>
        /// Handler for DocManager.ViewCreated; it forwards the new view's view manager so timber
        /// beams are hidden when that manager is a top view.
        /// </summary>
        private void Application_ViewCreated(ViewEventArgs e) 
        {
            SetViewVisibility(e.View.ViewMap.ViewMan);
        }

        #region IPlugIn Members

        /// <summary>
        /// Fills toolCategory.CategoryTools completely before handing it to the host. It also
        /// registers the ribbon group before the ribbon tool that refers to its GroupId.
        /// </summary>
        public void Initialize(IPlugInHost plugInHost)
        {
            // Rejects any host whose AppGuid differs from the expected one by throwing
            // InvalidHostAppException before anything is registered.
            if (!Application.AppGuid.Equals(new Guid("{EC2BB212-3ECB-4AF3-97C3-BF1F0AFD3DC3}")))
                throw new InvalidHostAppException();

            // Document-related category for the plug-in's tools. Every image index used below
            // refers to ImageListRibbon, which is passed here.
            CategoryToolsData toolCategory = new CategoryToolsData(new Guid(Guids.TimberConstruction))
            {
                CategoryPlugIn = this,
                CategoryAndToolsImageList = ImageListRibbon,
                CategoryImageIndex = _imageIndexLogo,
                CategoryName = Strings.strTimberConstruction,
                CategoryToolTipText = Strings.strTimberConstruction,
                DocumentRelated = true,
                CategoryTools = new ToolsDataList()
            };

            // Command tool that opens the assistant wizard through CmdAssistant.
            var assistant = new ToolsData(new Guid(Guids.Assistant))
            {
                ToolName = Strings.strAssistant,
                ToolType = ToolsData.TypeOfTool.Command,
                RibbonToolType = ToolsData.TypeOfTool.Command,
                ToolImageIndex = _imageIndexTool,
                DisplayStyle = ToolsData.ToolStyle.ImageAndText,
                ToolTipText = Strings.strAssistant,
                ToolClickHandler = CmdAssistant
            };

            toolCategory.CategoryTools.Add(assistant);

            // Command tool that opens the removal wizard through CmdAssistantRemove, shown with
            // the delete image.
            var assistantRemove = new ToolsData(
                new Guid(Guids.AssistantRemove))
            {
                ToolName = Strings.strRemoveConstruction,
                ToolType = ToolsData.TypeOfTool.Command,
                RibbonToolType = ToolsData.TypeOfTool.Command,
                ToolImageIndex = _imageIndexDelete,
                DisplayStyle = ToolsData.ToolStyle.ImageAndText,
                ToolTipText = Strings.strRemoveConstruction,
                ToolClickHandler = CmdAssistantRemove
            };

            toolCategory.CategoryTools.Add(assistantRemove);

            // Menu entry in the AEC menu category with no sub-menu; choosing it runs
            // CmdTimberConstructionPreview.
            PlugInMenuEntry menuEntry = new PlugInMenuEntry(this, Strings.strTimberConstruction, MenuCategories.AEC,
                SubMenuCategories.None,
                CmdTimberConstructionPreview, -1, null);
            plugInHost.MenuAddEntry(menuEntry);


            // Ribbon tab
            var ribbonGroup = new RibbonGroupData(Strings.strTimberConstruction)
            {
                GroupText = Strings.strTimberConstruction
            };
            // The group is attached to the AEC ribbon tab, which is named by the enum value's
            // string, and uses the shared image list.
            plugInHost.RibbonTabAddGroup(ApplicationRibbonTabs.AEC.ToString(), ribbonGroup, ImageListRibbon);

            // The wall section view command is built once and reused. It goes into the category
            // and into each of the three second-level lists below, so all of them share one
            // handler.
            var toolWallSectionView = CyPlugInHost.SetBasicToolsData(new Guid(Guids.CreateWallSectionView), Strings.strCreateWallView, _toolImageIndexInsertTimberFrame16, ToolsData.TypeOfTool.Command);
            toolWallSectionView.ToolClickHandler = CmdCreateWallSectionView;
            toolWallSectionView.IgnoreRibbonOnAddingTool = true;
            toolCategory.CategoryTools.Add(toolWallSectionView);

            // Top ribbon entry, a selection list whose sub-tools are the horizontal, vertical and
            // diagonal lists built next; it reaches the ribbon only at the end of Initialize.
            var toolsAdditionalWood = new ToolsData(new Guid(Guids.AdditionalWood))
            {
                ToolName = Strings.strAdditionalBeamSingular,
                RibbonToolType = ToolsData.TypeOfTool.SelectionList,
                ToolImageIndex = _toolImageIndexHorizontal,
                DisplayStyle = ToolsData.ToolStyle.ImageAndText,
                SubOrHowTools = new ToolsDataList()
            };

            // Second level of the additional-wood tree. It is tied to TimberAdditionalBeam objects
            // and holds two sub-tools, the shared wall section view and the horizontal insert
            // command, which matches the list capacity of 2.
            var toolsAdditionalWoodLevel1_Horizontal = new ToolsData(new Guid(Guids.RibbonMenuAdditionalWoodHorizontal))
            {
                ToolName = Strings.strHorizontal,
                ToolType = ToolsData.TypeOfTool.SelectionList,
                ToolImageIndex = _toolImageIndexHorizontal,
                ToolTipText = Strings.strHorizontal,
                SubOrHowTools = new ToolsDataList(2)
            };
            toolsAdditionalWoodLevel1_Horizontal.AttachToBaseObjectType(typeof (TimberAdditionalBeam), 0);
            toolsAdditionalWoodLevel1_Horizontal.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWoodLevel1_Horizontal.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWood.SubOrHowTools.Add(toolsAdditionalWoodLevel1_Horizontal);
            toolsAdditionalWoodLevel1_Horizontal.SubOrHowTools.Add(toolWallSectionView);
            

            // Third level: the command that starts ToolAdditionalWood in horizontal mode. It is
            // also added to the category list, not only to the ribbon tree.
            var toolsAdditionalWoodLevel2_Horizontal = CyPlugInHost.SetBasicToolsData(new Guid(Guids.AdditionalWoodHorizontal), Strings.strInsertHorizintalWood, _toolImageIndexHorizontal, ToolsData.TypeOfTool.Command);
            toolsAdditionalWoodLevel2_Horizontal.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWoodLevel2_Horizontal.ToolClickHandler = CmdAdditionalBeamHorizontal;
            toolsAdditionalWoodLevel1_Horizontal.SubOrHowTools.Add(toolsAdditionalWoodLevel2_Horizontal);
            toolsAdditionalWoodLevel2_Horizontal.IgnoreRibbonOnAddingTool = true;
            toolCategory.CategoryTools.Add(toolsAdditionalWoodLevel2_Horizontal);

            // Same two-level layout as the horizontal branch, with the vertical image and the
            // vertical insert handler.
            var toolsAdditionalWoodLevel1_Vertical = new ToolsData(new Guid(Guids.RibbonMenuAdditionalWoodVertical))
            {
                ToolName = Strings.strVertical,
                ToolType = ToolsData.TypeOfTool.SelectionList,
                ToolImageIndex = _toolImageIndexVertical,
                ToolTipText = Strings.strVertical,
                SubOrHowTools = new ToolsDataList(2)
            };
            toolsAdditionalWoodLevel1_Vertical.AttachToBaseObjectType(typeof (TimberAdditionalBeam), 0);
            toolsAdditionalWoodLevel1_Vertical.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWoodLevel1_Vertical.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWood.SubOrHowTools.Add(toolsAdditionalWoodLevel1_Vertical);
            toolsAdditionalWoodLevel1_Vertical.SubOrHowTools.Add(toolWallSectionView);

            var toolsAdditionalWoodLevel2_Vertical = CyPlugInHost.SetBasicToolsData(new Guid(Guids.AdditionalWoodVertical), Strings.strInsertVerticalWood, _toolImageIndexVertical, ToolsData.TypeOfTool.Command);
            toolsAdditionalWoodLevel2_Vertical.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWoodLevel2_Vertical.ToolClickHandler = CmdAdditionalBeamVertical;
            toolsAdditionalWoodLevel1_Vertical.SubOrHowTools.Add(toolsAdditionalWoodLevel2_Vertical);
            toolsAdditionalWoodLevel2_Vertical.IgnoreRibbonOnAddingTool = true;
            toolCategory.CategoryTools.Add(toolsAdditionalWoodLevel2_Vertical);

            // Diagonal branch; its command starts the beam tool in Bracing mode.
            var toolsAdditionalWoodLevel1_Bracing = new ToolsData(new Guid(Guids.RibbonMenuAdditionalWoodBracing))
            {
                ToolName = Strings.strDiagonal,
                ToolType = ToolsData.TypeOfTool.SelectionList,
                ToolImageIndex = _toolImageIndexDiagonal,
                ToolTipText = Strings.strDiagonal,
                SubOrHowTools = new ToolsDataList(2)
            };
            toolsAdditionalWoodLevel1_Bracing.AttachToBaseObjectType(typeof (TimberAdditionalBeam), 0);
            toolsAdditionalWoodLevel1_Bracing.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWood.SubOrHowTools.Add(toolsAdditionalWoodLevel1_Bracing);
            toolsAdditionalWoodLevel1_Bracing.SubOrHowTools.Add(toolWallSectionView);

            var toolsAdditionalWoodLevel2_Bracing = CyPlugInHost.SetBasicToolsData(new Guid(Guids.AdditionalWoodBracing), Strings.strInsertWoodFree, _toolImageIndexDiagonal, ToolsData.TypeOfTool.Command);
            toolsAdditionalWoodLevel2_Bracing.IgnoreRibbonOnAddingTool = true;
            toolsAdditionalWoodLevel2_Bracing.ToolClickHandler = CmdAdditionalBeamBracing;
            toolsAdditionalWoodLevel1_Bracing.SubOrHowTools.Add(toolsAdditionalWoodLevel2_Bracing);
            toolsAdditionalWoodLevel2_Bracing.IgnoreRibbonOnAddingTool = true;
            toolCategory.CategoryTools.Add(toolsAdditionalWoodLevel2_Bracing);

            // Must run after every tool is added to toolCategory.CategoryTools, because the list is only
            // handed over here.
            plugInHost.CategoryAddTools(toolCategory, ApplicationRibbonTabs.AEC, Strings.strTimberConstruction);
            // Added with empty text and the tool image; ribbonGroup must already be registered so that
            // its GroupId exists.
            plugInHost.RibbonTabAddTool("", _imageIndexTool, ImageListRibbon, toolsAdditionalWood, ApplicationRibbonTabs.AEC, ribbonGroup.GroupId, true);


            // Register base objects
            BaseObjectCategory parent = new BaseObjectCategory(null, Strings.strTimberConstruction, true, true, true);
            // Top-level category with a null parent. It is added to the application's categories
            // before the timber category that names it as parent is created.
            Application.Categories.AddCategory(parent);
            // Child category under which all seven timber beam types below are registered.
            BaseObjectCategory timbersCategory = new BaseObjectCategory(parent, Strings.strTimbers, true, true, false);

            // Each beam type is registered with its singular display name. These are the same
            // seven types that SetViewVisibility hides in top views.
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberSillBeam), Strings.strSillPlateSingular, true);
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberBottomBeam), Strings.strBottomPlateSingular, true);
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberStudBeam), Strings.strStudSingular, true);
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberTopBeam), Strings.strTopPlateSingular, true);
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberNoggingBeam), Strings.strNoggingSingular, true);
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberReplacementBeam), Strings.strReplacementSingular, true);
            plugInHost.RegisterBaseObjectType(timbersCategory, typeof(TimberAdditionalBeam), Strings.strAdditionalBeamSingular, true);

            // Register custom properties

            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberConstructionType.Exterior));
            // Each construction type gets its own properties object, all bound to BaseWall.
            // OnAddingDialogPages adds the timber construction page for any of them.
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberConstructionType.Interior));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberConstructionType.MonolithicCeiling));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberConstructionType.TimberFrameWallFillingElement));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberConstructionType.TimberFrameWall));

            // Grid properties
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.SillBeam, true));
            // Each timber frame part type gets one beam properties object. The additional beam is
            // the exception and gets its own properties class after this block.
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.BottomBeam, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.StudBeam, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.TopBeam, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.NoggingBeam, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.ReplacementBeam, true));
            // Grid properties done

            plugInHost.RegisterBasePropertiesObject(new AddtionalWoodenBeamProperties(true));

            // Add common properties to the timber frame tree node
            BaseProperties.AddingDialogPages += OnAddingDialogPages;
        }


        #endregion

        #region IPlugIn Members

        /// <summary>
        /// Name, Description, Author and Version are set from resources and the assembly in the
        /// constructor and are read-only afterwards.
        /// </summary>
        public string Name { get; }

        public string Description { get; }

        public string Author { get; }

        public string Version { get; }


        #endregion

        #region ILicenseComponent Members
        /// <summary>
        /// Returns 1 when LicenseHelper.AddLicense accepts the file at path under IdString, and 0
        /// otherwise.
        /// </summary>
        public int ReadLicenseFile(String path)
        {
            if (LicenseHelper.AddLicense(path, IdString))
            {
                return 1;
            }
            return 0;
        }

        public string ApplicationID
        {
            get { return IdString; }
        }

        public bool IsLicensed
        {
            get { return true; }
        }

        /// <summary>
        /// Both trial members query the trial identified by TrialGuid, not IdString.
        /// </summary>
        public bool TrialExpired
        {
            get { return LicenseHelper.HasExpired(TrialGuid); }
        }

        public int TrialDaysLeft
        {
            get { return LicenseHelper.TrialDaysLeft(TrialGuid); }
        }

        #endregion

        public void Dispose()
        {
            
        }

        // Common properties
        static void OnAddingDialogPages(object sender, AddDialogPagesEventArgs e)
        {
            // Handler for BaseProperties.AddingDialogPages. The two type checks are independent,
            // so a sender of either type gets its page and any other sender gets none. Each page
            // goes under the given parent node when there is one, otherwise at the root of the
            // page container.
            if (sender is TimberConstructionProperties)
            {
                // The page receives the sender as its data reference and gets the construction
                // title and the timber image for both tree and list.
                TimberConstructionPropertiesPage page = new TimberConstructionPropertiesPage();
                page.SetDataReference(sender as TimberConstructionProperties);

                page.Text = Strings.strTimberConstruction;
                page.TreeImage = Images.imgTimberConstruction;
                page.ListImage = Images.imgTimberConstruction;
                if (e.ParentPageNode != null)
                {
                    e.ParentPageNode.PageNodes.Add(page);
                }
                else
                {
                    e.PageContainer.PageNodes.Add(page);
                }
            }

            // Returns early for senders that are not additional-beam properties.
            if (!(sender is AddtionalWoodenBeamProperties)) return;

            AddtionalWoodenBeamProperties additionalBeamProps = sender as AddtionalWoodenBeamProperties;
            AdditionalWoodPropertiesPage beamPage = new AdditionalWoodPropertiesPage();
            beamPage.SetDataReference(additionalBeamProps);

            beamPage.TreeImage = Images.imgTimberConstruction;
            beamPage.ListImage = Images.imgTimberConstruction;
            if (e.ParentPageNode != null)
            {
                e.ParentPageNode.PageNodes.Add(beamPage);
            }
            else
            {
                e.PageContainer.PageNodes.Add(beamPage);
            }
        }

        /// <summary>
        /// Shows the CyWizard modally over the main MDI window with a single GlobalData sheet; the
        /// view and guid arguments are not used.
        /// </summary>
        void CmdAssistant(IView view, Guid guid)
        {

            CyWizard wizard = new CyWizard();

            CyDialogDataList propertiesSheets = new CyDialogDataList();
            // GlobalData is created with the building search option, and its ChosenWallTypes is
            // read after the wizard returns OK.
            GlobalData globalData = new GlobalData(Tools.ItemListSearchOptions.Buildings);
            propertiesSheets.Add(globalData);

            DialogResult result = wizard.ShowDialog(
                Application.MDIWindow, propertiesSheets);

            if (result == DialogResult.OK)
            {
                foreach (var chosenWallType in globalData.ChosenWallTypes)
                {
                }
            }
        }

        /// <summary>
        /// Opens the removal dialog modally over the MDI window with a new building-scoped
        /// GlobalData; its dialog result is not examined here.
        /// </summary>
        void CmdAssistantRemove(IView view, Guid guid)
        {
            AssistantRemoval wizard = new AssistantRemoval();

            GlobalData globalData = new GlobalData(Tools.ItemListSearchOptions.Buildings);
            wizard.ShowDialog(Application.MDIWindow, globalData);
        }

        void CmdCreateWallSectionView(IView view, Guid guid)
        {
            // Without a view or a document, nothing happens. Otherwise a new
            // TimberConstructionTool bound to the document and the view's active foil is pushed.
            if (view?.Document == null)
                return;

            TimberConstructionTool tool = new TimberConstructionTool(view.Document, view.ActiveFoil, "");
            view.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// The three beam commands differ only in the AdditonalBeamToolType they pass to
        /// CmdAdditionalBeam.
        /// </summary>
        void CmdAdditionalBeamHorizontal(IView view, Guid guid)
        {
            CmdAdditionalBeam(view, AdditonalBeamToolType.Horizontal);
        }

        void CmdAdditionalBeamVertical(IView view, Guid guid)
        {
            CmdAdditionalBeam(view, AdditonalBeamToolType.Vertical);
        }

        void CmdAdditionalBeamBracing(IView view, Guid guid)
        {
            CmdAdditionalBeam(view, AdditonalBeamToolType.Bracing);
        }

        /// <summary>
        /// Runs from the menu entry and ignores both of its arguments. The report data is flagged
        /// for printing and shown as a dialog, and the writer writes only when the dialog returns
        /// OK.
        /// </summary>
        void CmdTimberConstructionPreview(IView view, string str)
        {
            TimberConstructionReportData reportData = new TimberConstructionReportData {PrintDoc = true};
            TimberConstructionReportWriter writer = new TimberConstructionReportWriter(reportData);

            DialogResult result = reportData.ShowDialog();
            if (result != DialogResult.OK)
            {
                return;
            }

            writer.Write();
        }

        /// <summary>
        /// Returns silently when there is no view or document. Otherwise it pushes
        /// ToolAdditionalWood for the chosen direction and then a PropertiesTool, so the properties
        /// tool sits above the beam tool on the document's tool stack.
        /// </summary>
        void CmdAdditionalBeam(IView view, AdditonalBeamToolType toolType)
        {
            if (view?.Document == null)
                return;

            var tool = new ToolAdditionalWood(view.Document, view.ActiveFoil, toolType);
            view.Document.ToolStack.Push(tool, true);

            view.Document.ToolStack.Push(new PropertiesTool(view.Document, view.ActiveFoil, ""), true);
        }


        /// <summary>
        /// Runs for each newly created view and changes only top-view managers; other view managers
        /// keep their visibilities.
        /// </summary>
        internal static void SetViewVisibility(ViewMan man)
        {
            if (man is ViewManTopView)
            {
                // Each Contains check keeps ExcludedBaseObjectTypes free of duplicates when the
                // same manager passes through more than once. The seven types match those
                // registered in Initialize.
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberAdditionalBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberAdditionalBeam));
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberSillBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberSillBeam));
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberStudBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberStudBeam));
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberTopBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberTopBeam));
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberNoggingBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberNoggingBeam));
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberReplacementBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberReplacementBeam));
                if (!man.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof (TimberBottomBeam)))
                    man.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof (TimberBottomBeam));
            }
        }

        /// <summary>
        /// Redraws the views of the view manager, e.g. after its walls got new timber parts.
        /// </summary>
        internal static void ForceRepaint(ViewMan man)
        {
            // With a null manager nothing happens. Otherwise every view of man.ViewMap is
            // refreshed with the custom-visualization reason.
            man?.UpdateAllViews(ViewUpdateReason.CustomVisualizationNeedsRefresh, man.ViewMap);
        }
    }
}
