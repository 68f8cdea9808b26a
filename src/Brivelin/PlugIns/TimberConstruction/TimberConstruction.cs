/*
 * Registers a timber-framing plug-in with the host application and wires its tools, types,
 * property pages, licensing and view defaults. The constructor fills a shared static image list
 * and subscribes to view creation, so every new top view hides the timber beam types. Initialize
 * must run after construction because it uses the stored image indices. It first checks the host
 * GUID, then builds a tool category, a menu entry and a ribbon popup, registers seven beam types
 * and their property objects, and hooks the property-dialog event. Tool clicks later push
 * interactive tools onto the active document's tool stack. A small front-view map subclass stops
 * right-button mouse-up from reaching the base handling.
 */
using Brivelin.CyAEC;
using Brivelin.CyAEC.Elements;
using Brivelin.CyAEC.Elements.RoofConstruction;
using Brivelin.CyAEC.Elements.TimberConstruction;
using Brivelin.CyCore;
using Brivelin.CyCore.Btree;
using Brivelin.CyCore.Btree.BoundBox;
using Brivelin.CyCore.Btree.Geometry;
using Brivelin.CyCore.BuildingConstruction;
using Brivelin.CyCore.Document;
using Brivelin.CyCore.Export;
using Brivelin.CyCore.ID;
using Brivelin.CyCore.Licensing;
using Brivelin.CyCore.PlugIn;
using Brivelin.CyCore.PlugIn.Rendering;
using Brivelin.CyCore.PlugIn.Specifics;
using Brivelin.CyCore.Schemas.CyBase;
using Brivelin.CyCore.Tools;
using Brivelin.CyCore.V2D;
using Brivelin.CyCore.V3D;
using Brivelin.CyCore.Visualisation;
using Brivelin.CyGUI.Base;
using Brivelin.CyMath;
using Brivelin.CyPlugIn;
using Brivelin.CySolid;
using Brivelin.CyUtil.Licensing;
using Brivelin.CyVisu;
using Brivelin.CyVisu.Annotations;
using Brivelin.CyVisu.Base.Annotations;
using Brivelin.CyVisu.Commands;
using Brivelin.PlugIns.TimberConstruction.Elements;
using Brivelin.PlugIns.TimberConstruction.Export;
using Brivelin.PlugIns.TimberConstruction.Tools;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Application = Brivelin.CyCore.Application;

namespace Brivelin.PlugIns.TimberConstruction
{
    /// <summary>
    /// Plug-in entry point implementing both IPlugIn and ILicenseComponent. The constructor
    /// prepares images and the view hook, and Initialize performs all host registration.
    /// </summary>
    public class TimberConstruction : IPlugIn, ILicenseComponent
    {
        /// <summary>
        /// Identifier returned as ApplicationID and passed to LicenseHelper.AddLicense when a
        /// license file is read.
        /// </summary>
        private const string _apid = "TimberConstruction";
        /// <summary>
        /// Key for the trial queries in TrialExpired and TrialDaysLeft.
        /// </summary>
        private static readonly Guid _trialAppGuid = new Guid("{A475BBFE-2AF1-4C46-A55B-C4F11F5AB18A}");

        private const int cTrial = 5;

        /// <summary>
        /// Static, so it is shared by every instance. Each constructor call appends seven more
        /// images and rewrites the index fields below with the new positions.
        /// </summary>
        private static readonly ImageList _imageList = new ImageList();

