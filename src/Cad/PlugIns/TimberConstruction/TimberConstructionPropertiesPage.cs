/*
 * Drives the timber construction settings page for a wall: it loads a TimberConstructionProperties
 * object from Data into the controls, writes control values back, rebuilds the timber grid and
 * redraws the 2D front-view preview. updatingDialogData is the shared guard; each bulk load sets
 * it so control events that call UpdateDialogData get NoAction instead of saving half-loaded
 * values. A click in the front view picks which detail tab (wood dimensions, intersection,
 * opening, field width) opens and loads its editors. Edits then flow through
 * UpdateDialogData(true), BuildGrid and frvFrontView_Init. Intersection edits also change cloned
 * properties of neighbouring walls, which OnFinishingDialogPage puts on those walls when the
 * dialog is not cancelled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Cad.CyAEC.Elements;
using Cad.CyAEC.Elements.Layer;
using Cad.CyAEC.Elements.TimberConstruction;
using Cad.CyAEC.Elements.Wall;
using Cad.CyCore;
using Cad.CyCore.V2D;
using Cad.CyGUI.Base;
using Cad.CyGUI.Controls;
using Cad.CyMath;
using Cad.CyMath.Geo2D;
using Cad.CyUtil.Collections;
using Cad.PlugIns.TimberConstruction.Grid;
using Cad.PlugIns.TimberConstruction.Resources;
using Infragistics.Win.UltraWinTabControl;

namespace Cad.PlugIns.TimberConstruction
{
	/// <summary>
	/// This class defines the page content of the tabpage in the tabfolder.
	/// </summary>
	public partial class TimberConstructionPropertiesPage : CyUserDialogPage
	{
		/// <summary>
		/// Created on the first frvFrontView_Init call and reused; each redraw replaces its display
		/// lists and size rather than making a new object.
		/// </summary>
		private DefaultFrontViewObject frontViewObject;
		/// <summary>
		/// Kept from OnInitDialogPage so Dispose can unsubscribe the same instance it subscribed,
		/// and so OnPageActivated can refill the layer controls without another lookup.
		/// </summary>
		private BaseLayoutProperties layoutProperties;

		public TimberConstructionPropertiesPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Base disposal runs first; the ThicknessChanged handler added in OnInitDialogPage is then
		/// removed, but only when Data is a TimberConstructionProperties and a layout was found.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
			if (null != constructionProperties && null != layoutProperties)
			{
				layoutProperties.ThicknessChanged -= constructionProperties.OnThicknessChanged;
			}
		}

		#region Event methods

		/// <summary>
		/// Runs once before the page shows: controls are filled under updatingDialogData, layer and
		/// wall data are read from the dialog data, neighbour previews and the grid are built, and
		/// base.OnInitDialogPage is called last, after the flag is cleared.
		/// </summary>
		protected override void OnInitDialogPage(object sender, CyInitDialogEventArgs e)
		{
			TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
			if (null != constructionProperties)
			{
                aecMaterialSelector.InitializeSelection(constructionProperties.Materials);
                
				// The SelectedIndex assignments on cbLayers and cbIntersection below raise their
				// handlers; with the flag set, cbLayers' call to UpdateDialogData returns NoAction
				// and CbIntersectionSelectedIndexChanged returns at once.
				updatingDialogData = true; // Make sure nothing gets applied to input data.

				// Load images for intersection image combo box.
				ImageComboBoxItem item = new ImageComboBoxItem(Strings.strContinuous, Images.LeftSuperior);
				// The combo starts with the left-end images at index 0;
				// FrontView_MouseLeftButtonUp refills it for whichever end is clicked.
				cbIntersection.Items.Add(item);

				item = new ImageComboBoxItem(Strings.strRecoiling, Images.LeftInferior);
				cbIntersection.Items.Add(item);

                cbIntersection.SelectedIndex = 0;

			    // Both objects are looked up by type in the dialog data; if either is missing, the
			    // layer group, neighbour list, grid and preview are skipped and only the tab
			    // disabling below runs.
			    baseWallProperties = constructionProperties.GetDialogDataByType(typeof(BaseWallProperties)) as BaseWallProperties;
			    layoutProperties = constructionProperties.GetDialogDataByType(typeof(BaseLayoutProperties)) as BaseLayoutProperties;

			    if (null != baseWallProperties && null != layoutProperties)
			    {

			        // Subscribed here and removed in Dispose; the handler belongs to the
			        // properties object, so layout thickness changes reach it while the page
			        // lives.
			        layoutProperties.ThicknessChanged += constructionProperties.OnThicknessChanged;


                    lbWallDescription.Text = BaseWallProperties.GetTypeDescription((int) baseWallProperties.WallType);
                    
                    // Preview of the layer build-up at 100 by 100; OnPageActivated renders it
                    // again on each visit.
                    pbLayerImage.Image = layoutProperties.CreatePreviewImage(100, 100);

                    numWallThickness.Value = baseWallProperties.Thickness;

			        foreach (BaseLayer layer in layoutProperties.Layers)
			        {
			            cbLayers.Items.Add(layer.Name);
			        }
                    // With a single layer there is nothing to choose, so the combo stays disabled
                    // but still shows that layer.
                    cbLayers.Enabled = layoutProperties.Layers.Count > 1;

			        // The first load-bearing layer is the default frame layer; IndexOf maps it
			        // back to a combo index because the items were added in Layers order.
			        BaseLayer loadBearingLayer = layoutProperties.Layers.OfType<BaseLayer>().FirstOrDefault((candidate) => candidate.LoadBearing);

			        if (null != loadBearingLayer)
			        {
			            cbLayers.SelectedIndex = layoutProperties.Layers.IndexOf(loadBearingLayer);
			            numLayerThickness.Value = loadBearingLayer.Width;
			        }
			        else
			        {
			            // When no layer is load-bearing, index 0 is selected. This assumes the
			            // layout has at least one layer.
			            cbLayers.SelectedIndex = 0;
			            numLayerThickness.Value = layoutProperties.Layers[0].Width;
			        }


			        CyObject dataParent = constructionProperties.Parent;
			        BaseWall dataParentWall = dataParent as BaseWall;
			        // Neighbour handling, grid and preview need a parent BaseWall; otherwise no
			        // grid is built and no preview is drawn.
			        if (null != dataParentWall)
			        {
			            
			            chBlockChanges.Checked = constructionProperties.BlockChanges;

			            // The list is rebuilt from scratch, with one entry for each intersected
			            // wall that is found in the active document and carries timber properties.
			            constructionProperties.PreviewIntersections.Clear();
			            cbIntersection.Enabled = true;

                        // Setup List with connected walls.
                        foreach (IntersectionWall intersection in dataParentWall.intersectedWalls.OfType<IntersectionWall>())
			            {
			                var wall = Application.ActiveDocument.FindBaseObjectByGuid(intersection.WallGuid) as BaseWall;

			                var neighbourProperties = wall?.Properties.OfType<TimberConstructionProperties>().FirstOrDefault();

			                if (null != neighbourProperties)
			                {
                                // Each entry holds a clone of the neighbour's properties, so
                                // SetIntersectionLocationForNeighbor changes only the clone until
                                // OnFinishingDialogPage puts it on the wall.
                                constructionProperties.PreviewIntersections.Add(new PreviewIntersection(intersection.WallGuid, (TimberConstructionProperties) neighbourProperties.Clone(), false));
			                }
			            }


			            // The grid must exist before frvFrontView_Init, which reads
			            // TimberFieldGrid.Contour for the preview size.
			            constructionProperties.BuildGrid(true);

                        // Custom field width
                        numCustomFieldWidth.Value = constructionProperties.Spacing;


				        this.frvFrontView_Init();
                    }

			    }

				// Tabs 2, 3 and 4 (wall intersection, openings, field) start disabled; a matching
				// front-view click enables one, and leaving that tab disables it again.
				utcTimberFrameSettings.Tabs[2].Enabled = false;
				utcTimberFrameSettings.Tabs[3].Enabled = false;
			    utcTimberFrameSettings.Tabs[4].Enabled = false;

				updatingDialogData = false;

			}

			base.OnInitDialogPage(sender, e);
		}
			

		/// <summary>
		/// With updateDialogData true, control values are written into the properties and the grid
		/// and preview are rebuilt; with false, the properties are loaded into the controls. A call
		/// while the flag is set returns NoAction, and Data that is not timber properties returns
		/// Error.
		/// </summary>
		protected override UpdateDialogDataResult UpdateDialogData(bool updateDialogData)
		{
            // dialog data setzen
			if (updatingDialogData)
				return UpdateDialogDataResult.NoAction; // Dialog updating in progress.
			TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
			if (null == constructionProperties) // No valid data.
				return UpdateDialogDataResult.Error;

			// Control assignments in the load branch raise handlers such as
			// cbLayers_SelectedIndexChanged, which call back into this method; the flag makes
			// those nested calls return NoAction.
			updatingDialogData = true; // Make sure nothing gets applied to input data.

			UpdateDialogDataResult result;
			if (updateDialogData)
			{
                constructionProperties.BlockChanges = chBlockChanges.Checked;

                // With BlockChanges on, only that flag is saved and every other control value is
                // ignored, yet the result is still CalculateAndDisplay.
                if (!constructionProperties.BlockChanges)
			    {
                    
                    constructionProperties.IsTimberConstruction = chActivateTimberConstruction.Checked;
                    constructionProperties.Spacing = numFieldWidth.Value;

			        constructionProperties.UseNogging = chUseNogging.Checked;
			        constructionProperties.UseSillPlate = chSillPlate.Checked;

			        // Dimension.
			        constructionProperties.SillPlateDimensions = new Vector2(numSillWidth.Value, numSillDepth.Value);
			        constructionProperties.BottomPlateDimensions = new Vector2(numBottomWidth.Value, numBottomDepth.Value);
			        constructionProperties.StudDimensions = new Vector2(numStudWidth.Value, numStudDepth.Value);
			        constructionProperties.TopPlateDimensions = new Vector2(numTopWidth.Value, numTopDepth.Value);
			        constructionProperties.NoggingDimensions = new Vector2(numNoggingWidth.Value, numNoggingDepth.Value);

			        // The selected combo index becomes the frame layer;
			        // cbLayers_SelectedIndexChanged relies on this line to save a new choice.
			        constructionProperties.LayerIndex = cbLayers.SelectedIndex;

                    // Update the opening distances of the selected opening.
			        bool foundField = false;
			        TimberConstructionFrontViewMap2D frontViewMap2D = (frvFrontView.ViewMap as TimberConstructionFrontViewMap2D);
			        // With a null map the lifted comparison null > 0 is false, so this branch is
			        // skipped; only an item tagged Poly2Ex whose own Tag is a TimberGridField with
			        // distances counts as a selected opening.
			        if (frontViewMap2D?.SelectedDisplayItems.Count > 0 && frontViewMap2D.SelectedDisplayItems[0].Tag is Poly2Ex)
			        {
			            FrontViewDisplayItem selectedItem = frontViewMap2D.SelectedDisplayItems[0];

			            TimberGridField gridField = ((Poly2Ex) frontViewMap2D.SelectedDisplayItems[0].Tag).Tag as TimberGridField;

			            if (gridField?.OpeningDistances != null)
			            {
			                // The view's grid field is used only for its OpeningGuid; the
			                // distances go to the matching entry in OpeningList, and if none
			                // matches nothing is written but the grid is still rebuilt.
			                TimberGridField field = constructionProperties.OpeningList.FirstOrDefault(candidate => candidate.OpeningGuid == gridField.OpeningGuid);
			                if (null != field)
			                {
			                    field.OpeningDistances.UpperDistance = numUpperDistanceToOpening.Value;
			                    field.OpeningDistances.LateralDistance = numLateralDistanceToOpening.Value;
			                    field.OpeningDistances.LowerDistance = numLowerDistanceToOpening.Value;
			                }

			                constructionProperties.BuildGrid(true);

			                this.frvFrontView_Init();

			                foundField = true;

			                // The rebuild can drop the selection, so the item captured beforehand
			                // is selected again and the opening stays selected for further edits.
			                if (frontViewMap2D.SelectedDisplayItems.Count == 0)
			                {
			                    frontViewMap2D.Select(selectedItem);
			                }
			            }
			        }

			        // foundField only records that the opening branch already rebuilt; every other
			        // save still rebuilds the grid and preview once.
			        if (!foundField)
			        {
			            constructionProperties.BuildGrid(true);
			            this.frvFrontView_Init();
			        }
			    }
			    result = UpdateDialogDataResult.CalculateAndDisplay;
			}
			else
			{


			    // Setting this to false can raise ChActivateTimberConstructionCheckedChanged,
			    // which does not check updatingDialogData: it resets the properties to defaults
			    // and clears UserFieldSizes, and only its nested UpdateDialogData call returns
			    // NoAction.
			    chActivateTimberConstruction.Checked = constructionProperties.IsTimberConstruction;
			    chBlockChanges.Checked = constructionProperties.BlockChanges;

                numFieldWidth.Value = constructionProperties.Spacing;

			    chUseNogging.Checked = constructionProperties.UseNogging;
			    chSillPlate.Checked = constructionProperties.UseSillPlate;
                
				// Sizes are read per part through GetWoodDimension, with true giving the width and
				// false the depth, matching the (width, depth) Vector2 values written in the other
				// branch.
				numSillWidth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.SillPlate, true);
				numSillDepth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.SillPlate, false);

				// Bottom plate.
				numBottomWidth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.BottomPlate, true);
				numBottomDepth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.BottomPlate, false);

				// Stud.
				numStudWidth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.Stud, true);
				numStudDepth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.Stud, false);

				// Top plate.
				numTopWidth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.TopPlate, true);
				numTopDepth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.TopPlate, false);

				// Nogging
				numNoggingWidth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.Nogging, true);
				numNoggingDepth.Value = constructionProperties.GetWoodDimension(TimberFramePartType.Nogging, false);

				result = UpdateDialogDataResult.GatheringDataDone;
			}


            // Runs after both branches, so the tab pages and the spacing editor follow
            // BlockChanges whether it was just saved or just loaded; the common tab stays usable
            // so the flag can be cleared again.
            tbcFieldSettings.Enabled = !constructionProperties.BlockChanges;
			
            tbcOpeningSettings.Enabled = !constructionProperties.BlockChanges;

			tbcWallInterSectionSettings.Enabled = !constructionProperties.BlockChanges;

			tbcWoodDimensionSettings.Enabled = !constructionProperties.BlockChanges;

            numFieldWidth.Enabled = !constructionProperties.BlockChanges;

			tbcRoofConnection.Enabled = !constructionProperties.BlockChanges;


            updatingDialogData = false; // Enable update operations again.
			return result;
		}

		/// <summary>
		/// Runs on every visit after the base handler and rebuilds the layer controls from the
		/// stored layoutProperties under updatingDialogData, so selecting a layer here does not
		/// write back through UpdateDialogData.
		/// </summary>
		public override void OnPageActivated(CyDialogPageContainer sender, CyPageSelectionEventArgs psea)
		{
			base.OnPageActivated(sender, psea);

		    TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;

			if (null != constructionProperties)
			{
                updatingDialogData = true;

			    // The combo is cleared and disabled before the null check, so without wall or
			    // layout properties it stays empty and disabled.
			    cbLayers.Items.Clear();
			    cbLayers.Enabled = false;

			    if (null != baseWallProperties && null != layoutProperties)
			    {
			        lbWallDescription.Text = BaseWallProperties.GetTypeDescription((int) baseWallProperties.WallType);

			        pbLayerImage.Image = layoutProperties.CreatePreviewImage(100, 100);

			        // Thickness here comes from the layout, while OnInitDialogPage reads it from
			        // the wall properties.
			        numWallThickness.Value = layoutProperties.Thickness;

			        cbLayers.Enabled = layoutProperties.Layers.Count > 1;
			        foreach (BaseLayer layer in layoutProperties.Layers)
			        {
			            cbLayers.Items.Add(layer.Name);
			        }

			        // A layer index stored from an earlier visit wins over the load-bearing
			        // default while it is still valid for the current layout.
			        if (constructionProperties.LayerIndex > -1 && constructionProperties.LayerIndex < layoutProperties.Layers.Count)
			        {
			            cbLayers.SelectedIndex = constructionProperties.LayerIndex;
			            numLayerThickness.Value = layoutProperties.Layers[constructionProperties.LayerIndex].Width;
			        }
			        else if (null != layoutProperties.Layers.OfType<BaseLayer>().FirstOrDefault((candidate) => candidate.LoadBearing))
			        {
			            BaseLayer loadBearingLayer = layoutProperties.Layers.OfType<BaseLayer>().FirstOrDefault((candidate) => candidate.LoadBearing);

			            if (null != loadBearingLayer)
			            {
			                cbLayers.SelectedIndex = layoutProperties.Layers.IndexOf(loadBearingLayer);
			                // Unlike OnInitDialogPage, the fallback choice is written back to
			                // LayerIndex. Example: a stored LayerIndex of 3 on a two-layer layout
			                // fails the range check, the load-bearing layer at index 1 is
			                // selected, and LayerIndex becomes 1.
			                constructionProperties.LayerIndex = cbLayers.SelectedIndex;
			                numLayerThickness.Value = loadBearingLayer.Width;
			            }
			        }
			        else
			        {
			            cbLayers.SelectedIndex = 0;
			            constructionProperties.LayerIndex = cbLayers.SelectedIndex;
			            numLayerThickness.Value = layoutProperties.Layers[0].Width;
			        }
			    }
            }

			updatingDialogData = false;
		}

		/// <summary>
		/// On a close that is not cancelled, each neighbour whose preview clone is marked Dirty
		/// gets that clone in place of its timber properties, and then the list is emptied; on
		/// cancel nothing reaches the neighbours.
		/// </summary>
		protected override void OnFinishingDialogPage(object sender, CyFinishDialogEventArgs e)
		{
			base.OnFinishingDialogPage(sender, e);

			if (!e.Cancel)
			{

				TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;

				if (null != constructionProperties)
				{
					
					// preview verbundenen Wänden änderungen anwenden
					foreach (PreviewIntersection previewIntersection in constructionProperties.PreviewIntersections)
					{
						if (previewIntersection.Dirty)
						{
							// A Guid that no longer resolves to a wall is skipped.
							var wall = Application.ActiveDocument.FindBaseObjectByGuid(previewIntersection.WallGuid) as BaseWall;

							if (null != wall)
							{
								var oldProperties = wall.Properties
																	.OfType<TimberConstructionProperties>()
																	.FirstOrDefault();

								// The first TimberConstructionProperties is removed and the clone
								// is added, then Compute(true) runs on the first timber entry
								// found afterwards.
								wall.Properties.Remove(oldProperties);

								wall.Properties.Add(previewIntersection.ConstructionProperties);

								wall.Properties
									.OfType<TimberConstructionProperties>()
									.FirstOrDefault()?.Compute(true);
							}
						}
					}

                    // Cleanup
                    constructionProperties.PreviewIntersections.Clear();
				}
			}
		}

        #endregion

        #region GUI-Event Methods

        // layers in cbox wählen
        private void cbLayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
            if (null != constructionProperties)
            {

                BaseLayoutProperties layout = constructionProperties.GetDialogDataByType(typeof(BaseLayoutProperties)) as BaseLayoutProperties;

                if (null != layout && cbLayers.SelectedIndex > -1)
                {
                    // This handler also fires while the combo is being cleared and filled.
                    // UpdateDialogData returns early at that stage, but the thickness lookup here
                    // still runs once an index is set.
                    numLayerThickness.Value = layout.Layers[cbLayers.SelectedIndex].Width;

                    // Writes the whole page back, including the new LayerIndex, and rebuilds the
                    // grid and preview; while init or activation fills the combo, this returns
                    // NoAction.
                    UpdateDialogData(true);
                }
            }
        }

        /// <summary>
        /// Picks the detail tab from the Tag of the first selected display item: a TimberGridField
        /// or null Tag opens wood dimensions, Poly2Ex an opening, IntersectionLocation a wall end,
        /// and a string a field-size label. Editors are loaded under updatingDialogData so that
        /// loading does not write back.
        /// </summary>
        private void FrontView_MouseLeftButtonUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            
            TimberConstructionFrontViewMap2D selectedMap2D = (sender as FrontViewForm)?.ViewMap as TimberConstructionFrontViewMap2D;

            if (selectedMap2D?.SelectedDisplayItems.Count > 0)
            {
                // Select TimberGrid SelectedDisplayItem, show Wood-Dimension-Settings-Tab.
                if (selectedMap2D.SelectedDisplayItems[0].Tag is TimberGridField || null == selectedMap2D.SelectedDisplayItems[0].Tag)
                {
					utcTimberFrameSettings.SelectedTab = this.utcTimberFrameSettings.Tabs[1];
                }
                
                // Select Opening SelectedDisplayItem, load Values to NumericEditors, Enable Opening-Settings-Tab.
                else if (selectedMap2D.SelectedDisplayItems[0].Tag is Poly2Ex)
                {
                    // Distances are reached through two Tag levels, first the item's Poly2Ex and
                    // then the TimberGridField on it; if either is missing, only the tab switch
                    // happens.
                    var distances = (((Poly2Ex)selectedMap2D.SelectedDisplayItems[0].Tag).Tag as TimberGridField)?.OpeningDistances;

                    if (null != distances)
                    {
                        updatingDialogData = true;

                        numUpperDistanceToOpening.Value = distances.UpperDistance;
                        numLateralDistanceToOpening.Value = distances.LateralDistance;
                        numLowerDistanceToOpening.Value = distances.LowerDistance;

                        updatingDialogData = false;
                    }
					// The opening tab is enabled only for this click;
					// TbcTimberFrameSettingsSelectedTabChanged disables it again when another tab
					// is chosen.
					utcTimberFrameSettings.Tabs[3].Enabled = true;
					utcTimberFrameSettings.SelectedTab = this.utcTimberFrameSettings.Tabs[3];
                }
                
                // Select Wall-Intersection SelectedDisplayItem, load Comboboxes, Enable Wall-Settings-Tab.
                else if (selectedMap2D.SelectedDisplayItems[0].Tag is IntersectionLocation)
                {
                    TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;

                    if (null != constructionProperties)
                    {
                        updatingDialogData = true;

                        IntersectionLocation currentSelectedItem = (IntersectionLocation) selectedMap2D.SelectedDisplayItems[0].Tag;
                        // The end can also be marked on the polygon's first contour; if either the
                        // item or that contour says Both, the combo stays empty and its page is
                        // disabled at the end of this method.
                        IntersectionLocation selectedContourItem = (IntersectionLocation) selectedMap2D.SelectedDisplayItems[0].Poly.Poly.Contours[0].Tag;
                        cbIntersection.Items.Clear();

                        if (currentSelectedItem == IntersectionLocation.Both || selectedContourItem == IntersectionLocation.Both)
                        {
                            IntersectionBoxLocation = IntersectionLocation.Both;
                        }
                        else if (currentSelectedItem == IntersectionLocation.Left)
                        {
                            ImageComboBoxItem item = new ImageComboBoxItem(Strings.strContinuous, Images.LeftSuperior);
                            cbIntersection.Items.Add(item);

                            item = new ImageComboBoxItem(Strings.strRecoiling, Images.LeftInferior);
                            cbIntersection.Items.Add(item);


                            // Superior maps to index 0 (the strContinuous item) and anything else
                            // to index 1 (strRecoiling), the reverse of the mapping in
                            // CbIntersectionSelectedIndexChanged.
                            cbIntersection.SelectedIndex = (constructionProperties.LeftIntersection == IntersectionType.Superior) ? 0 : 1;

                            IntersectionBoxLocation = IntersectionLocation.Left;
                        }
                        else
                        {
                            // Load images to intersection image combo box.
                            ImageComboBoxItem item = new ImageComboBoxItem(Strings.strContinuous, Images.RightSuperior);
                            cbIntersection.Items.Add(item);

                            item = new ImageComboBoxItem(Strings.strRecoiling, Images.RightInferior);
                            cbIntersection.Items.Add(item);

                            cbIntersection.SelectedIndex = (constructionProperties.RightIntersection == IntersectionType.Superior) ? 0 : 1;

                            IntersectionBoxLocation = IntersectionLocation.Right;
                        }

                        updatingDialogData = false;
						utcTimberFrameSettings.Tabs[2].Enabled = true;
						// The tab is enabled even for Both, but the last line of this method then
						// disables its page content, because only Left and Right can be edited.
						utcTimberFrameSettings.SelectedTab = this.utcTimberFrameSettings.Tabs[2];

                    }
                }
                
                // Select TimberField-Size SelectedDisplayItem, load NumericEditor Value, Enable Field-Settings-Tab.
                else if (selectedMap2D.SelectedDisplayItems[0].Tag is string)
                {
                    updatingDialogData = true;

                    // For a field-size label, the grid field sits on the polygon's Tag, while the
                    // item's own Tag is the string.
                    TimberGridField gridField = (TimberGridField) selectedMap2D.SelectedDisplayItems[0].Poly.Tag;
                    // NumCustomFieldWidthValueChanged ignores updatingDialogData, but it returns
                    // early here because the new value equals gridField.Width within 1e-5.
                    numCustomFieldWidth.Value = gridField.Width;
                    
                    updatingDialogData = false;
					utcTimberFrameSettings.Tabs[4].Enabled = true;
					utcTimberFrameSettings.SelectedTab = this.utcTimberFrameSettings.Tabs[4];
                }
            }
            else
            {
                // Clicking empty space clears the map selection and returns to the common tab.
                selectedMap2D?.Deselect();
				utcTimberFrameSettings.SelectedTab = this.utcTimberFrameSettings.Tabs[0];
            }

            // enable intersection settings only for a left or right intersection
            tbcWallInterSectionSettings.Enabled = (IntersectionBoxLocation == IntersectionLocation.Left || IntersectionBoxLocation == IntersectionLocation.Right);
        }

        // change Width to user settings
        private void NumCustomFieldWidthValueChanged(object sender, EventArgs e)
        {

            // Turns a width typed for one field into a per-column override: the UserFieldSizes
            // entry whose Index equals the field's IndexX is updated or created, and then the grid
            // and preview are rebuilt. This happens only while a field-size label is selected.
            TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
            if (null != constructionProperties)
            {
                TimberConstructionFrontViewMap2D frontViewMap2D = (frvFrontView.ViewMap as TimberConstructionFrontViewMap2D);
                if (frontViewMap2D?.SelectedDisplayItems.Count > 0 && frontViewMap2D.SelectedDisplayItems[0].Tag is string)
                {

                    FrontViewDisplayItem selectedItem = frontViewMap2D.SelectedDisplayItems[0];

                    TimberGridField gridField = (TimberGridField) frontViewMap2D.SelectedDisplayItems[0].Poly.Tag;

                    // Values within 1e-5 of the current width count as unchanged; for example,
                    // loading 0.625 for a field 0.625 wide returns here without adding an
                    // override.
                    if (Math.Abs(numCustomFieldWidth.Value - gridField.Width) < 1e-5)
                    {
                        return;
                    }

                    // Each column index has one override, so a second change to the same column
                    // replaces its Length instead of adding a duplicate.
                    UserFieldSize userSize = constructionProperties.UserFieldSizes.Find(size => size.Index == gridField.IndexX);

                    if (null != userSize)
                    {
                        userSize.Length = numCustomFieldWidth.Value;
                    }
                    else
                    {
                        constructionProperties.UserFieldSizes.Add(new UserFieldSize(gridField.IndexX, numCustomFieldWidth.Value));
                    }
                    
                    constructionProperties.BuildGrid(true);
                    this.frvFrontView_Init();

                    // The rebuild can clear the selection; selecting the label again keeps further
                    // edits reaching this handler.
                    if (frontViewMap2D.SelectedDisplayItems.Count == 0)
                    {
                        frontViewMap2D.Select(selectedItem);
                    }
                }
            }
        }

        // Intersection combobox changed
        // setzt die location der connections und vergleicht selektierten wandanfang mit nachbarwand und setzt die connection der nachbarwand
        private void CbIntersectionSelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns during loads, including the Items.Clear and SelectedIndex assignments in
            // FrontView_MouseLeftButtonUp and OnInitDialogPage.
            if (updatingDialogData)
                return; // Dialog updating in progress.

            TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;

            BaseWall parentWall = constructionProperties?.Parent as BaseWall;

            if (null != parentWall)
            {
                // IntersectionBoxLocation records which end the combo was last loaded for, so the
                // same combo edits either the left or the right end.
                switch (IntersectionBoxLocation)
                {
                    case IntersectionLocation.Both:
                        // nothing to do here
                        break;
                    case IntersectionLocation.Left:
                        // Index 0 means Superior; any other index, including -1 for no selection,
                        // means Inferior.
                        constructionProperties.LeftIntersection = (cbIntersection.SelectedIndex == 0) ? IntersectionType.Superior : IntersectionType.Inferior;

                        // The left end is CenterLine.p1 and the right end is p2; neighbours
                        // touching that point get the opposite type in their preview clones before
                        // the page is saved and redrawn.
                        SetIntersectionLocationForNeighbor(parentWall, constructionProperties.LeftIntersection, parentWall.CenterLine.p1);

                        UpdateDialogData(true);
                        break;
                    case IntersectionLocation.Right:
                        constructionProperties.RightIntersection = (cbIntersection.SelectedIndex == 0) ? IntersectionType.Superior : IntersectionType.Inferior;

                        SetIntersectionLocationForNeighbor(parentWall, constructionProperties.RightIntersection, parentWall.CenterLine.p2);

                        UpdateDialogData(true);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        // material changed
        private void AecMaterialChanged(object sender, EventArgs e)
        {
            // The preview is redrawn from the current grid, which is not rebuilt here.
            base.OnVisualSubParamChanged(sender, e);
            this.frvFrontView_Init();
        }

        #endregion

        #region SelectedTabChanged

        // deselect and disable the previously selected detail tab
        private void TbcTimberFrameSettingsSelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            // Leaving one of the click-enabled tabs 2, 3 or 4 clears the front-view selection and
            // disables that tab, so those tabs open only through a front-view click; a null
            // previous tab matches no branch.
            if (e.PreviousSelectedTab?.Index == 3)
            {
                (this.frvFrontView.ViewMap as TimberConstructionFrontViewMap2D)?.Deselect();
				utcTimberFrameSettings.Tabs[3].Enabled = false;
            }
            else if (e.PreviousSelectedTab?.Index == 2)
            {
                (this.frvFrontView.ViewMap as TimberConstructionFrontViewMap2D)?.Deselect();
				utcTimberFrameSettings.Tabs[2].Enabled = false;
            }
            else if (e.PreviousSelectedTab?.Index == 4)
            {
                (this.frvFrontView.ViewMap as TimberConstructionFrontViewMap2D)?.Deselect();
				utcTimberFrameSettings.Tabs[4].Enabled = false;
            }

				
        }

        // activate timberconstruction
        private void ChActivateTimberConstructionCheckedChanged(object sender, EventArgs e)
        {
            
            // Only unchecking acts at once; a checked box is saved on the next
            // UpdateDialogData(true).
            if (!chActivateTimberConstruction.Checked)
            {
                TimberConstructionProperties construction = Data as TimberConstructionProperties;
                if (null != construction)
                {

                    // The properties are reset from defaults; then timber construction, blocking
                    // and all field-width overrides are cleared before the controls are reloaded
                    // from them.
                    construction.ReadDefaults(new CyDialogDefaultsEventArgs(construction, true));

                    construction.IsTimberConstruction = false;
                    construction.BlockChanges = false;
                    construction.UserFieldSizes.Clear();

                    UpdateDialogData(false);
                }
            }
        }

        #endregion

        #region Front view

        // build the front view preview of the timber construction
        private void frvFrontView_Init()
        {
            // Builds or refreshes the preview from the current properties; it needs a parent that
            // is a BaseWall, because of the direct cast below, and must run after BuildGrid, since
            // the display size comes from TimberFieldGrid.
            TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
            if (null != constructionProperties?.Parent)
            {
                if (null == frontViewObject)
                {
                    frontViewObject = new DefaultFrontViewObject((Document) null);
                }

                BaseWall parentWall = (BaseWall) constructionProperties.Parent;

                // Polygons are placed at the zero offset in SteelBlue, and measurements come as a
                // separate display list.
                frontViewObject.DisplayList = constructionProperties.GetDisplayListPolygons(Vector2.zeroVector, null, parentWall, Color.SteelBlue, true);
                frontViewObject.MeasureDisplayList = constructionProperties.GetMeasureDisplayList(parentWall);
                frontViewObject.DisplaySize = constructionProperties.TimberFieldGrid.Contour.GetBBox();

                if (null == frvFrontView.ViewMap)
                {
                    // The view map is made once, with its own new Document and an identity matrix,
                    // and later calls reuse it.
                    frvFrontView.ViewMap = new TimberConstructionFrontViewMap2D(frvFrontView, new ViewMan2D(new Document(true), Matrix4.identityMatrix));
                }

                BaseList<IFrontViewRepresentable> representables = new BaseList<IFrontViewRepresentable>();
                representables.Add(frontViewObject);
                // The single reused front-view object is handed to the view on every call.
                frvFrontView.Insert(representables, false);
            }
        }

        #endregion

        #region Intersection Methods
            
        // transfer intersection value to neighbor
        private void SetIntersectionLocationForNeighbor(BaseWall parentWall, IntersectionType connectionType, Vector3 point)
        {

            // Only the cloned neighbour properties in PreviewIntersections change here, each one
            // marked Dirty, so the real walls change only when OnFinishingDialogPage applies them.
            TimberConstructionProperties constructionProperties = Data as TimberConstructionProperties;
            if (null != constructionProperties)
            {
                foreach (PreviewIntersection previewItem in constructionProperties.PreviewIntersections)
                {
                    
                    BaseWall wall = Application.ActiveDocument.FindBaseObjectByGuid(previewItem.WallGuid) as BaseWall;

                    if (null != wall && null != previewItem.ConstructionProperties)
                    {
                        // Wall ends are compared by exact equality. A neighbour whose start or end
                        // point matches the changed end gets the opposite junction type on that
                        // side, so the two walls never both run through or both stop at a shared
                        // corner. Example: this wall set to Superior at p1 makes a neighbour
                        // ending at that point Inferior on its right side.
                        if (point == wall.CenterLine.p2)
                        {
                            // der neuen connection einen wert geben
                            previewItem.ConstructionProperties.RightIntersection = (connectionType == IntersectionType.Superior)
                                ? IntersectionType.Inferior : IntersectionType.Superior;
                            previewItem.Dirty = true;
                        }

                        if (point == wall.CenterLine.p1)
                        {
                            // der neuen connection einen wert geben
                            previewItem.ConstructionProperties.LeftIntersection = (connectionType == IntersectionType.Superior)
                                ? IntersectionType.Inferior : IntersectionType.Superior;
                            previewItem.Dirty = true;
                        }
                    }
                }
            }
                
        }

        #endregion
    }
}
