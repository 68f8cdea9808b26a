/*
 * Edits the timber-frame settings held in GlobalData.TimberConstructionProperties and, when the
 * wizard finishes, applies them to matching walls. UpdateDialogData copies values in both
 * directions: true writes control values into the properties, and false loads the controls from
 * them. OnFinishingDialogPage collects walls according to SearchOptions. ApplyTimberConstruction
 * then keeps the walls that match each chosen wall type, gives each one a copy of the shared
 * properties and calls Compute, showing a progress dialog and disabling rendering meanwhile. Every
 * method returns early when Data is not a GlobalData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cad.CyAEC;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Wall;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Materials;
using Cad.CyAEC.Model;
using Cad.CyCore;
using Cad.CyCore.Collections;
using Cad.CyGUI.Base;
using Cad.CyUtil;
using Cad.PlugIns.TimberConstruction.Resources;

namespace Cad.PlugIns.TimberConstruction.Tools
{
    public partial class AssistantWoodPage : CyWizardPage
    {
        /// <summary>
        /// Handlers are attached after InitializeComponent, so the default values set there do not
        /// raise OnWizardPageChanged. Every value control except the material selector, which has
        /// its own handler, feeds the same handler.
        /// </summary>
        public AssistantWoodPage()
        {
            this.InitializeComponent();

            this.numSpacing.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.cboSillPlate.CheckedChanged += new EventHandler(this.OnWizardPageChanged);
            this.numSillPlateWidth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numSillPlateDepth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numBottomPlateDepth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numBottomPlateWidth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numStudWidth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numStudDepth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numTopPlateWidth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numTopPlateDepth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numUpperDistanceToOpening.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numLateralDistanceToOpening.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numLowerDistanceToOpening.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numNoggingWidth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.numNoggingDepth.ValueChanged += new EventHandler(this.OnWizardPageChanged);
            this.chkUseNogging.CheckedChanged += new EventHandler(this.OnWizardPageChanged);
        }


        /// <summary>
        /// The selector lists the shared properties' materials and starts at index 0. When Data is
        /// not a GlobalData, the method returns before base.OnInitDialogPage, so base
        /// initialization is skipped as well.
        /// </summary>
        protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
        {
            GlobalData globalData = this.Data as GlobalData;

            if (globalData == null)
                return;

            this.aecMaterialSelector.InitializeSelection(globalData.TimberConstructionProperties.Materials, 0);
            base.OnInitDialogPage(sender, e);
        }


        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void OnPageActivating(CyWizard sender, CyWizardPageSelectionCancelEventArgs cea)
        {
            base.OnPageActivating(sender, cea);
            
        }

        /// <summary>
        /// The updatingDialogData flag blocks nesting. Writing control values in the else branch
        /// raises ValueChanged, and any UpdateDialogData call made during that transfer returns
        /// None instead of overwriting data halfway through.
        /// </summary>
        protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
        {
            if (base.updatingDialogData)
                return UpdateDialogDataResult.None;

            GlobalData globalData = this.Data as GlobalData;

            if (globalData == null)
                return UpdateDialogDataResult.Fail;

            // The flag is set only after the null check, so a Fail return leaves it cleared.
            base.updatingDialogData = true;
          
            UpdateDialogDataResult result;

            // true moves values from the controls to the data and reports ApplyValue; false moves
            // them from the data to the controls and reports TransferValue.
            if (updateDialogData)
            {
                globalData.TimberConstructionProperties.Spacing = this.numSpacing.Value;
                globalData.TimberConstructionProperties.UseSillPlate = this.cboSillPlate.Checked;
                // Each member size is stored as a Vector2 of (width, depth).
                globalData.TimberConstructionProperties.SillPlateDimensions = new CyMath.Vector2(this.numSillPlateWidth.Value, this.numSillPlateDepth.Value);
                globalData.TimberConstructionProperties.BottomPlateDimensions = new CyMath.Vector2(this.numBottomPlateWidth.Value, this.numBottomPlateDepth.Value);
                globalData.TimberConstructionProperties.StudDimensions = new CyMath.Vector2(this.numStudWidth.Value, this.numStudDepth.Value);
                globalData.TimberConstructionProperties.TopPlateDimensions = new CyMath.Vector2(this.numTopPlateWidth.Value, this.numTopPlateDepth.Value);
                // Opening distances are packed as x = upper, y = lateral, z = lower; the else
                // branch reads them back in the same order.
                globalData.TimberConstructionProperties.DefaultOpeningDistances.x = this.numUpperDistanceToOpening.Value;
                globalData.TimberConstructionProperties.DefaultOpeningDistances.y = this.numLateralDistanceToOpening.Value;
                globalData.TimberConstructionProperties.DefaultOpeningDistances.z = this.numLowerDistanceToOpening.Value;
                globalData.TimberConstructionProperties.UseNogging = this.chkUseNogging.Checked;
                globalData.TimberConstructionProperties.NoggingDimensions = new CyMath.Vector2(this.numNoggingWidth.Value, this.numNoggingDepth.Value);
            
                result = UpdateDialogDataResult.ApplyValue;
            }
            else
            {
                this.numSpacing.Value = globalData.TimberConstructionProperties.Spacing;
                this.cboSillPlate.Checked = globalData.TimberConstructionProperties.UseSillPlate;
                // GetWoodDimension returns the width for true and the depth for false, matching
                // the (width, depth) order written above.
                this.numSillPlateWidth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.SillPlate, true);
                this.numSillPlateDepth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.SillPlate, false);
                this.numBottomPlateWidth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.BottomPlate, true);
                this.numBottomPlateDepth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.BottomPlate, false);
                this.numStudWidth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Stud, true);
                this.numStudDepth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Stud, false);
                this.numTopPlateWidth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.TopPlate, true);
                this.numTopPlateDepth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.TopPlate, false);
                this.numUpperDistanceToOpening.Value = globalData.TimberConstructionProperties.DefaultOpeningDistances.x;
                this.numLateralDistanceToOpening.Value= globalData.TimberConstructionProperties.DefaultOpeningDistances.y;
                this.numLowerDistanceToOpening.Value = globalData.TimberConstructionProperties.DefaultOpeningDistances.z;
                this.chkUseNogging.Checked = globalData.TimberConstructionProperties.UseNogging;
                this.numNoggingWidth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Nogging, true);
                this.numNoggingDepth.Value = globalData.TimberConstructionProperties.GetWoodDimension(TimberFramePartType.Nogging, false);
         
                result = UpdateDialogDataResult.TransferValue;
            }
            
            base.updatingDialogData = false;
            return result;
        }

        /// <summary>
        /// The base handler runs first. If it sets Cancel, nothing is applied and IsModified is
        /// left alone.
        /// </summary>
        protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
        {
            base.OnFinishingDialogPage(sender, e);

            if (e.Cancel == true)
                return;

            GlobalData globalData = this.Data as GlobalData;

            if (globalData == null)
                return;
            
            BEnvironment aecEnv = CyAEC.AECManager.GetEnvironment(CyCore.Application.ActiveDocument);

            // Chooses the wall source. All searches the whole document for BaseWall objects.
            // Buildings merges the objects of every building. CurrentBuilding and CurrentStory
            // take only the active one. Any other option applies nothing.
            switch (globalData.SearchOptions)
            {
                case ItemListSearchOptions.All:
                    this.ApplyTimberConstruction(CyCore.Application.ActiveDocument.FindBaseObjectsByType<BaseWall>(false, null));
                    break;

                case ItemListSearchOptions.Buildings:
                    // With no buildings, this case applies nothing.
                    if (aecEnv.Buildings.Count > 0)
                    {
                        BaseObjectCollList buildingObjects = new BaseObjectCollList();

                        foreach (BBuilding building in aecEnv.Buildings)
                            buildingObjects.AddRange(building.GetObjects(false));

                        this.ApplyTimberConstruction(this.ExtractWallCollList(buildingObjects));
                    }
                    break;

                case ItemListSearchOptions.CurrentBuilding:
                    this.ApplyTimberConstruction(this.ExtractWallCollList(aecEnv.CurrentBuilding.GetObjects(false)));
                    break;

                case ItemListSearchOptions.CurrentStory:
                    this.ApplyTimberConstruction(this.ExtractWallCollList(aecEnv.CurrentBuilding.CurrentStory.GetObjects(false)));
                    break;
            }

            // Set after every non-cancelled finish with valid data, even when no wall matched.
            CyCore.Application.ActiveDocument.IsModified = true;
        }
        
        /// <summary>
        /// Makes sure the chosen material carries the Wall flag by OR-ing it in when missing; all
        /// other flags stay as they were.
        /// </summary>
        private void OnSelectedMaterialChanged(object sender, EventArgs e)
        {
            if ((this.aecMaterialSelector.Material.MaterialFlags & MaterialFlags.Wall) != MaterialFlags.Wall)
                this.aecMaterialSelector.Material.MaterialFlags |= MaterialFlags.Wall;
        }


        /// <summary>
        /// Runs once per finish with the walls chosen by SearchOptions. Walls that match none of
        /// the chosen types are left untouched.
        /// </summary>
        private void ApplyTimberConstruction(IEnumerable<BaseWall> wallsList)
        {
            GlobalData globalData = this.Data as GlobalData;

            if (globalData == null)
                return;

            // The source is materialized once because it is filtered again for every chosen wall
            // type.
            List<BaseWall> walls = wallsList.ToList();
            CyProgressDialog prog = new CyProgressDialog();

            // The returned flag is passed back to EnableAllViewMans in the finally block, so that
            // call runs even when an exception occurs.
            bool enabledViewMans = CyCore.Application.ActiveDocument.DisableAllViewMans(ViewManEnableToggleFlags.Rendering);

            try
            {
                prog.Text = Strings.strTimberConstruction;

                for (int i = 0; i < globalData.ChosenWallTypes.Count; i++)
                {
                    ChosenWallType chosenWallType = globalData.ChosenWallTypes[i];

                    // A wall matches a chosen type only if its wall type agrees, it has the chosen
                    // layer, and both its total thickness and that layer's width are within 0.00001
                    // of the stored values. Exact comparison of these doubles would miss walls
                    // because of rounding.
                    List<BaseWall> wallsByType = walls.Where(x => x.Props.WallType == chosenWallType.WallType &&
                                                                  Math.Abs(chosenWallType.Thickness -  x.Thickness) < 0.00001 &&
                                                                  chosenWallType.LayerIndex > -1 && chosenWallType.LayerIndex < x.LayoutProps.Layers.Count &&
                                                                  Math.Abs(chosenWallType.LayerThickness - x.LayoutProps.Layers[chosenWallType.LayerIndex].Width) < 0.00001).ToList();

                    if (wallsByType.Count > 0)
                    {
                        // LayerIndex and IsTimberConstruction are set on the shared properties
                        // before they are copied, so every wall of this type receives this type's
                        // layer index.
                        globalData.TimberConstructionProperties.LayerIndex = chosenWallType.LayerIndex;
                        globalData.TimberConstructionProperties.IsTimberConstruction = true;

                        foreach (BaseWall wall in wallsByType)
                        {
                            // A wall that already has TimberConstructionProperties gets the values
                            // copied into its first instance; otherwise a clone of the shared
                            // properties is added. Either way, the later First() call always finds
                            // one.
                            if (wall.Properties.OfType<TimberConstructionProperties>().Any())
                            {
                                wall.Properties.OfType<TimberConstructionProperties>().First().CopyValuesFrom(globalData.TimberConstructionProperties);
                            }
                            else
                            {
                                TimberConstructionProperties clonedProperties = (TimberConstructionProperties)globalData.TimberConstructionProperties.Clone();

                                wall.Properties.Add(clonedProperties);
                            }
                        }

                        // With one chosen type, a single bar counts that type's walls. With
                        // several, the overall bar shows the type's position, for example 2 of 3
                        // for i = 1, and the sub bar counts walls within the type.
                        if (globalData.ChosenWallTypes.Count < 2)
                        {
                            prog.OverallText = Strings.strWall + ":";
                            prog.ShowBothBars = false;
                            prog.OverallMaximum = wallsByType.Count;
                            prog.OverallValue = 0;
                        }
                        else
                        {
                            prog.OverallText = string.Format(Strings.strWallType + ": {0}", Cad.CyAEC.Elements.Wall.BaseWallProperties.GetTypeDescription((int)chosenWallType.WallType));
                            prog.ShowBothBars = true;
                            prog.OverallMaximum = globalData.ChosenWallTypes.Count;
                            prog.OverallValue = i + 1;

                            prog.SubText = Strings.strWall + ":";
                            prog.SubMaximum = wallsByType.Count;
                            prog.SubValue = 0;
                        }

                        prog.Show(CyCore.Application.MDIWindow);

                        foreach (BaseWall wall in wallsByType)
                        {
                            // The counter is advanced before Compute runs, so the first wall is
                            // shown as 1/n while it is being computed.
                            if (globalData.ChosenWallTypes.Count < 2)
                            {
                                prog.OverallValue += 1;
                                prog.OverallText = string.Format(Strings.strWall + ": {0}/{1}", prog.OverallValue, prog.OverallMaximum);
                            }
                            else
                            {
                                prog.SubValue += 1;
                                prog.SubText = string.Format(Strings.strWall + ": {0}/{1}", prog.SubValue, prog.SubMaximum);
                            }

                            // Compute runs on the wall's first TimberConstructionProperties, which
                            // the earlier loop has just filled.
                            wall.Properties.OfType<TimberConstructionProperties>().First().Compute(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops processing of the remaining walls and types. It is logged and
                // not rethrown, so OnFinishingDialogPage still continues and sets IsModified.
                Logging.Log(this, ex);
            }
            finally
            {
                // Closes the dialog, hands the saved rendering state back, and forces a repaint in
                // every view of the active document.
                prog.Close();

                CyCore.Application.ActiveDocument.EnableAllViewMans(enabledViewMans);

                foreach (IView view in CyCore.Application.ActiveDocument.Views)
                {
                    TimberConstruction.ForceRepaint(view.ViewMap.ViewMan);
                }
            }
        }

        /// <summary>
        /// Keeps only items whose runtime type is exactly BaseWall. An item of a class derived from
        /// BaseWall fails the IsSubclassOf test and is left out, and non-wall items fail the is
        /// test.
        /// </summary>
        private List<BaseWall> ExtractWallCollList(BaseObjectCollList collection)
        {
            List<BaseWall> walls = new List<BaseWall>();

            foreach (IBaseObject item in collection)
            {
                if (item.GetType().IsSubclassOf(typeof(BaseWall)) == false && item is BaseWall)
                    walls.Add((BaseWall)item);
            }

            return walls;
        }
    }
}