        /// <summary>
        /// Each index field holds the position returned by Images.Add. _imageActInd and
        /// _imageGridIndex point to two separate copies of the same bitmap.
        /// </summary>
        private static int _imageActInd;
        private static int _imageGridIndex;
        private static int _imageGridDelete;
        private static int _imageGridVertTrans;
        private static int _imageGridDiag;
        private static int _imageGridHoriTrans;
        private static int _imageWallView;
        /// <summary>
        /// Reads the version from the executing assembly and the display texts from resources, then
        /// fills the image list and subscribes to view creation.
        /// </summary>
        public TimberConstruction()
        {
            Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Name = Resources.Strings.strTimberConstruction;
            Author = Resources.Strings.strPlugInAuthor;
            Description = Resources.Strings.strPlugInDescription;

            // These settings are applied before any image is added, so every image is stored at
            // 16x16 with 32-bit colour.
            _imageList.ColorDepth = ColorDepth.Depth32Bit;
            _imageList.ImageSize = new Size(16, 16);
            _imageList.TransparentColor = Color.Transparent;

            // Add returns the new image's position. On a fresh list the indices come out in order:
            // _imageActInd 0, _imageGridIndex 1, and so on up to _imageWallView 6.
            _imageActInd = _imageList.Images.Add(Resources.Images.grid16transklein, _imageList.TransparentColor);
            _imageGridIndex = _imageList.Images.Add(Resources.Images.grid16transklein, _imageList.TransparentColor);
            _imageGridDelete = _imageList.Images.Add(Resources.Images.imgGrid16Delete, _imageList.TransparentColor);
            _imageGridVertTrans = _imageList.Images.Add(Resources.Images.imgGrid16Verttrans, _imageList.TransparentColor);
            _imageGridDiag = _imageList.Images.Add(Resources.Images.imgGrid16Diag, _imageList.TransparentColor);
            _imageGridHoriTrans = _imageList.Images.Add(Resources.Images.imgGrid16HoriTrans, _imageList.TransparentColor);
            _imageWallView = _imageList.Images.Add(Resources.Images.imgCreateWallView16, _imageList.TransparentColor);
            // From now on, each view the document manager creates is passed through OnViewEvent to
            // OnNewView, which sets that view's default visibility.
            Application.DocManager.ViewCreated += OnViewEvent;
        }

        /// <summary>
        /// Unwraps the event to the view's ViewMan, the object OnNewView needs.
        /// </summary>
        private void OnViewEvent(ViewEventArgs e)
        {
            OnNewView(e.View.ViewMap.ViewMan);
        }

        #region IPlugIn
        /// 
        /// retrieves the plugin's name
        /// 
        public string Name { get; }

        ///
        /// retrieves the plugin's description
        /// 
        public string Description { get; }

        ///
        /// retrieves the plugin author's name
        /// 
        public string Author { get; }

        /// 
        /// retrieves the plugin's versionnumber
        /// 
        public string Version { get; }

        /// <summary>
        /// Throws InvalidHostAppException before anything is registered when the running
        /// application's GUID differs from the expected one. A failed check therefore leaves no
        /// partial tools or types behind.
        /// </summary>
        public void Initialize(IPlugInHost plugInHost)
        {
            if (!Application.AppGuid.Equals(new Guid("{E74F4F84-EFA6-46A8-91CD-9DE3ED514807}")))
                throw new InvalidHostAppException();

            // The category groups every tool of this plug-in. DocumentRelated is true, and the
            // image indices come from the list the constructor filled.
            var categoryAndTools = new CategoryToolsData(new Guid(Resources.Guids.TimberConstruction));
            categoryAndTools.CategoryPlugIn = this;
            categoryAndTools.CategoryAndToolsImageList = _imageList;
            categoryAndTools.CategoryImageIndex = _imageActInd;
            categoryAndTools.CategoryName = Resources.Strings.strTimberConstruction;
            categoryAndTools.CategoryToolTipText = categoryAndTools.CategoryName;
            categoryAndTools.DocumentRelated = true;
            categoryAndTools.CategoryTools = new ToolsDataList();

            // This entry starts the framing assistant through OnClickAssistant.
            var assistant = new ToolsData(new Guid(Resources.Guids.Assistant));
            assistant.ToolName = Resources.Strings.strAssistant;
            assistant.ToolType = ToolsData.TypeOfTool.NoTool;
            assistant.RibbonToolType = ToolsData.TypeOfTool.NoTool;
            assistant.ToolImageIndex = _imageGridIndex;
            assistant.DisplayStyle = ToolsData.ToolStyle.ImageAndText;
            assistant.ToolTipText = assistant.ToolName;
            assistant.ToolClickHandler = OnClickAssistant;
            categoryAndTools.CategoryTools.Add(assistant);

            // The removal tool opens the AssistantRemoval dialog through OnClickAssistantRemove.
            var removeTCons = new ToolsData(new Guid(Resources.Guids.AssistantRemove));
            removeTCons.ToolName = Resources.Strings.strRemoveConstruction;
            removeTCons.ToolType = ToolsData.TypeOfTool.NoTool;
            removeTCons.RibbonToolType = ToolsData.TypeOfTool.NoTool;
            removeTCons.ToolImageIndex = _imageGridDelete;
            removeTCons.DisplayStyle = ToolsData.ToolStyle.ImageAndText;
            removeTCons.ToolTipText = removeTCons.ToolName;
            removeTCons.ToolClickHandler = OnClickAssistantRemove;
            categoryAndTools.CategoryTools.Add(removeTCons);

            // Menu entry under the plug-in menu that runs OnReport. The -1 and null arguments are
            // passed as they stand.
            PlugInMenuEntry tbmenuEntry = new PlugInMenuEntry((IPlugIn)this, Resources.Strings.strTimberConstruction,
                 MenuCategories.PlugIns, SubMenuCategories.PlugInItem, OnReport, -1, null);
            plugInHost.MenuAddEntry(tbmenuEntry);

            // The ribbon group is added to the creation tab here. Its GroupId is used later to
            // place the additional-wood popup inside it.
            RibbonGroupData tbRibbonGroup = new RibbonGroupData(Resources.Strings.strTimberConstruction);
            tbRibbonGroup.GroupText = Resources.Strings.strTimberConstruction;
            plugInHost.RibbonTabAddGroup(ApplicationRibbonTabs.CreationTab.ToString(), tbRibbonGroup, _imageList);

            // This single ToolsData object is added to the category and also to each of the three
            // direction popups below. All four places therefore share the same click handler,
            // OnClickCreateWallView.
            var viewTools = CyPlugInHost.SetBasicToolsData(new Guid(Resources.Guids.CreateWallSectionView),
              Resources.Strings.strCreateWallView, _imageWallView, ToolsData.TypeOfTool.NoTool);
            viewTools.ToolClickHandler = OnClickCreateWallView;
            viewTools.IgnoreRibbonOnAddingTool = true;
            categoryAndTools.CategoryTools.Add(viewTools); 

            // Ribbon popup for additional beams. It holds three sub-popups (horizontal, vertical,
            // diagonal), and each of them lists the wall-view tool first and its insert tool
            // second.
            var addWood = new ToolsData(new Guid(Resources.Guids.AdditionalWood));
            addWood.ToolName = Resources.Strings.strAdditionalBeamSingular;
            addWood.RibbonToolType = ToolsData.TypeOfTool.PopupMenu;
            addWood.ToolImageIndex = _imageGridHoriTrans;
            addWood.DisplayStyle = ToolsData.ToolStyle.ImageAndText;
            addWood.SubOrHowTools = new ToolsDataList();

            // Horizontal sub-popup, attached to the TimberAdditionalBeam type with index 0.
            // IgnoreRibbonOnAddingTool keeps it out of the ribbon when the category is added, so
            // it appears only through addWood.
            var htools = new ToolsData(new Guid(Resources.Guids.RibbonMenuAdditionalWoodHorizontal));
            htools.ToolName = Resources.Strings.strHorizontal;
            htools.ToolType = ToolsData.TypeOfTool.PopupMenu;
            htools.ToolImageIndex = _imageGridHoriTrans;
            htools.ToolTipText = htools.ToolName;
            htools.SubOrHowTools = new ToolsDataList(2);
            htools.AttachToBaseObjectType(typeof(TimberAdditionalBeam), 0);
            htools.IgnoreRibbonOnAddingTool = true;
            htools.IgnoreRibbonOnAddingTool = true;
            addWood.SubOrHowTools.Add(htools);
            htools.SubOrHowTools.Add(viewTools);

            // Insert tool for the horizontal sub-popup. It is also added to the category, so it is
            // reachable from both places, and a click runs OnClickH.
            var horizontaladdWood = CyPlugInHost.SetBasicToolsData(new Guid(Resources.Guids.AdditionalWoodHorizontal),
              Resources.Strings.strInsertHorizintalWood, _imageGridHoriTrans, ToolsData.TypeOfTool.NoTool);
            horizontaladdWood.IgnoreRibbonOnAddingTool = true;
            horizontaladdWood.ToolClickHandler = OnClickH;
            htools.SubOrHowTools.Add(horizontaladdWood);
            horizontaladdWood.IgnoreRibbonOnAddingTool = true;
            categoryAndTools.CategoryTools.Add(horizontaladdWood);

            // Vertical sub-popup, built the same way as the horizontal one but with its own GUID
            // and image.
            var vtools = new ToolsData(new Guid(Resources.Guids.RibbonMenuAdditionalWoodVertical));
            vtools.ToolName = Resources.Strings.strVertical;
            vtools.ToolType = ToolsData.TypeOfTool.PopupMenu;
            vtools.ToolImageIndex = _imageGridVertTrans;
            vtools.ToolTipText = vtools.ToolName;
            vtools.SubOrHowTools = new ToolsDataList(2);
            vtools.AttachToBaseObjectType(typeof(TimberAdditionalBeam), 0);
            vtools.IgnoreRibbonOnAddingTool = true;
            vtools.IgnoreRibbonOnAddingTool = true;
            addWood.SubOrHowTools.Add(vtools);
            vtools.SubOrHowTools.Add(viewTools);

            // Vertical insert tool, reachable from the vertical popup and from the category. A
            // click runs OnClickV.
            var verticaladdWood = CyPlugInHost.SetBasicToolsData(new Guid(Resources.Guids.AdditionalWoodVertical),
              Resources.Strings.strInsertVerticalWood, _imageGridVertTrans, ToolsData.TypeOfTool.NoTool);
            verticaladdWood.IgnoreRibbonOnAddingTool = true;
            verticaladdWood.ToolClickHandler = OnClickV;
            vtools.SubOrHowTools.Add(verticaladdWood);
            verticaladdWood.IgnoreRibbonOnAddingTool = true;
            categoryAndTools.CategoryTools.Add(verticaladdWood);

            // Diagonal sub-popup. Its insert tool calls the bracing variant of the additional-beam
            // tool.
            var dtools = new ToolsData(new Guid(Resources.Guids.RibbonMenuAdditionalWoodBracing));
            dtools.ToolName = Resources.Strings.strDiagonal;
            dtools.ToolType = ToolsData.TypeOfTool.PopupMenu;
            dtools.ToolImageIndex = _imageGridDiag;
            dtools.ToolTipText = dtools.ToolName;
            dtools.SubOrHowTools = new ToolsDataList(2);
            dtools.AttachToBaseObjectType(typeof(TimberAdditionalBeam), 0);
            dtools.IgnoreRibbonOnAddingTool = true;
            addWood.SubOrHowTools.Add(dtools);
            dtools.SubOrHowTools.Add(viewTools);

            // Diagonal insert tool, also added to the category. A click runs OnClickD.
            var diagaddWood = CyPlugInHost.SetBasicToolsData(new Guid(Resources.Guids.AdditionalWoodBracing),
              Resources.Strings.strInsertWoodFree, _imageGridDiag, ToolsData.TypeOfTool.NoTool);
            diagaddWood.IgnoreRibbonOnAddingTool = true;
            diagaddWood.ToolClickHandler = OnClickD;
            dtools.SubOrHowTools.Add(diagaddWood);
            diagaddWood.IgnoreRibbonOnAddingTool = true;
            categoryAndTools.CategoryTools.Add(diagaddWood);

            // The category is handed to the host only after all tools have been appended to its
            // list.
            plugInHost.CategoryAddTools(categoryAndTools, ApplicationRibbonTabs.CreationTab, Resources.Strings.strTimberConstruction);
            // Puts the addWood popup into the ribbon group created above, on the creation tab.
            plugInHost.RibbonTabAddTool("", _imageGridIndex, _imageList, addWood, ApplicationRibbonTabs.CreationTab,
                tbRibbonGroup.GroupId, true);

            // TYPES
            var timberStudObjectCategory = new BaseObjectCategory(null, Resources.Strings.strTimberConstruction, true, true, true);
            Application.Categories.AddCategory(timberStudObjectCategory);
            var category = new BaseObjectCategory(timberStudObjectCategory, Resources.Strings.strTimbers, true, true, false);

            // Each of the seven timber beam classes is registered under the child category with
            // its singular display name.
            plugInHost.RegisterBaseObjectType(category, typeof(TimberSillBeam), Resources.Strings.strSillPlateSingular, true);
            plugInHost.RegisterBaseObjectType(category, typeof(TimberBottomBeam), Resources.Strings.strBottomPlateSingular, true);
            plugInHost.RegisterBaseObjectType(category, typeof(TimberStudBeam), Resources.Strings.strStudSingular, true);
            plugInHost.RegisterBaseObjectType(category, typeof(TimberTopBeam), Resources.Strings.strTopPlateSingular, true);
            plugInHost.RegisterBaseObjectType(category, typeof(TimberNoggingBeam), Resources.Strings.strNoggingSingular, true);
            plugInHost.RegisterBaseObjectType(category, typeof(TimberReplacementBeam), Resources.Strings.strReplacementSingular, true);
            plugInHost.RegisterBaseObjectType(category, typeof(TimberAdditionalBeam), Resources.Strings.strAdditionalBeamSingular, true);

            // PROPERTIES
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberFramePartType.Frame));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberFramePartType.Sill));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberFramePartType.Top));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberFramePartType.Studs));
            plugInHost.RegisterBasePropertiesObject(new TimberConstructionProperties(typeof(BaseWall), TimberFramePartType.Nogging));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.Frame, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.Sill, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.Top, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.Studs, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.Replacement, true));
            plugInHost.RegisterBasePropertiesObject(new BaseWoodenBeamProperties(TimberFramePartType.Nogging, true));
            plugInHost.RegisterBasePropertiesObject(new AddtionalWoodenBeamProperties(true));

            // Static event on BaseProperties. The handler adds this plug-in's dialog pages
            // whenever a properties dialog is built.
            BaseProperties.AddingDialogPages += OnAddingDialogPages;
        }

        public void Dispose()
        {

        }

        #endregion

        #region ILicenseComponent
        /// <summary>
        /// Inspects the sender's type. TimberConstructionProperties get a titled construction page,
        /// and AddtionalWoodenBeamProperties get an additional-wood page. Each page goes under
        /// e.ParentPageNode when one is given, otherwise at the top level of e.PageContainer.
        /// </summary>
        private static void OnAddingDialogPages(object sender, AddDialogPagesEventArgs e)
        {
            // --- CONSTRUCTION
            if (sender is TimberConstructionProperties)
            {
                var page = new TimberConstructionPropertiesPage();
                page.SetDataReference(sender as TimberConstructionProperties);
                page.Text = Resources.Strings.strTimberConstruction;
                page.TreeImage = Resources.Images.imgTimberConstruction;
                page.ListImage = Resources.Images.imgTimberConstruction;

                if (e.ParentPageNode != null)
                    e.ParentPageNode.PageNodes.Add(page);
                else
                    e.PageContainer.PageNodes.Add(page);
            }


            if (sender is AddtionalWoodenBeamProperties)
            {
                AddtionalWoodenBeamProperties additionalBeamProps = sender as AddtionalWoodenBeamProperties;

                var page = new AdditionalWoodPropertiesPage();
                page.SetDataReference(additionalBeamProps);
                page.TreeImage = Resources.Images.imgTimberConstruction;
                page.ListImage = Resources.Images.imgTimberConstruction;

                if (e.ParentPageNode != null)
                {
                    e.ParentPageNode.PageNodes.Add(page);
                }
                else
                {
                    e.PageContainer.PageNodes.Add(page);
                }
            }

        }
        /// <summary>
        /// Opens the configuration wizard modally over the main window. gData is passed inside
        /// wData, so the wizard reads and fills the same object that is iterated after OK.
        /// </summary>
        private void OnClickAssistant(IView activeView, Guid toolId)
        {
            var configure = new CyWizard();
            var wData = new CyDialogDataList();
            // Search options restrict the item lists to buildings.
            var gData = new GlobalData(ItemListSearchOptions.Buildings);
            wData.Add(gData);

            DialogResult result = configure.ShowDialog(Application.MDIWindow, wData);
            if (result == DialogResult.OK)
            {
                foreach (ChosenWallType chWalltype in gData.ChosenWallTypes)
                {

                }
            }
        }

        /// <summary>
        /// Shows the removal dialog with fresh building-scoped data. Its result is not inspected
        /// here.
        /// </summary>
        private void OnClickAssistantRemove(IView activeView, Guid toolId)
        {
            AssistantRemoval assistant = new AssistantRemoval();
            var data = new GlobalData(ItemListSearchOptions.Buildings);
            assistant.ShowDialog(Application.MDIWindow, data);
        }

        /// <summary>
        /// Does nothing when there is no active view or the view has no document. Otherwise it
        /// pushes a wall-section-view tool bound to the active foil.
        /// </summary>
        private void OnClickCreateWallView(IView activeView, Guid toolId)
        {
            if (activeView?.Document == null)
                return;

            var tool = new ToolCreateWallSectionView(activeView.Document, activeView.ActiveFoil, "");
 
            activeView.Document.ToolStack.Push(tool, true);
        }

        /// <summary>
        /// The three direction handlers differ only in the AdditonalBeamToolType they pass to
        /// OnClickMain.
        /// </summary>
        private void OnClickH(IView activeView, Guid toolId)
        {
            OnClickMain(activeView, AdditonalBeamToolType.Horizontal);
        }

        private void OnClickV(IView activeView, Guid toolId)
        {
            OnClickMain(activeView, AdditonalBeamToolType.Vertical);
        }

        private void OnClickD(IView activeView, Guid toolId)
        {
            OnClickMain(activeView, AdditonalBeamToolType.Bracing);
        }

        /// <summary>
        /// Returns 1 when LicenseHelper accepts the file under this plug-in's ID, and 0 otherwise.
        /// </summary>
        public int ReadLicenseFile(string path)
        {
            if (LicenseHelper.AddLicense(path, _apid))
                return 1;

            return 0;
        }

        public string ApplicationID => _apid;

        /// <summary>
        /// Returns true regardless of ReadLicenseFile or of the trial state.
        /// </summary>
        public bool IsLicensed => true;

        /// <summary>
        /// Both trial members query LicenseHelper with the trial GUID, not with _apid.
        /// </summary>
        public bool TrialExpired => LicenseHelper.HasExpired(_trialAppGuid);

        public int TrialDaysLeft => LicenseHelper.TrialDaysLeft(_trialAppGuid);

        #endregion

        #region Report
        /// <summary>
        /// The writer is built on the same data object the dialog edits, so the choices made in the
        /// dialog are what Write uses. Nothing is written unless the dialog returns OK.
        /// </summary>
        private void OnReport(IView activeView, string toolTip)
        {
            var tbReportData = new TimberConstructionReportData();
            // PrintDoc is set to true before the dialog opens, so that is its starting value.
            tbReportData.PrintDoc = true;
            var writer = new TimberConstructionReportWriter(tbReportData);
                
            if (tbReportData.ShowDialog() == DialogResult.OK)
                writer.Write();
        }

        #endregion

        #region Click-Handler

        /// <summary>
        /// Ignores clicks without an active document. Otherwise it pushes two tools onto the
        /// document's stack, both on the active foil: first the additional-wood tool for the chosen
        /// direction, then a polyline tool.
        /// </summary>
        private void OnClickMain(IView activeView, AdditonalBeamToolType toolType)
        {
            if (activeView?.Document == null)
                return;

            var tool = new ToolAdditionalWood(activeView.Document, activeView.ActiveFoil, toolType);

      

            activeView.Document.ToolStack.Push(tool, true);

            var toolPoly = new ToolPolyline(activeView.Document, activeView.ActiveFoil, "");

        

            activeView.Document.ToolStack.Push(toolPoly, true);
        }

        #endregion

        /// <summary>
        /// Acts only on top views. It adds each of the seven timber beam types to the view's
        /// excluded list. The Contains checks stop a type from being added twice when the same
        /// ViewMan passes through again.
        /// </summary>
        internal static void OnNewView(ViewMan viewMan)
        {
            if (viewMan is ViewManTopView)
            {
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberAdditionalBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberAdditionalBeam));
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberSillBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberSillBeam));
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberStudBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberStudBeam));
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberTopBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberTopBeam));
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberNoggingBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberNoggingBeam));
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberReplacementBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberReplacementBeam));
                if (!viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Contains(typeof(TimberBottomBeam)))
                    viewMan.ViewVisibilities.ExcludedBaseObjectTypes.Add(typeof(TimberBottomBeam));
            }
        }
 
    }

    /// <summary>
    /// Front view map that passes every mouse-up to the base class except right-button ones.
    /// </summary>
    public class TimberConstructionFrontViewMap2D : FrontViewMap2D
    {
        public TimberConstructionFrontViewMap2D(IView view, ViewMan2D viewMan)
            : base(view, viewMan)
        {

        }

        public override void OnMouseUp(object sender, MouseEventArgs e, ContextMenu contextMenu)
        {
            // Returns before the base handler runs, so the supplied context menu is not processed
            // by the base class on right click.
            if (e.Button == MouseButtons.Right)
                return;

            base.OnMouseUp(sender, e, contextMenu);
        }
    }
}
